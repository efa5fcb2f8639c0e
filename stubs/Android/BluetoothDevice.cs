// Stand-in for Mono.Android's Android.Bluetooth.BluetoothDevice: a paired device is a file, named by
// the file name.
using System.IO;
using Java.Util;

namespace Android.Bluetooth
{
    public class BluetoothDevice
    {
        private readonly string dosya;

        internal BluetoothDevice(string dosya)
        {
            this.dosya = dosya;
        }

        public string Name
        {
            get { return Path.GetFileName(dosya); }
        }

        public BluetoothSocket CreateRfcommSocketToServiceRecord(UUID uuid)
        {
            return new BluetoothSocket(dosya);
        }
    }
}
