// Stand-in for Mono.Android's Android.Bluetooth.BluetoothSocket, the link to the printer: connecting
// opens the device's file for appending, and every byte written to OutputStream lands in it.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Android.Bluetooth
{
    public class BluetoothSocket : IDisposable
    {
        private readonly string dosya;

        internal BluetoothSocket(string dosya)
        {
            this.dosya = dosya;
        }

        public Stream OutputStream { get; private set; }

        public bool IsConnected
        {
            get { return OutputStream != null; }
        }

        public void Connect()
        {
            OutputStream = new FileStream(dosya, FileMode.Append, FileAccess.Write);
        }

        public Task ConnectAsync()
        {
            Connect();
            return Task.CompletedTask;
        }

        public void Close()
        {
            OutputStream?.Dispose();
            OutputStream = null;
        }

        public void Dispose()
        {
            Close();
        }
    }
}
