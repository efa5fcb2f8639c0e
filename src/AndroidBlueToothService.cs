/*
 * Drives paired Bluetooth receipt printers from Android by opening an RFCOMM socket on the Serial
 * Port Profile UUID and writing ESC/POS command bytes mixed with UTF-8 text. Each print method
 * finds the bonded device with a matching name, connects, streams its output and closes the
 * socket. An ArgumentException is thrown when there is no adapter or no matching device. Logo and
 * footer bitmaps come from the Dil instance, have the bits in each byte reversed by byteCevir, and
 * are sent as ESC * column images in fixed-size chunks. The report and slip methods hold any
 * failure until a fixed wait and the socket close have run, then rethrow it, while LogoYaz shows
 * failures in an alert instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.Bluetooth;
using Java.Util;
using MimeFen;
using MimeFen.Droid.DependencyServices;
using MimeFen.DependencyServices;
using MimeFen.Klaslar;

[assembly: Xamarin.Forms.Dependency(typeof(AndroidBlueToothService))]
namespace MimeFen.Droid.DependencyServices
{
    /// <summary>
    /// The assembly-level Dependency attribute registers this class, so shared Xamarin.Forms code
    /// can resolve it as IBlueToothService. No connection is kept between calls: each print method
    /// opens and closes its own socket.
    /// </summary>
    class AndroidBlueToothService : IBlueToothService
    {
        /// <summary>
        /// Holds the bitmap arrays ixletix_logo_256_40 and fis_alti_384x80_3. Each print call
        /// converts them again through byteCevir, which writes into a new stream, so the arrays
        /// held here are not changed by printing.
        /// </summary>
        private readonly Dil dil = new Dil();

        /// <summary>
        /// ESC/POS byte sequences written straight to the printer stream. The fields are public
        /// static and not readonly, so writing into any of these arrays changes what every later
        /// print sends.
        /// </summary>
        public class PrinterCommands
        {
            //**************************************************************//
            /**ASCII Code*/
            public static byte HT = 0x9;
            public static byte LF = 0x0A;
            /// <summary>
            /// CR closes each bit-image chunk built by hand in the logo and footer loops, and ESC
            /// opens each one.
            /// </summary>
            public static byte CR = 0x0D;
            public static byte ESC = 0x1B;
            public static byte DLE = 0x10;
            public static byte GS = 0x1D;
            public static byte FS = 0x1C;
            public static byte STX = 0x02;
            public static byte US = 0x1F;
            public static byte CAN = 0x18;
            public static byte CLR = 0x0C;
            public static byte EOT = 0x04;
            //**************************************************************//
            public static byte[] INIT = { 27, 64, 13, 10 };
            public static byte[] FEED_LINE = { 10 };
            /// <summary>
            /// ESC ! 0 selects font A with every print-mode bit cleared. LogoYaz sends it before
            /// each logo chunk, where the other methods send FONT_1X.
            /// </summary>
            public static byte[] SELECT_FONT_A = { 27, 33, 0 };
            public static byte[] SET_BAR_CODE_HEIGHT = { 29, 104, 100 };
            public static byte[] PRINT_BAR_CODE_1 = { 29, 107, 2 };
            public static byte[] SEND_NULL_BYTE = { 0x00 };
            /// <summary>
            /// GS ! n sets character size. The high nibble is the width multiplier minus one and
            /// the low nibble is the height multiplier minus one. So 33 (0x21) gives triple width
            /// and double height, 17 (0x11) gives double width and height, and 0 gives normal size.
            /// </summary>
            public static byte[] FONT_3X = new byte[] { 0x1D, 0x21, 33 };
            public static byte[] FONT_2X = new byte[] { 0x1D, 0x21, 17 };
            public static byte[] FONT_1X = new byte[] { 0x1D, 0x21, 0 };
            /// <summary>
            /// ESC ! n with bit 3 (value 8) set turns on emphasized printing. The cancel form sends
            /// 0, which also clears every other ESC ! mode bit.
            /// </summary>
            public static byte[] FONT_EMPHASIZED = new byte[] { 0x1B, 0x21, 8 };
            public static byte[] FONT_EMPHASIZED_CANCEL = new byte[] { 0x1B, 0x21, 0 };
            public static byte[] SELECT_PRINT_SHEET = { 0x1B, 0x63, 0x30, 0x02 };
            public static byte[] FEED_PAPER_AND_CUT = { 0x1D, 0x56, 66, 0x00 };
            public static byte[] SELECT_CYRILLIC_CHARACTER_CODE_TABLE = { 0x1B, 0x74, 0x11 };
            public static byte[] SELECT_BIT_IMAGE_MODE = { 0x1B, 0x2A, 1, 0xFF, 0x00 };
            public static byte[] SET_LINE_SPACING_24 = { 0x1B, 0x33, 24 };
            public static byte[] SET_LINE_SPACING_30 = { 0x1B, 0x33, 30 };
            /// <summary>
            /// DLE EOT n asks for a real-time status byte, with n from 1 to 4 choosing printer,
            /// offline, error or roll paper sensor status.
            /// </summary>
            public static byte[] TRANSMIT_DLE_PRINTER_STATUS = { 0x10, 0x04, 0x01 };
            public static byte[] TRANSMIT_DLE_OFFLINE_PRINTER_STATUS = { 0x10, 0x04, 0x02 };
            public static byte[] TRANSMIT_DLE_ERROR_STATUS = { 0x10, 0x04, 0x03 };
            public static byte[] TRANSMIT_DLE_ROLL_PAPER_SENSOR_STATUS = { 0x10, 0x04, 0x04 };
            //**************************************************************//
            public static byte[] ESC_FONT_COLOR_DEFAULT = new byte[] { 0x1B, (byte)'r', 0x00 };
            public static byte[] FS_FONT_ALIGN = new byte[] { 0x1C, 0x21, 1, 0x1B, 0x21, 1 };
            /// <summary>
            /// ESC a n sets justification: 0 is left, 1 is center and 2 is right. It applies to the
            /// line being started, so the print methods send it ahead of each line's text.
            /// </summary>
            public static byte[] ESC_ALIGN_LEFT = new byte[] { 0x1B, 0x61, 0x00 };
            public static byte[] ESC_ALIGN_RIGHT = new byte[] { 0x1B, 0x61, 0x02 };
            public static byte[] ESC_ALIGN_CENTER = new byte[] { 0x1B, 0x61, 0x01 };
            public static byte[] ESC_CANCEL_BOLD = new byte[] { 0x1B, 0x45, 0 };
            /// <summary>
            /// ESC D sets horizontal tab stops at columns 20 and 28, and the trailing 0 ends the
            /// list. The cancel form sends only that 0.
            /// </summary>
            public static byte[] ESC_HORIZONTAL_CENTERS = new byte[] { 0x1B, 0x44, 20, 28, 0x00 };
            public static byte[] ESC_CANCLE_HORIZONTAL_CENTERS = new byte[] { 0x1B, 0x44, 0x00 };
            public static byte[] ESC_ENTER = { 0x1B, 0x4A, 0x40 };
            //打印机测试页
            public static byte[] PRINTE_TEST = { 0x1D, 0x28, 0x41 };
            public static byte[] PRINTE_TEST2 = { 0x1D, 0x28, 0x41, 13, 10 };
        }

        /// <summary>
        /// Reverses the bit order inside each byte, so bit 0 of the input becomes bit 7 of the
        /// output. For example, 0x01 becomes 0x80 and 0x03 becomes 0xC0. In ESC * 8-dot mode the
        /// most significant bit is the top dot, so bit 0 of each source byte prints at the top. The
        /// output is as long as the input, an empty array gives an empty array, and a null array
        /// throws at veri.Length.
        /// </summary>
        public byte[] byteCevir(byte[] veri)
        {
            using (var buffer = new Java.IO.ByteArrayOutputStream())
            {
                int x = 0;
                for (int y = 0; y < veri.Length; y++)
                {
                    x = 0;
                    // Each pass shifts the result left and copies input bit i into the lowest bit,
                    // so after eight passes the first bit read sits at bit 7. x is reset for every
                    // byte and never exceeds 0xFF, so the byte cast loses nothing.
                    for (int i = 0; i < 8; i++)
                    {
                        x <<= 1;
                        if ((veri[y] & (1 << i)) > 0)
                        { x |= 1; }
                        else { x &= 0xFE; }
                    }
                    buffer.Write((byte)x);
                }
                return buffer.ToByteArray();
            }
        }

        /// <summary>
        /// Returns the names of bonded devices, which the print methods then match against their
        /// printer name argument. When the device has no Bluetooth adapter, the null-conditional
        /// yields null rather than an empty list. Duplicate names are returned as they are.
        /// </summary>
        public IList<string> GetDeviceList()
        {
            using (var deviceAdapter = BluetoothAdapter.DefaultAdapter)
            { return deviceAdapter?.BondedDevices.Select(i => i.Name).ToList(); }
        }

        /// <summary>
        /// Sends the text as raw UTF-8 with no printer commands around it. The lookup takes the
        /// first bonded device with an equal name, so when two paired devices share a name, the one
        /// listed first in BondedDevices is used.
        /// </summary>
        public async Task Print(String deviceName, string text)
        {
            using (var deviceAdapter = BluetoothAdapter.DefaultAdapter)
            {
                var device = deviceAdapter?.BondedDevices.Where(bd => bd?.Name == deviceName).FirstOrDefault()
                    ?? throw new ArgumentException("No paired printer is named " + deviceName, nameof(deviceName));

                try
                {
                    // 00001101-0000-1000-8000-00805f9b34fb is the standard Bluetooth Serial Port
                    // Profile UUID. Every print method in this class connects with it.
                    using (var socket = device.CreateRfcommSocketToServiceRecord(UUID.FromString("00001101-0000-1000-8000-00805f9b34fb")))

                    {
                        // Connect blocks until the link is up or throws, so a failed connection
                        // ends the call before any byte is written.
                        socket?.Connect();
                        var data = Encoding.UTF8.GetBytes(text);
                        socket?.OutputStream.Write(data, 0, data.Length);
                        socket.Close();
                    }
                }

                catch (Exception exception)
                { throw exception; }
            }

        }

        /// <summary>
        /// Prints a daily sales report in this order: logo, a dashed line, tarih left-aligned,
        /// another dashed line, one line per sale, a closing dashed line and three blank lines. A
        /// null tarih prints as an empty line, because string concatenation treats null as empty.
        /// </summary>
        public async Task GunlukRaporYaz(List<GunlukSatis> satislistesi, string tarih, string printerName)

        {
            using (var bluetoothAdapter = BluetoothAdapter.DefaultAdapter)

            {
                var device = bluetoothAdapter?.BondedDevices.Where(bd => bd?.Name == printerName).FirstOrDefault()
                    ?? throw new ArgumentException("No paired printer is named " + printerName, nameof(printerName));
                try
                {
                    using (var _socket = device.CreateRfcommSocketToServiceRecord(UUID.FromString("00001101-0000-1000-8000-00805f9b34fb")))

                    {
                        // If Connect throws, the error leaves before the held-failure block below,
                        // so the three-second wait is skipped and the using block still disposes
                        // the socket.
                        _socket?.Connect();
                        {
                            // From here on, a failure is kept until the delay and close below have
                            // run, then thrown to the caller.
                            Exception hata = null;
                            try
                            {
                                // A second connection attempt runs only when the socket still
                                // reports itself disconnected after Connect.
                                if (!_socket.IsConnected) await _socket.ConnectAsync();

                                //LOGO
                                byte[] buffer = null;

                                // The converted logo must hold at least 1280 bytes, five chunks of
                                // 256. With a shorter array, Write throws and the failure is held
                                // and rethrown after the close.
                                byte[] buff = byteCevir(dil.ixletix_logo_256_40);
                                for (int i2 = 0; i2 < 5; i2++)
                                {
                                    using (var bitmapstream = new MemoryStream())
                                    {
                                        // Builds an ESC * header by hand. Mode 1 is 8-dot double
                                        // density, and nL = 0 with nH = 1 gives 0 + 1×256 = 256
                                        // columns, matching the 256 data bytes copied from buff at
                                        // offset 256×i2. Each byte is one vertical column of eight
                                        // dots, so the five chunks stack into a band 40 dots tall.
                                        bitmapstream.WriteByte(PrinterCommands.ESC);
                                        bitmapstream.WriteByte(0x2a);
                                        bitmapstream.WriteByte(0x01); //Densite print
                                        bitmapstream.WriteByte(0x00); //n        L
                                        bitmapstream.WriteByte(0x01);//n        H
                                        bitmapstream.Write(buff, 256 * i2, 256);
                                        bitmapstream.WriteByte(PrinterCommands.CR);
                                        buffer = bitmapstream.ToArray();
                                        // Size and alignment are sent again before every chunk, so
                                        // each chunk starts centered at normal size.
                                        await _socket.OutputStream.WriteAsync(PrinterCommands.FONT_1X, 0, PrinterCommands.FONT_1X.Length);
                                        await _socket.OutputStream.WriteAsync(PrinterCommands.ESC_ALIGN_CENTER, 0, PrinterCommands.ESC_ALIGN_CENTER.Length);
                                        await _socket.OutputStream.WriteAsync(buffer, 0, buffer.Length);

                                    }
                                }
                                Array.Clear(buffer, 0, buffer.Length);
                                //Cizgi
                                buffer = Encoding.UTF8.GetBytes("--------------------------------\r\n");
                                await _socket.OutputStream.WriteAsync(PrinterCommands.FONT_1X, 0, PrinterCommands.FONT_1X.Length);
                                await _socket.OutputStream.WriteAsync(PrinterCommands.ESC_ALIGN_CENTER, 0, PrinterCommands.ESC_ALIGN_CENTER.Length);
                                await _socket.OutputStream.WriteAsync(buffer, 0, buffer.Length);

                                Array.Clear(buffer, 0, buffer.Length);

                                //tarih
                                buffer = Encoding.UTF8.GetBytes(tarih + "\r\n");
                                // The date is the only left-aligned line before the sales list;
                                // the dashed lines on either side of it are centered.
                                await _socket.OutputStream.WriteAsync(PrinterCommands.FONT_1X, 0, PrinterCommands.FONT_1X.Length);
                                await _socket.OutputStream.WriteAsync(PrinterCommands.ESC_ALIGN_LEFT, 0, PrinterCommands.ESC_ALIGN_LEFT.Length);
                                await _socket.OutputStream.WriteAsync(buffer, 0, buffer.Length);
                                Array.Clear(buffer, 0, buffer.Length);


                                //Cizgi
                                buffer = Encoding.UTF8.GetBytes("--------------------------------\r\n");
                                await _socket.OutputStream.WriteAsync(PrinterCommands.FONT_1X, 0, PrinterCommands.FONT_1X.Length);
                                await _socket.OutputStream.WriteAsync(PrinterCommands.ESC_ALIGN_CENTER, 0, PrinterCommands.ESC_ALIGN_CENTER.Length);
                                await _socket.OutputStream.WriteAsync(buffer, 0, buffer.Length);

                                //Urunler
                                for (int i = 0; i < satislistesi.Count; i++)
                                {

                                    Array.Clear(buffer, 0, buffer.Length);

                                    // Each sale prints as Cinsi padded on the right to 11
                                    // characters, then " : " and Satilan. For example, a Cinsi of
                                    // "Tea" with Satilan 5 gives "Tea         : 5". Longer names
                                    // are not cut, so they push the value to the right. A null
                                    // entry or a null Cinsi throws here.
                                    buffer = Encoding.UTF8.GetBytes(string.Format("{0,-11}", satislistesi[i].Cinsi.ToString()) + " : " + satislistesi[i].Satilan + "\r\n");
                                    await _socket.OutputStream.WriteAsync(PrinterCommands.FONT_EMPHASIZED_CANCEL, 0, PrinterCommands.FONT_EMPHASIZED_CANCEL.Length);
                                    await _socket.OutputStream.WriteAsync(PrinterCommands.ESC_ALIGN_LEFT, 0, PrinterCommands.ESC_ALIGN_LEFT.Length);
                                    await _socket.OutputStream.WriteAsync(PrinterCommands.FONT_1X, 0, PrinterCommands.FONT_2X.Length);
                                    await _socket.OutputStream.WriteAsync(buffer, 0, buffer.Length);

                                }

                                // With an empty sales list, the report goes straight from the
                                // header to this closing line. A null list throws at Count and is
                                // rethrown after the close.
                                Array.Clear(buffer, 0, buffer.Length);
                                //Cizgi
                                buffer = Encoding.UTF8.GetBytes("--------------------------------\r\n");
                                await _socket.OutputStream.WriteAsync(PrinterCommands.FONT_1X, 0, PrinterCommands.FONT_1X.Length);
                                await _socket.OutputStream.WriteAsync(PrinterCommands.ESC_ALIGN_CENTER, 0, PrinterCommands.ESC_ALIGN_CENTER.Length);
                                await _socket.OutputStream.WriteAsync(buffer, 0, buffer.Length);
                                Array.Clear(buffer, 0, buffer.Length);


                                //Satir Bosluklari
                                buffer = Encoding.UTF8.GetBytes("\r\n\r\n\r\n");
                                await _socket.OutputStream.WriteAsync(buffer, 0, buffer.Length);
                                // This one-second pause comes on top of the three-second wait
                                // below, so a successful report keeps the socket open about four
                                // seconds after its last byte.
                                await Task.Delay(1000);
                            }
                            catch (Exception exception)
                            {
                                hata = exception;
                            }
                            await Task.Delay(3000);
                            _socket.Close();
                            if (hata != null) throw hata;
                        }
                    }

                }

                catch (Exception exception)
                { throw exception; }
            }

        }

        /// <summary>
        /// Prints only the logo. Unlike the other print methods, it sends SELECT_FONT_A before each
        /// chunk and never rethrows a failure from the writes. The exception text goes to an alert,
        /// the wait and close still run, and the task completes normally. Errors from the device
        /// lookup or from Connect still reach the caller.
        /// </summary>
        public async Task LogoYaz(string printerName)

        {
            using (var bluetoothAdapter = BluetoothAdapter.DefaultAdapter)

            {
                var device = bluetoothAdapter?.BondedDevices.Where(bd => bd?.Name == printerName).FirstOrDefault()
                    ?? throw new ArgumentException("No paired printer is named " + printerName, nameof(printerName));
                try
                {
                    using (var _socket = device.CreateRfcommSocketToServiceRecord(UUID.FromString("00001101-0000-1000-8000-00805f9b34fb")))

                    {
                        _socket?.Connect();
                        {
                            try
                            {
                                if (!_socket.IsConnected) await _socket.ConnectAsync();

                                //LOGO
                                byte[] buffer = null;

                                // Same chunking as the report: five 256-byte chunks, so the
                                // converted logo must hold at least 1280 bytes or the alert shows
                                // the exception.
                                byte[] buff = byteCevir(dil.ixletix_logo_256_40);
                                for (int i2 = 0; i2 < 5; i2++)
                                {
                                    using (var bitmapstream = new MemoryStream())
                                    {
                                        bitmapstream.WriteByte(PrinterCommands.ESC);
                                        bitmapstream.WriteByte(0x2a);
                                        bitmapstream.WriteByte(0x01); //Densite print
                                        bitmapstream.WriteByte(0x00); //n        L
                                        bitmapstream.WriteByte(0x01);//n        H
                                        bitmapstream.Write(buff, 256 * i2, 256);
                                        bitmapstream.WriteByte(PrinterCommands.CR);
                                        buffer = bitmapstream.ToArray();
                                        await _socket.OutputStream.WriteAsync(PrinterCommands.SELECT_FONT_A, 0, PrinterCommands.SELECT_FONT_A.Length);
                                        await _socket.OutputStream.WriteAsync(PrinterCommands.ESC_ALIGN_CENTER, 0, PrinterCommands.ESC_ALIGN_CENTER.Length);
                                        await _socket.OutputStream.WriteAsync(buffer, 0, buffer.Length);

                                    }
                                }



                            }
                            catch (Exception exc)
                            {
                                // The Xamarin.Forms DisplayAlert task completes when the user
                                // dismisses the alert. Because it is awaited here, the socket
                                // stays open until then, plus the three-second wait.
                                await DisplayAlert("Exception", exc.ToString(), "Ok");
                            }
                            await Task.Delay(3000);
                            _socket.Close();
                        }
                    }

                }

                catch (Exception exception)
                { throw exception; }
            }

        }

        /// <summary>
        /// Shows an alert on the current main page. When there is no application or no main page,
        /// it returns a completed task, so the caller goes on without showing anything.
        /// </summary>
        private Task DisplayAlert(string title, string message, string cancel)
        {
            return Xamarin.Forms.Application.Current?.MainPage?.DisplayAlert(title, message, cancel) ?? Task.CompletedTask;
        }

        /// <summary>
        /// Prints SatilacakAdet slips from one '!'-separated input string. Each slip has the logo,
        /// amount, grouped PIN, serial, expiry, merchant lines, time, a footer bitmap and three
        /// instruction lines. All slips go over one socket, which is closed once after the last
        /// slip.
        /// </summary>
        public async Task FisYaz(string input, string printerName,int SatilacakAdet)

        {
            using (var bluetoothAdapter = BluetoothAdapter.DefaultAdapter)

            {
                var device = bluetoothAdapter?.BondedDevices.Where(bd => bd?.Name == printerName).FirstOrDefault()
                    ?? throw new ArgumentException("No paired printer is named " + printerName, nameof(printerName));
                try
                {
                    using (var _socket = device.CreateRfcommSocketToServiceRecord(UUID.FromString("00001101-0000-1000-8000-00805f9b34fb")))

                    {
                        // As in the report, a failed Connect throws before the held-failure block,
                        // so no wait runs and the socket is only disposed.
                        _socket?.Connect();
                        // Each slip uses a group of six '!'-separated fields. Slip j reads field
                        // j×6+2 as the PIN, j×6+3 as the serial, j×6+4 as the amount and j×6+5 as
                        // the expiry; the first two fields of each group are not printed. The
                        // input must have at least 6 × SatilacakAdet fields. For example, 2 slips
                        // read indexes 2–5 and 8–11, so they need 12 fields. With fewer fields,
                        // printing stops mid-slip and the IndexOutOfRangeException reaches the
                        // caller after the delay and close below. A null input throws here and is
                        // rethrown to the caller.
                        string[] parcalar = input.Split('!');
                        {
                            Exception hata = null;
                            try
                            {
                                // A SatilacakAdet of zero or less skips the loop, so the socket
                                // connects, waits three seconds and closes with nothing printed.
                                for (int j = 0; j < SatilacakAdet; j++)
                                {
                                    // The connection check runs at the start of every slip and
                                    // reconnects only when the socket reports it is no longer
                                    // connected.
                                    if (!_socket.IsConnected) await _socket.ConnectAsync();

                                    //LOGO
                                    byte[] buffer = null;

                                    // byteCevir runs again for each slip, so zeroing buff further
                                    // down does not blank the next slip's logo.
                                    byte[] buff = byteCevir(dil.ixletix_logo_256_40);
                                    for (int i = 0; i < 5; i++)
                                    {
                                        using (var bitmapstream = new MemoryStream())
                                        {
                                            bitmapstream.WriteByte(PrinterCommands.ESC);
                                            bitmapstream.WriteByte(0x2a);
                                            bitmapstream.WriteByte(0x01); //Densite print
                                            bitmapstream.WriteByte(0x00); //n        L
                                            bitmapstream.WriteByte(0x01);//n        H
                                            bitmapstream.Write(buff, 256 * i, 256);
                                            bitmapstream.WriteByte(PrinterCommands.CR);
                                            buffer = bitmapstream.ToArray();
                                            await _socket.OutputStream.WriteAsync(PrinterCommands.FONT_1X, 0, PrinterCommands.FONT_1X.Length);
                                            await _socket.OutputStream.WriteAsync(PrinterCommands.ESC_ALIGN_CENTER, 0, PrinterCommands.ESC_ALIGN_CENTER.Length);
                                            await _socket.OutputStream.WriteAsync(buffer, 0, buffer.Length);

                                        }
                                    }
                                    Array.Clear(buffer, 0, buffer.Length);
                                    //Cizgi
                                    buffer = Encoding.UTF8.GetBytes("--------------------------------\r\n");
                                    await _socket.OutputStream.WriteAsync(PrinterCommands.FONT_1X, 0, PrinterCommands.FONT_1X.Length);
                                    await _socket.OutputStream.WriteAsync(PrinterCommands.ESC_ALIGN_CENTER, 0, PrinterCommands.ESC_ALIGN_CENTER.Length);
                                    await _socket.OutputStream.WriteAsync(buffer, 0, buffer.Length);

                                    Array.Clear(buffer, 0, buffer.Length);
                                    //AMOUNT
                                    buffer = Encoding.UTF8.GetBytes("AMOUNT : ");
                                    // The label has no line break, so the amount value written
                                    // next prints on the same line, in emphasized mode.
                                    await _socket.OutputStream.WriteAsync(PrinterCommands.FONT_1X, 0, PrinterCommands.FONT_1X.Length);
                                    await _socket.OutputStream.WriteAsync(PrinterCommands.ESC_ALIGN_CENTER, 0, PrinterCommands.ESC_ALIGN_CENTER.Length);
                                    await _socket.OutputStream.WriteAsync(buffer, 0, buffer.Length);
                                    Array.Clear(buffer, 0, buffer.Length);
                                    //AMOUNT degeri
                                    buffer = Encoding.UTF8.GetBytes(parcalar[j * 6 + 4] + "\r\n");
                                    await _socket.OutputStream.WriteAsync(PrinterCommands.ESC_ALIGN_CENTER, 0, PrinterCommands.ESC_ALIGN_CENTER.Length);
                                    await _socket.OutputStream.WriteAsync(PrinterCommands.FONT_EMPHASIZED, 0, PrinterCommands.FONT_EMPHASIZED.Length);
                                    await _socket.OutputStream.WriteAsync(buffer, 0, buffer.Length);

                                    Array.Clear(buffer, 0, buffer.Length);
                                    //PIN
                                    buffer = Encoding.UTF8.GetBytes("PIN CODE : \r\n");
                                    // ESC ! 0 ends the emphasized amount before the PIN label is
                                    // printed.
                                    await _socket.OutputStream.WriteAsync(PrinterCommands.FONT_EMPHASIZED_CANCEL, 0, PrinterCommands.FONT_EMPHASIZED_CANCEL.Length);
                                    await _socket.OutputStream.WriteAsync(PrinterCommands.ESC_ALIGN_CENTER, 0, PrinterCommands.ESC_ALIGN_CENTER.Length);
                                    await _socket.OutputStream.WriteAsync(PrinterCommands.FONT_1X, 0, PrinterCommands.FONT_2X.Length);
                                    await _socket.OutputStream.WriteAsync(buffer, 0, buffer.Length);
                                    Array.Clear(buffer, 0, buffer.Length);
                                    //PIN Degeri

									if (parcalar[j * 6 + 2].Length == 13)
									{
										// A PIN of exactly 13 characters is grouped 4-3-3-3, so
										// "1234567890123" prints as "1234 567 890 123".
										buffer = Encoding.UTF8.GetBytes(
										 parcalar[j * 6 + 2].Substring(0, 4) + " " + parcalar[j * 6 + 2].Substring(4, 3) + " " + parcalar[j * 6 + 2].Substring(7, 3) + " " + parcalar[j * 6 + 2].Substring(10, 3));
									}
                                    else
                                    {
										// Any other length is grouped 4-6-4 and needs at least 14
										// characters. For example, "12345678901234" becomes "1234
										// 567890 1234". Characters after the 14th are not printed.
										// A shorter PIN throws ArgumentOutOfRangeException, so the
										// slip stops here and the caller gets that exception.
										buffer = Encoding.UTF8.GetBytes(
										 parcalar[j * 6 + 2].Substring(0, 4) + " " + parcalar[j * 6 + 2].Substring(4, 6) + " " + parcalar[j * 6 + 2].Substring(10, 4));
									}

                                    // The PIN prints at double width and height. The commands
                                    // after it switch emphasis off and restore normal size and
                                    // centered alignment for the following lines.
                                    await _socket.OutputStream.WriteAsync(PrinterCommands.FONT_2X, 0, PrinterCommands.FONT_2X.Length);
                                    await _socket.OutputStream.WriteAsync(PrinterCommands.ESC_ALIGN_CENTER, 0, PrinterCommands.ESC_ALIGN_CENTER.Length);
                                    await _socket.OutputStream.WriteAsync(buffer, 0, buffer.Length);
                                    await _socket.OutputStream.WriteAsync(PrinterCommands.FONT_EMPHASIZED_CANCEL, 0, PrinterCommands.FONT_EMPHASIZED_CANCEL.Length);
                                    await _socket.OutputStream.WriteAsync(PrinterCommands.FONT_1X, 0, PrinterCommands.FONT_1X.Length);
                                    await _socket.OutputStream.WriteAsync(PrinterCommands.ESC_ALIGN_CENTER, 0, PrinterCommands.ESC_ALIGN_CENTER.Length);
                                    Array.Clear(buffer, 0, buffer.Length);
                                    //Cizgi
                                    buffer = Encoding.UTF8.GetBytes("--------------------------------\r\n");
                                    // This dashed line uses the centered, normal-size mode set
                                    // just above.
                                    await _socket.OutputStream.WriteAsync(buffer, 0, buffer.Length);


                                    //Serial
                                    await _socket.OutputStream.WriteAsync(PrinterCommands.FONT_1X, 0, PrinterCommands.FONT_1X.Length);
                                    await _socket.OutputStream.WriteAsync(PrinterCommands.ESC_ALIGN_LEFT, 0, PrinterCommands.ESC_ALIGN_LEFT.Length);
                                    Array.Clear(buffer, 0, buffer.Length);
                                    // Field j×6+3 is printed as the serial, and the Transaction No
                                    // line below reads the same field.
                                    buffer = Encoding.UTF8.GetBytes("Serial        : " + parcalar[j * 6 + 3] + "\r\n");
                                    await _socket.OutputStream.WriteAsync(buffer, 0, buffer.Length);
                                    //Expiry
                                    await _socket.OutputStream.WriteAsync(PrinterCommands.FONT_1X, 0, PrinterCommands.FONT_1X.Length);
                                    await _socket.OutputStream.WriteAsync(PrinterCommands.ESC_ALIGN_LEFT, 0, PrinterCommands.ESC_ALIGN_LEFT.Length);
                                    Array.Clear(buffer, 0, buffer.Length);
                                    buffer = Encoding.UTF8.GetBytes("Expiry        : " + parcalar[j * 6 + 5] + "\r\n");
                                    await _socket.OutputStream.WriteAsync(buffer, 0, buffer.Length);
                                    //MerchantID
                                    await _socket.OutputStream.WriteAsync(PrinterCommands.FONT_1X, 0, PrinterCommands.FONT_1X.Length);
                                    await _socket.OutputStream.WriteAsync(PrinterCommands.ESC_ALIGN_LEFT, 0, PrinterCommands.ESC_ALIGN_LEFT.Length);
                                    Array.Clear(buffer, 0, buffer.Length);
                                    // Merchant ID and name come from static members of MainPage,
                                    // read for each slip at the moment it is printed.
                                    buffer = Encoding.UTF8.GetBytes("Merchant ID   : " + MainPage.UserID.ToString() + "\r\n");
                                    await _socket.OutputStream.WriteAsync(buffer, 0, buffer.Length);

                                    //MercantName          
                                    await _socket.OutputStream.WriteAsync(PrinterCommands.FONT_1X, 0, PrinterCommands.FONT_1X.Length);
                                    await _socket.OutputStream.WriteAsync(PrinterCommands.ESC_ALIGN_LEFT, 0, PrinterCommands.ESC_ALIGN_LEFT.Length);
                                    Array.Clear(buffer, 0, buffer.Length);
                                    buffer = Encoding.UTF8.GetBytes("Merchant Name : " + MainPage.AdSoyad + "\r\n");
                                    await _socket.OutputStream.WriteAsync(buffer, 0, buffer.Length);

                                    //TIME            
                                    await _socket.OutputStream.WriteAsync(PrinterCommands.FONT_1X, 0, PrinterCommands.FONT_1X.Length);
                                    await _socket.OutputStream.WriteAsync(PrinterCommands.ESC_ALIGN_LEFT, 0, PrinterCommands.ESC_ALIGN_LEFT.Length);
                                    Array.Clear(buffer, 0, buffer.Length);
                                    // Time is the device's local time as each slip is printed, as
                                    // 24-hour hours:minutes followed by day.month.four-digit year.
                                    // Slips from one call can show different times when a minute
                                    // boundary passes between them.
                                    buffer = Encoding.UTF8.GetBytes("Time          : " + DateTime.Now.ToString("HH:mm dd.MM.yyyy") + "\r\n");
                                    await _socket.OutputStream.WriteAsync(buffer, 0, buffer.Length);

                                    //IDENTIFIER                                
                                    await _socket.OutputStream.WriteAsync(PrinterCommands.FONT_1X, 0, PrinterCommands.FONT_1X.Length);
                                    await _socket.OutputStream.WriteAsync(PrinterCommands.ESC_ALIGN_LEFT, 0, PrinterCommands.ESC_ALIGN_LEFT.Length);
                                    Array.Clear(buffer, 0, buffer.Length);
                                    buffer = Encoding.UTF8.GetBytes("Transaction No: " + parcalar[j * 6 + 3] + "\r\n");
                                    await _socket.OutputStream.WriteAsync(buffer, 0, buffer.Length);
                                    //Cizgi                                   
                                    await _socket.OutputStream.WriteAsync(PrinterCommands.FONT_1X, 0, PrinterCommands.FONT_1X.Length);
                                    await _socket.OutputStream.WriteAsync(PrinterCommands.ESC_ALIGN_CENTER, 0, PrinterCommands.ESC_ALIGN_CENTER.Length);
                                    Array.Clear(buffer, 0, buffer.Length);
                                    buffer = Encoding.UTF8.GetBytes("--------------------------------\r\n");
                                    await _socket.OutputStream.WriteAsync(buffer, 0, buffer.Length);

                                    //altta rakamlarla yazi

                                    Array.Clear(buff, 0, buff.Length);
                                    // The footer bitmap is read as ten chunks of 384 bytes, so the
                                    // converted array must hold at least 3840 bytes. A shorter
                                    // array throws and ends the remaining slips.
                                    buff = byteCevir(dil.fis_alti_384x80_3);
                                    for (int k = 0; k < 10; k++)
                                    {
                                        await _socket.OutputStream.WriteAsync(PrinterCommands.ESC_ALIGN_LEFT, 0, PrinterCommands.ESC_ALIGN_CENTER.Length);
                                        using (var bitmapstream = new MemoryStream())
                                        {
                                            // Here nL = 0x80 and nH = 1 give 128 + 1×256 = 384
                                            // columns, matching the 384 bytes copied at offset
                                            // 384×k. Ten 8-dot chunks stack into an 80-dot band.
                                            bitmapstream.WriteByte(PrinterCommands.ESC);
                                            bitmapstream.WriteByte(0x2a);
                                            bitmapstream.WriteByte(0x01); //Densite print
                                            bitmapstream.WriteByte(0x80); //n        L
                                            bitmapstream.WriteByte(0x01);//n        H
                                            bitmapstream.Write(buff, 384 * k, 384);
                                            bitmapstream.WriteByte(PrinterCommands.CR);
                                            buffer = bitmapstream.ToArray();
                                            await _socket.OutputStream.WriteAsync(buffer, 0, buffer.Length);

                                        }

                                    }
                                    //Last 3 line
                                    await _socket.OutputStream.WriteAsync(PrinterCommands.FONT_1X, 0, PrinterCommands.FONT_1X.Length);
                                    await _socket.OutputStream.WriteAsync(PrinterCommands.ESC_ALIGN_LEFT, 0, PrinterCommands.ESC_ALIGN_LEFT.Length);

                                    Array.Clear(buffer, 0, buffer.Length);
                                    // The footer text is three left-aligned lines at normal size,
                                    // each ending in CRLF.
                                    buffer = Encoding.UTF8.GetBytes("For quick filling * 133 * PIN #\r\n");
                                    await _socket.OutputStream.WriteAsync(buffer, 0, buffer.Length);
                                    await _socket.OutputStream.WriteAsync(PrinterCommands.FONT_1X, 0, PrinterCommands.FONT_1X.Length);
                                    await _socket.OutputStream.WriteAsync(PrinterCommands.ESC_ALIGN_LEFT, 0, PrinterCommands.ESC_ALIGN_LEFT.Length);

                                    Array.Clear(buffer, 0, buffer.Length);
                                    buffer = Encoding.UTF8.GetBytes("then call or call 333 and follow\r\n");
                                    await _socket.OutputStream.WriteAsync(buffer, 0, buffer.Length);

                                    await _socket.OutputStream.WriteAsync(PrinterCommands.FONT_1X, 0, PrinterCommands.FONT_1X.Length);
                                    await _socket.OutputStream.WriteAsync(PrinterCommands.ESC_ALIGN_LEFT, 0, PrinterCommands.ESC_ALIGN_LEFT.Length);

                                    Array.Clear(buffer, 0, buffer.Length);
                                    buffer = Encoding.UTF8.GetBytes("the instructions\r\n");
                                    await _socket.OutputStream.WriteAsync(buffer, 0, buffer.Length);


                                    Array.Clear(buffer, 0, buffer.Length);
                                    //Satir Bosluklari
                                    buffer = Encoding.UTF8.GetBytes("\r\n\r\n\r\n");
                                    await _socket.OutputStream.WriteAsync(buffer, 0, buffer.Length);
                                    // The one-second pause runs after every slip, so three slips
                                    // add three seconds before the final three-second wait.
                                    await Task.Delay(1000);


                                    buffer = null;
                                }
                            }
                            catch (Exception exception)
                            {
                                // The first failure ends all remaining slips, and slips already
                                // sent stay printed. The exception is rethrown only after the wait
                                // and the close.
                                hata = exception;
                            }
                            await Task.Delay(3000);
                            _socket.Close();
                            if (hata != null) throw hata;
                        }
                    }

                }

                catch (Exception exception)
                { throw exception; }
            }

        }
    }
}
