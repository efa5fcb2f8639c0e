/*
 * Runs one printer job from the command line. Argument layouts: print takes device and text, logo
 * takes device, report takes device, date and kind=count pairs, and fis takes device, slip count,
 * input, user ID and merchant name.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MimeFen;
using MimeFen.DependencyServices;
using MimeFen.Klaslar;
using Xamarin.Forms;

namespace MimeFen.Example
{
    /// <summary>
    /// Does the host's part (Forms.Init, DependencyService.Get) and runs the job named by the first
    /// argument.
    /// </summary>
    class Program
    {
        static async Task Main(string[] args)
        {
            // Must run before DependencyService.Get, which relies on the platform services set
            // here to scan the loaded assemblies.
            Forms.Init();
            var servis = DependencyService.Get<IBlueToothService>();
            switch (args[0])
            {
                case "list":
                    var cihazlar = servis.GetDeviceList();
                    Console.WriteLine(cihazlar == null ? "no Bluetooth adapter" : string.Join(Environment.NewLine, cihazlar));
                    break;
                case "print":
                    await servis.Print(args[1], args[2]);
                    break;
                case "logo":
                    await servis.LogoYaz(args[1]);
                    break;
                case "report":
                    // From args[3] on, a pair such as "10 TL=3" becomes Cinsi "10 TL" and Satilan
                    // 3; a pair without '=' throws on p[1].
                    var satislar = args.Skip(3).Select(a => a.Split('='))
                        .Select(p => new GunlukSatis { Cinsi = p[0], Satilan = int.Parse(p[1]) }).ToList();
                    await servis.GunlukRaporYaz(satislar, args[2], args[1]);
                    break;
                case "fis":
                    // The merchant is set on MainPage's static fields before the slips are
                    // printed.
                    MainPage.UserID = int.Parse(args[4]);
                    MainPage.AdSoyad = args[5];
                    await servis.FisYaz(args[3], args[1], int.Parse(args[2]));
                    break;
            }
        }
    }
}
