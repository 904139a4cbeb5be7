/*
 * Runs Connection against a fake printer on the loopback Ethernet port. Printer serves a set
 * number of connections on a background thread and replies to each with fixed bytes. It hands back
 * the recorded requests once the thread has ended.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace G80Utility
{
   // These tests bind 127.0.0.1:9100, so they share one collection and never run at once.
   [Collection("Port 9100")]
   public class ConnectionTests
   {
      private readonly Connection connection = new Connection { Kind = Interface.Ethernet, Address = "127.0.0.1", Timeout = 500 };

      // Plays the printer for a number of connections while the client runs: keeps each request and
      // answers it with the given bytes, or not at all when they are null.
      private static List<byte[]> Printer(int connections, byte[] answer, Action client)
      {
         var listener = new TcpListener(IPAddress.Loopback, Connection.EthernetPort);
         var requests = new List<byte[]>();
         // The listener starts before the client runs, so its first connect finds the port open.
         listener.Start();
         var printer = new Thread(() =>
         {
            for (int i = 0; i < connections; i++)
               using (var stream = listener.AcceptTcpClient().GetStream())
               {
                  var buffer = new byte[4096];
                  // Only what the first Read returns is kept as that connection's request.
                  requests.Add(buffer.Take(stream.Read(buffer, 0, buffer.Length)).ToArray());
                  stream.Write(answer ?? new byte[0], 0, answer?.Length ?? 0);
                  // Draining until Read returns 0 holds each connection open until the client
                  // closes it.
                  while (stream.Read(buffer, 0, buffer.Length) > 0)
                  {
                  }
               }
         });
         printer.Start();
         client();
         // Fails the test when the client doesn't open and close every expected connection within
         // five seconds.
         Assert.True(printer.Join(5000));
         listener.Stop();
         return requests;
      }

      [Fact]
      public void StatusRequestIsAnsweredOrTimesOut()
      {
         byte[] status = null;
         var requests = Printer(1, new byte[] { 0x12, 0x12, 0x12, 0x72 }, () => status = connection.Send(Command.Status, true));
         Assert.Equal(Command.Status, requests[0]);
         Assert.Equal("Paper out", Command.StatusWords(status));
         // With nothing written back, Send must give up with TimeoutException.
         Printer(1, null, () => Assert.Throws<TimeoutException>(() => connection.Send(Command.Status, true)));
      }

      [Fact]
      public void DownloadGoesOnWhileBlocksAreAcknowledged()
      {
         var image = Enumerable.Range(0, 2500).Select(i => (byte)i).ToArray();
         var progress = new List<int>();
         // Each block is acknowledged on its own connection, so three connections are served.
         var blocks = Printer(3, new[] { Command.Ack }, () => connection.Download(image, progress.Add));
         // For example, 1024-byte blocks give 1024*100/2500 = 40 and 2048*100/2500 = 81 in integer
         // division.
         Assert.Equal(new[] { 40, 81, 100 }, progress);
         // Each block carries 10 bytes before its data and 1 after, and the data joined in order
         // is the image.
         Assert.Equal(image, blocks.SelectMany(b => b.Skip(10).Take(b.Length - 11)));
         Printer(1, new byte[] { 0x15 }, () => Assert.Throws<IOException>(() => connection.Download(image, progress.Add)));
      }
   }
}
