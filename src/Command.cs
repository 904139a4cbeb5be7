using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace G80Utility
{
   // Parameter numbers of what ESC/POS has no command for; IP to Sound in the order of the setting rows.
   internal enum Param : byte
   {
      IP = 1, Subnet, Gateway, MAC, AutoDisconnect, ConnectClient, EthernetSpeed, DHCPMode, USBMode, USBFixed,
      CutBeep, CutBeepDuration, CutBeepTimes, CodePage, Language, FontB, CustomizedFont, Density, PaperOutReprint,
      Direction, HeadCloseCut, MotorAccControl, AccMotor, PrintSpeed, DIPSwitch, DIP, PaperWidth, YOffset, MACShow,
      QRCode, LogoPrintControl, Sound, Port, BTName, WIFIName, WIFIPwd, SerialNumber, FeedLines, PrintedLines,
      CutTimes, HeadOpenTimes, PaperOutTimes, Voltage, Temperature, SdramTest, FlashTest, FactoryDefault
   }

   // Every byte sequence the program sends, and the rules that build and read them.
   internal static class Command
   {
      // DLE EOT 1..4: printer, offline, error and paper status, a byte each.
      internal static readonly byte[] Status = { 0x10, 4, 1, 0x10, 4, 2, 0x10, 4, 3, 0x10, 4, 4 };
      // GS I: model name, serial number.
      internal static readonly byte[] ModelName = { 0x1D, 0x49, 0x43 }, SerialNumber = { 0x1D, 0x49, 0x44 };
      // GS ( A: self-test print, status page (short) or rolling pattern (long).
      internal static readonly byte[] ShortSelfTest = { 0x1D, 0x28, 0x41, 2, 0, 0, 2 }, LongSelfTest = { 0x1D, 0x28, 0x41, 2, 0, 0, 3 };
      internal static readonly byte[] CutPaper = { 0x1D, 0x56, 0x42, 0 }, Beep = { 0x1B, 0x42, 3, 2 }, CashDrawer = { 0x1B, 0x70, 0, 0x19, 0xFA };
      // GS ( E: enter the user setup and end it, which resets the printer.
      internal static readonly byte[] Restart = { 0x1D, 0x28, 0x45, 3, 0, 1, 0x49, 0x4E, 0x1D, 0x28, 0x45, 4, 0, 2, 0x4F, 0x55, 0x54 };
      // GS ( L: delete all NV graphics.
      internal static readonly byte[] ClearLogos = { 0x1D, 0x28, 0x4C, 5, 0, 0x30, 0x41, 0x43, 0x4C, 0x52 };
      // Evenness test: GS v 0, a black raster image 576 dots by 240, then a cut.
      internal static readonly byte[] Evenness =
         new byte[] { 0x1D, 0x76, 0x30, 0, 72, 0, 240, 0 }.Concat(Enumerable.Repeat((byte)0xFF, 72 * 240)).Concat(CutPaper).ToArray();
      internal const int SerialLength = 12, BlockSize = 1024;
      internal const byte Ack = 6;

      // The parameter frame (p: parameter number, n: value length):
      //   write 1F 1B 1F 57 p n value, read 1F 1B 1F 52 p, answer 1F 1B 1F 41 p n value.
      // A firmware block: 1F 1B 1F 44, offset (4 bytes), length (2 bytes), data, low byte of the data's sum.
      private static byte[] Frame(params byte[] rest) => new byte[] { 0x1F, 0x1B, 0x1F }.Concat(rest).ToArray();

      internal static byte[] Write(Param p, byte[] value) => Frame(new byte[] { 0x57, (byte)p, (byte)value.Length }.Concat(value).ToArray());

      internal static byte[] Read(Param p) => Frame(0x52, (byte)p);

      // The value in the answer to Read(p); an answer of another layout is refused.
      internal static byte[] Answer(Param p, byte[] answer)
      {
         if (answer.Length < 6 || !answer.Take(5).SequenceEqual(Frame(0x41, (byte)p)) || answer.Length != 6 + answer[5])
            throw new FormatException("Malformed answer for " + p);
         return answer.Skip(6).ToArray();
      }

      internal static byte[] Block(byte[] image, int offset)
      {
         var data = new ArraySegment<byte>(image, offset, Math.Min(BlockSize, image.Length - offset)).ToArray();
         return Frame(new byte[] { 0x44, (byte)(offset >> 24), (byte)(offset >> 16), (byte)(offset >> 8), (byte)offset,
            (byte)(data.Length >> 8), (byte)data.Length }.Concat(data).Concat(new[] { (byte)data.Sum(b => b) }).ToArray());
      }

      // A setting's text as its value: IP, subnet, gateway in 4 decimal parts, MAC in 6 hex parts, other
      // text as it is.
      internal static byte[] Value(Param p, string text)
      {
         if (p > Param.MAC)
            return Encoding.ASCII.GetBytes(text);
         var parts = text.Split(p == Param.MAC ? ':' : '.');
         if (parts.Length != (p == Param.MAC ? 6 : 4))
            throw new FormatException("Malformed address: " + text);
         return parts.Select(part => byte.Parse(part, p == Param.MAC ? NumberStyles.AllowHexSpecifier : NumberStyles.None)).ToArray();
      }

      internal static string Text(Param p, byte[] value) => p > Param.MAC ? Encoding.ASCII.GetString(value)
         : string.Join(p == Param.MAC ? ":" : ".", value.Select(b => b.ToString(p == Param.MAC ? "X2" : "D")));

      // The DIP value: the six switches as bits 0..5, then the baud rate's index.
      internal static byte[] Dip(bool[] switches, int baud) => baud >= 0
         ? new[] { (byte)switches.Select((on, i) => on ? 1 << i : 0).Sum(), (byte)baud } : throw new ArgumentException("No baud rate chosen");

      internal static string ToHex(byte[] data) => BitConverter.ToString(data).Replace('-', ' ');

      // Pairs of hex digits, white space between them allowed.
      internal static byte[] FromHex(string hex)
      {
         hex = string.Concat(hex.Where(c => !char.IsWhiteSpace(c)));
         if (hex.Length % 2 != 0)
            throw new FormatException("Odd number of hex digits");
         return Enumerable.Range(0, hex.Length / 2).Select(i => byte.Parse(hex.Substring(2 * i, 2), NumberStyles.AllowHexSpecifier)).ToArray();
      }

      // Which status byte, which bit, and its word.
      private static readonly (int Byte, int Bit, string Word)[] StatusBits =
      {
         (0, 3, "Offline"), (1, 2, "Cover open"), (1, 5, "Stopped for paper end"), (1, 6, "Error"), (2, 3, "Cutter error"),
         (2, 5, "Unrecoverable error"), (2, 6, "Auto-recoverable error"), (3, 3, "Paper near end"), (3, 5, "Paper out")
      };

      internal static string StatusWords(byte[] answer)
      {
         if (answer.Length < 4)
            throw new FormatException("Incomplete status answer");
         var words = StatusBits.Where(s => (answer[s.Byte] >> s.Bit & 1) == 1).Select(s => s.Word).ToArray();
         return words.Length == 0 ? "Ready" : string.Join(", ", words);
      }

      // The text of a GS I answer: 5F, the text, 00.
      internal static string Info(byte[] answer)
      {
         if (answer.Length < 2 || answer[0] != 0x5F || answer.Last() != 0)
            throw new FormatException("Malformed printer information");
         return Encoding.ASCII.GetString(answer, 1, answer.Length - 2);
      }

      internal static string PadSerial(string text) => text.Length == 0 ? text : text.PadLeft(SerialLength, '0');

      internal static byte[] Serial(string text)
      {
         if (text.Length != SerialLength || !text.All(c => c >= '0' && c <= '9'))
            throw new FormatException("A serial number is " + SerialLength + " digits");
         return Encoding.ASCII.GetBytes(text);
      }

      // A counter's value: four bytes, high first.
      internal static uint Counter(byte[] value) => value.Length == 4
         ? (uint)(value[0] << 24 | value[1] << 16 | value[2] << 8 | value[3]) : throw new FormatException("Malformed counter value");

      internal static byte[] Cut(int times) => Enumerable.Repeat(CutPaper, times).SelectMany(c => c).ToArray();

      // ESC t n, then the characters 80..FF, sixteen a line.
      internal static byte[] CodePageTable(int n) => new byte[] { 0x1B, 0x74, (byte)n }
         .Concat(Enumerable.Range(0x80, 128).SelectMany(c => c % 16 == 15 ? new[] { (byte)c, (byte)'\n' } : new[] { (byte)c })).ToArray();

      // A test print of each checked kind: QR code (GS ( k), general text, page mode (ESC L ... FF).
      internal static byte[] CommandTest(bool qr, bool general, bool page)
      {
         if (!qr && !general && !page)
            throw new ArgumentException("No command kind checked");
         var text = Encoding.ASCII.GetBytes("G80 command test\n");
         var data = new List<byte> { 0x1B, 0x40 };
         if (qr)
            data.AddRange(new byte[] { 0x1D, 0x28, 0x6B, 20, 0, 0x31, 0x50, 0x30 }.Concat(text).Concat(new byte[] { 0x1D, 0x28, 0x6B, 3, 0, 0x31, 0x51, 0x30 }));
         if (general)
            data.AddRange(text);
         if (page)
            data.AddRange(new byte[] { 0x1B, 0x4C }.Concat(text).Concat(new byte[] { 0x0C }));
         return data.Concat(CutPaper).ToArray();
      }

      // Gray pixels as an FS q image: xL xH yL yH in units of 8 dots, then the dots column by column, 8
      // rows a byte, the top one in bit 7. Pixels darker than 128 print.
      internal static byte[] LogoBits(byte[] gray, int width, int height)
      {
         int columns = (width + 7) / 8 * 8, bands = (height + 7) / 8;
         var data = new List<byte> { (byte)(columns / 8), (byte)(columns / 2048), (byte)bands, (byte)(bands >> 8) };
         for (int x = 0; x < columns; x++)
            for (int band = 0; band < bands; band++)
               data.Add((byte)Enumerable.Range(0, 8)
                  .Sum(bit => x < width && band * 8 + bit < height && gray[(band * 8 + bit) * width + x] < 128 ? 0x80 >> bit : 0));
         return data.ToArray();
      }

      // FS q n: the images as NV logos 1..n.
      internal static byte[] StoreLogos(IList<byte[]> logos) => logos.Count > 0
         ? new byte[] { 0x1C, 0x71, (byte)logos.Count }.Concat(logos.SelectMany(l => l)).ToArray() : throw new ArgumentException("The gallery is empty");

      // FS p n m: prints stored logo n at scale m.
      internal static byte[] PrintLogo(int n, int stored, int scale) =>
         n >= 1 && n <= stored ? new byte[] { 0x1C, 0x70, (byte)n, (byte)scale } : throw new ArgumentException("No stored logo " + n);

      // Intel HEX records (00 data, 01 end, 02 and 04 segment and linear address) as one image from the
      // lowest address, gaps filled with FF.
      internal static byte[] HexImage(IEnumerable<string> lines, out int start)
      {
         var chunks = new List<(int Address, byte[] Data)>();
         int upper = 0;
         foreach (var line in lines.Select(l => l.Trim()).Where(l => l.Length > 0))
         {
            var record = line[0] == ':' ? FromHex(line.Substring(1)) : new byte[0];
            if (record.Length < 5 || record.Length != record[0] + 5 || record.Sum(b => b) % 256 != 0)
               throw new FormatException("Bad record: " + line);
            if (record[3] == 1)
               break;
            if (record[3] == 0)
               chunks.Add((upper + (record[1] << 8 | record[2]), record.Skip(4).Take(record[0]).ToArray()));
            if (record[3] == 2 || record[3] == 4)
               upper = (record[4] << 8 | record[5]) << (record[3] == 2 ? 4 : 16);
         }
         start = chunks.Count > 0 ? chunks.Min(c => c.Address) : throw new FormatException("No data records");
         var image = Enumerable.Repeat((byte)0xFF, chunks.Max(c => c.Address + c.Data.Length) - start).ToArray();
         foreach (var chunk in chunks)
            chunk.Data.CopyTo(image, chunk.Address - start);
         return image;
      }
   }
}
