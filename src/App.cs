/*
 * Runs the WPF application on an STA thread with the main window.
 */
using System;
using System.Windows;

namespace G80Utility
{
   internal static class App
   {
      [STAThread]
      private static void Main()
      {
         new Application().Run(new G80MainWindow());
      }
   }
}
