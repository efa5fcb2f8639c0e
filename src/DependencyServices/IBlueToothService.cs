/*
 * Declares the print jobs the Android service implements; every job names the paired printer by
 * its Bluetooth name.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MimeFen.Klaslar;

namespace MimeFen.DependencyServices
{
    /// <summary>
    /// The printer service the app resolves with DependencyService.Get.
    /// </summary>
    public interface IBlueToothService
    {
        /// <summary>
        /// Gives null when the phone has no Bluetooth adapter, as the tests check.
        /// </summary>
        IList<string> GetDeviceList();

        Task Print(String deviceName, string text);

        Task GunlukRaporYaz(List<GunlukSatis> satislistesi, string tarih, string printerName);

        Task LogoYaz(string printerName);

        Task FisYaz(string input, string printerName, int SatilacakAdet);
    }
}
