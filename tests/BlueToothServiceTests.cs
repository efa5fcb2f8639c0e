/*
 * Tests the Android printer service end to end against the file-backed Bluetooth stubs. xUnit
 * builds a fresh instance for each test, so every test gets its own temp folder holding two paired
 * devices, PT-210 and Kasa. The test then reads back what reached PT-210's file. The constructor
 * sets the environment variable and calls Forms.Init before resolving the service, and Dispose
 * clears the variable and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using MimeFen.DependencyServices;
using MimeFen.Droid.DependencyServices;
using MimeFen.Klaslar;
using Xamarin.Forms;
using Xunit;

namespace MimeFen.Tests
{
    // BLUETOOTH_BONDED_DIR is process-wide, so all the jobs are tested in this one class.
    public class BlueToothServiceTests : IDisposable
    {
        private readonly string klasor = Directory.CreateTempSubdirectory().FullName;
        private readonly IBlueToothService servis;

        public BlueToothServiceTests()
        {
            // Empty files, so after a job the file holds only that job's bytes.
            File.WriteAllBytes(Path.Combine(klasor, "PT-210"), new byte[0]);
            File.WriteAllBytes(Path.Combine(klasor, "Kasa"), new byte[0]);
            Environment.SetEnvironmentVariable("BLUETOOTH_BONDED_DIR", klasor);
            Forms.Init();
            servis = DependencyService.Get<IBlueToothService>();
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("BLUETOOTH_BONDED_DIR", null);
            Directory.Delete(klasor, true);
        }

        private byte[] Yazilan()
        {
            return File.ReadAllBytes(Path.Combine(klasor, "PT-210"));
        }

        private string YazilanMetin()
        {
            return Encoding.UTF8.GetString(Yazilan());
        }

        [Fact]
        public void GetDeviceList_ListsBondedPrinters_AndNullWithoutAdapter()
        {
            // Names come back in ordinal order, so "Kasa" ('K' is 0x4B) precedes "PT-210" ('P' is
            // 0x50).
            Assert.Equal(new[] { "Kasa", "PT-210" }, servis.GetDeviceList());
            // With the variable cleared, Directory.Exists(null) is false and DefaultAdapter gives
            // null.
            Environment.SetEnvironmentVariable("BLUETOOTH_BONDED_DIR", null);
            Assert.Null(servis.GetDeviceList());
        }

        [Fact]
        public async Task Print_SendsExactUtf8Bytes_AndThrowsForUnbondedName()
        {
            await servis.Print("PT-210", "Çay 5 TL");
            Assert.Equal(Encoding.UTF8.GetBytes("Çay 5 TL"), Yazilan());
            // "Yok" has no file in the folder, and any exception type is accepted.
            await Assert.ThrowsAnyAsync<Exception>(() => servis.Print("Yok", "x"));
        }

        [Fact]
        public async Task GunlukRaporYaz_PrintsDateRowsAndRules()
        {
            var satislar = new List<GunlukSatis>
            {
                new GunlukSatis { Cinsi = "10 TL", Satilan = 3 },
                new GunlukSatis { Cinsi = "Uzun bir tur adi", Satilan = 12 },
            };
            await servis.GunlukRaporYaz(satislar, "13.12.2026", "PT-210");
            var metin = YazilanMetin();
            Assert.Contains("13.12.2026\r\n", metin);
            // Expects short kinds padded to 11 characters before " : ", while longer kinds such as
            // the 16-character one are kept whole.
            Assert.Contains("10 TL       : 3\r\n", metin);
            Assert.Contains("Uzun bir tur adi : 12\r\n", metin);
            // Splitting on the rule gives one more piece than there are rules, so this checks
            // exactly three 32-dash lines.
            Assert.Equal(3, metin.Split(new string('-', 32) + "\r\n").Length - 1);
            // A row with no kind fails mid-report, and the caller must see it.
            await Assert.ThrowsAsync<NullReferenceException>(() => servis.GunlukRaporYaz(new List<GunlukSatis> { new GunlukSatis() }, "14.12.2026", "PT-210"));
        }

        [Fact]
        public async Task LogoYaz_SendsFiveBandsOf256Columns()
        {
            await servis.LogoYaz("PT-210");
            var bytes = Yazilan();
            // Each band is 268 bytes: 6 command bytes, a 5-byte image header, 256 columns and one
            // trailing byte. Five bands of 256 single-byte columns, each byte 8 dots high, cover
            // the 1280-byte 256 × 40 logo.
            Assert.Equal(5 * 268, bytes.Length);
            for (int i = 0; i < 5; i++)
            {
                // Each band: a 3-byte font command and a 3-byte alignment command, then the image.
                var bant = bytes.Skip(i * 268 + 6).ToArray();
                // ESC * with mode 1 and nL 0, nH 1, which is 0 + 1 × 256, so 256 columns follow.
                Assert.Equal(new byte[] { 0x1B, 0x2A, 0x01, 0x00, 0x01 }, bant.Take(5));
                // A carriage return ends the band's 256 columns.
                Assert.Equal(0x0D, bant[5 + 256]);
            }
        }

        [Fact]
        public async Task FisYaz_PrintsTwoSlipsWithGroupedPins()
        {
            MainPage.UserID = 42;
            MainPage.AdSoyad = "Ayşe Kaya";
            // The input holds six '!'-separated fields per slip, so this string carries two slips;
            // the third and ninth fields are the PINs.
            await servis.FisYaz("a!b!1234567890123!S-1!10 TL!31.12.2027!c!d!12345678901234!S-2!20 TL!31.12.2028", "PT-210", 2);
            var metin = YazilanMetin();
            // The 13-digit PIN is grouped 4-3-3-3 and the 14-digit one 4-6-4.
            Assert.Contains("1234 567 890 123", metin);
            Assert.Contains("1234 567890 1234", metin);
            foreach (var parca in new[] { "10 TL\r\n", "20 TL\r\n", "Serial        : S-2\r\n", "Expiry        : 31.12.2027\r\n" })
            {
                Assert.Contains(parca, metin);
            }
            // Splitting gives one more piece than there are matches, so the merchant lines appear
            // exactly once per slip.
            Assert.Equal(2, metin.Split("Merchant ID   : 42\r\n").Length - 1);
            Assert.Equal(2, metin.Split("Merchant Name : Ayşe Kaya\r\n").Length - 1);
        }

        [Fact]
        public async Task FisYaz_ZeroSlipsWritesNothing()
        {
            // A count of 0 prints no slip, so the empty file stays empty.
            await servis.FisYaz("a!b!1234567890123!S-1!10 TL!31.12.2027", "PT-210", 0);
            Assert.Empty(Yazilan());
        }

        [Fact]
        public async Task FisYaz_ShortPinStopsTheSlipAndThrows()
        {
            // A 5-digit PIN is too short to group, so the job throws.
            await Assert.ThrowsAsync<ArgumentOutOfRangeException>(() => servis.FisYaz("a!b!12345!S-1!10 TL!31.12.2027", "PT-210", 1));
            // The slip lines before the PIN were already sent and stay in the file.
            Assert.EndsWith("PIN CODE : \r\n", YazilanMetin());
        }

        [Fact]
        public void ByteCevir_ReversesTheBitsOfEachByte()
        {
            var cevirici = new AndroidBlueToothService();
            // 0x0B is 00001011, and reversed it reads 11010000, which is 0xD0; 0x01 becomes 0x80,
            // and 0x00 stays 0x00.
            Assert.Equal(new byte[] { 0x80, 0xD0, 0x00 }, cevirici.byteCevir(new byte[] { 0x01, 0x0B, 0x00 }));
            Assert.Empty(cevirici.byteCevir(new byte[0]));
        }
    }
}
