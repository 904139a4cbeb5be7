/*
 * Carries byte sequences to the printer over serial, USB or TCP and collects its reply. Send opens
 * a fresh port, socket or USB handle for each call and closes it when done, so changes to the
 * fields apply from the next call. Replies are gathered by Answer. Answer waits the full Timeout
 * for the first bytes and then only Quiet milliseconds between later reads. Download builds on
 * Send: it sends one firmware block per call and requires an acknowledgement before the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;

using spt = SPRTLib;

namespace G80Utility
{
   internal enum Interface { RS232, USB, Ethernet }

   // Sends bytes to the printer over the chosen interface and returns its answer.
   internal class Connection
   {
      internal const int EthernetPort = 9100;
      /// <summary>
      /// Kind chooses the branch of Send that runs; the other connection fields matter only for
      /// their own kind.
      /// </summary>
      internal Interface Kind;
      internal string PortName;
      /// <summary>
      /// Used only for RS232; 9600 until another rate is chosen.
      /// </summary>
      internal int BaudRate = 9600;
      internal string UsbDevice;
      internal string Address;
      // Milliseconds to wait for an answer; it ends when the line is quiet for Quiet milliseconds.
      internal int Timeout = 2000;
      /// <summary>
      /// Once bytes have come, a read that gets nothing within 50 ms ends the answer.
      /// </summary>
      private const int Quiet = 50;

      // Sends the data; with answer set, returns the printer's answer and fails when none comes.
      internal byte[] Send(byte[] data, bool answer = false)
      {
         // USB uses the library's port object rather than a Stream, so its own Read goes to
         // Answer, and the finally closes the handle even when the write throws.
         if (Kind == Interface.USB)
         {
            var usb = new spt.UsbPort(UsbDevice);
            try
            {
               usb.Write(data);
               return answer ? Answer(usb.Read) : new byte[0];
            }
            finally
            {
               usb.Close();
            }
         }
         // Only one of the two objects is created and the other stays null, which using accepts;
         // whichever was created is disposed on leaving the block.
         using (var client = Kind == Interface.Ethernet ? new TcpClient() : null)
         using (var serial = Kind == Interface.RS232 ? new SerialPort(PortName, BaudRate) : null)
         {
            Stream stream;
            if (client != null)
            {
               var connect = client.ConnectAsync(Address, EthernetPort);
               // ConnectAsync has no timeout of its own, so the wait is bounded here; WaitAny
               // returns -1 when Timeout passes first.
               if (Task.WaitAny(new Task[] { connect }, Timeout) < 0)
                  throw new TimeoutException("No connection to " + Address);
               // Rethrows a failed connection as its own exception rather than wrapped in an
               // AggregateException.
               connect.GetAwaiter().GetResult();
               stream = client.GetStream();
            }
            else
            {
               serial.Open();
               stream = serial.BaseStream;
            }
            stream.Write(data, 0, data.Length);
            stream.Flush();
            // Serial and TCP share the Stream helper; the lambda passes each read's wait through
            // to it.
            return answer ? Answer((buffer, wait) => Read(stream, buffer, wait)) : new byte[0];
         }
      }

      private static int Read(Stream stream, byte[] buffer, int wait)
      {
         // Set before every read so the first read can wait Timeout and the later ones only Quiet.
         stream.ReadTimeout = wait;
         try
         {
            return stream.Read(buffer, 0, buffer.Length);
         }
         catch (Exception e) when (e is IOException || e is TimeoutException)
         {
            // A timed-out or failed read counts as zero bytes, which ends the loop in Answer.
            return 0;
         }
      }

      private byte[] Answer(Func<byte[], int, int> read)
      {
         var buffer = new byte[4096];
         var answer = new List<byte>();
         // The first read waits Timeout, and each read after data has arrived waits Quiet.
         // Example: 12 bytes come at 300 ms and nothing follows within 50 ms, so the answer is
         // those 12 bytes.
         for (int n; (n = read(buffer, answer.Count == 0 ? Timeout : Quiet)) > 0;)
            answer.AddRange(buffer.Take(n));
         // No bytes at all within Timeout is an error, so a caller that asked for an answer never
         // gets an empty one.
         if (answer.Count == 0)
            throw new TimeoutException("The printer did not answer");
         return answer.ToArray();
      }

      // Sends the image in blocks, each acknowledged by the printer before the next; reports percent done.
      internal void Download(byte[] image, Action<int> progress)
      {
         for (int offset = 0; offset < image.Length; offset += Command.BlockSize)
         {
            // Only the first answer byte is checked; anything but Ack stops the download at that
            // offset.
            if (Send(Command.Block(image, offset), true)[0] != Command.Ack)
               throw new IOException("The printer refused the block at " + offset);
            // Percent is the bytes sent so far, capped at 100 because the last block may be short;
            // the long arithmetic keeps large images from overflowing. Example: a 2500-byte image
            // reports 40, 81, then 100 (3072*100/2500 = 122, capped).
            progress((int)Math.Min(100, (offset + Command.BlockSize) * 100L / image.Length));
         }
      }
   }
}
