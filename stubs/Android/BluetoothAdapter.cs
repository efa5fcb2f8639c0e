// Stand-in for Mono.Android's Android.Bluetooth.BluetoothAdapter. The paired (bonded) devices are the
// files of the folder that BLUETOOTH_BONDED_DIR names; with no such folder the phone has no adapter.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Android.Bluetooth
{
    public class BluetoothAdapter : IDisposable
    {
        private readonly string klasor;

        private BluetoothAdapter(string klasor)
        {
            this.klasor = klasor;
        }

        public static BluetoothAdapter DefaultAdapter
        {
            get
            {
                var klasor = Environment.GetEnvironmentVariable("BLUETOOTH_BONDED_DIR");
                return Directory.Exists(klasor) ? new BluetoothAdapter(klasor) : null;
            }
        }

        public ICollection<BluetoothDevice> BondedDevices
        {
            get
            {
                return Directory.GetFiles(klasor).OrderBy(dosya => dosya, StringComparer.Ordinal)
                    .Select(dosya => new BluetoothDevice(dosya)).ToList();
            }
        }

        public void Dispose()
        {
        }
    }
}
