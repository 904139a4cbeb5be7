// Stand-in for the printer maker's USB library (SPRTLib), which can't be had. Written from the
// program's calls only: it lists the Linux USB printer device files, opens one, writes, reads and
// closes it.
using System.IO;
using System.Threading.Tasks;

namespace SPRTLib
{
   public class UsbPort
   {
      private readonly FileStream device;

      private UsbPort(string path)
      {
         device = new FileStream(path, FileMode.Open, FileAccess.ReadWrite);
      }

      // The USB printer devices there are now.
      public static string[] Devices()
      {
         return Directory.Exists("/dev/usb") ? Directory.GetFiles("/dev/usb", "lp*") : new string[0];
      }

      public static UsbPort Open(string path)
      {
         return new UsbPort(path);
      }

      public void Write(byte[] data)
      {
         device.Write(data, 0, data.Length);
         device.Flush();
      }

      // Reads what the printer sends within the timeout (milliseconds); 0 when nothing came.
      public int Read(byte[] buffer, int timeout)
      {
         var read = device.ReadAsync(buffer, 0, buffer.Length);
         return read.Wait(timeout) ? read.Result : 0;
      }

      public void Close()
      {
         device.Dispose();
      }
   }
}
