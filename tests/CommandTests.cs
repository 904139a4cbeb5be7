/*
 * Unit tests pin Command's byte encodings and show which exception each kind of malformed input
 * raises: status words, hex text, parameter frames, serials, counters, the test print, NV logos
 * and Intel HEX images.
 */
using System;
using System.Linq;
using Xunit;

namespace G80Utility
{
   public class CommandTests
   {
      [Fact]
      public void StatusBitsBecomeWords()
      {
         // Status answers are four bytes, and a one-byte answer throws FormatException.
         Assert.Equal("Ready", Command.StatusWords(new byte[] { 0x12, 0x12, 0x12, 0x12 }));
         Assert.Equal("Offline, Cover open, Cutter error", Command.StatusWords(new byte[] { 0x1A, 0x16, 0x1A, 0x12 }));
         Assert.Throws<FormatException>(() => Command.StatusWords(new byte[] { 0x12 }));
      }

      [Fact]
      public void HexTurnsIntoBytesAndBack()
      {
         // FromHex skips spaces and line breaks and accepts either case, while ToHex writes
         // uppercase pairs separated by single spaces.
         Assert.Equal(new byte[] { 0x1B, 0x40, 0x0A }, Command.FromHex("1b 40\r\n0A"));
         Assert.Equal("1B 40 0A", Command.ToHex(new byte[] { 0x1B, 0x40, 0x0A }));
         Assert.Throws<FormatException>(() => Command.FromHex("1B 4G"));
      }

      [Fact]
      public void SettingsGoThroughTheParameterFrame()
      {
         // A write frame is four fixed bytes, then the parameter number, a length and the value,
         // here the four address octets.
         Assert.Equal(new byte[] { 0x1F, 0x1B, 0x1F, 0x57, 1, 4, 192, 168, 1, 100 }, Command.Write(Param.IP, Command.Value(Param.IP, "192.168.1.100")));
         Assert.Equal(new byte[] { 0x1F, 0x1B, 0x1F, 0x52, 26 }, Command.Read(Param.DIP));
         // The answer carries length 2: 0x25 is binary 100101, so switches 1, 3 and 6 are on
         // (lowest bit first), and 3 is the second value.
         var dip = Command.Answer(Param.DIP, new byte[] { 0x1F, 0x1B, 0x1F, 0x41, 26, 2, 0x25, 3 });
         Assert.Equal(Command.Dip(new[] { true, false, true, false, false, true }, 3), dip);
         // A length of 3 with only two bytes after it is rejected.
         Assert.Throws<FormatException>(() => Command.Answer(Param.DIP, new byte[] { 0x1F, 0x1B, 0x1F, 0x41, 26, 3, 0x25, 3 }));
         Assert.Equal("00:1A:FF:01:02:03", Command.Text(Param.MAC, Command.Value(Param.MAC, "00:1a:FF:01:02:03")));
         Assert.Throws<FormatException>(() => Command.Value(Param.Gateway, "192.168.1"));
         Assert.Throws<OverflowException>(() => Command.Value(Param.Subnet, "255.256.0.0"));
      }

      [Fact]
      public void SerialNumbersCountersAndTestPrints()
      {
         Assert.Equal("000000012345", Command.PadSerial("12345"));
         foreach (var bad in new[] { "", "00000001234a", "0000000123456" })
            Assert.Throws<FormatException>(() => Command.Serial(bad));
         Assert.Equal("G80", Command.Info(new byte[] { 0x5F, 0x47, 0x38, 0x30, 0 }));
         // Counters are big-endian, and exactly four bytes are required.
         Assert.Equal(0x01020304u, Command.Counter(new byte[] { 1, 2, 3, 4 }));
         Assert.Throws<FormatException>(() => Command.Counter(new byte[] { 1, 2, 3 }));
         var test = Command.CommandTest(true, false, true);
         Assert.Equal(new byte[] { 0x1B, 0x40, 0x1D, 0x28, 0x6B, 20, 0, 0x31, 0x50, 0x30 }, test.Take(10));
         Assert.Equal(2 + 33 + 20 + 4, test.Length);
         Assert.Throws<ArgumentException>(() => Command.CommandTest(false, false, false));
      }

      [Fact]
      public void ImagesBecomeNvLogos()
      {
         // 9 x 2 pixels: dark (below 128) prints; 16 columns of one band of 8 rows.
         var gray = new byte[] { 0, 255, 127, 128, 255, 255, 255, 255, 0, 255, 0, 255, 255, 255, 255, 255, 255, 255 };
         var logo = Command.LogoBits(gray, 9, 2);
         // Column 0 has row 0 dark, so its byte is 0x80; column 1 has row 1 dark, so 0x40; 128 is
         // not dark, so column 3 is 0. The nine columns pad to 16 bytes after a four-byte header.
         Assert.Equal(new byte[] { 2, 0, 1, 0, 0x80, 0x40, 0x80, 0, 0, 0, 0, 0, 0x80, 0, 0, 0, 0, 0, 0, 0 }, logo);
         Assert.Equal(new byte[] { 0x1C, 0x71, 2 }.Concat(logo).Concat(logo), Command.StoreLogos(new[] { logo, logo }));
         Assert.Throws<ArgumentException>(() => Command.PrintLogo(3, 2, 0));
      }

      [Fact]
      public void IntelHexBecomesOneImage()
      {
         var lines = new[] { ":020000040800F2", ":020010000102EB", ":02001400030ADD", ":00000001FF" };
         // Record type 04 sets the upper address 0x0800, the gap between 0x0012 and 0x0013 is
         // filled with 0xFF, and start is the lowest data address.
         Assert.Equal(new byte[] { 1, 2, 0xFF, 0xFF, 3, 10 }, Command.HexImage(lines, out int start));
         Assert.Equal(0x08000010, start);
         // The checksum must be EB, the negation of 02+00+10+00+01+02 = 0x15, so EC throws.
         Assert.Throws<FormatException>(() => Command.HexImage(new[] { ":020010000102EC" }, out start));
      }
   }
}
