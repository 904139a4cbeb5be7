// Stand-in for the printer maker's USB library (SPRTLib), which can't be had. Written from the
// program's calls only, on the Linux USB printer devices.
using System.IO;

namespace SPRTLib
{
   public class UsbPort
   {
      private readonly FileStream device;

      public UsbPort(string path) => device = new FileStream(path, FileMode.Open, FileAccess.ReadWrite);

      // The USB printer devices there are now.
      public static string[] Devices() => Directory.Exists("/dev/usb") ? Directory.GetFiles("/dev/usb", "lp*") : new string[0];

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

      public void Close() => device.Dispose();
   }
}
