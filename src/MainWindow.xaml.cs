/*
 * Lays the utility's window out in code and sends the printer commands its handlers build, through
 * one shared Connection. The constructor arranges the parameter rows, tabs and list contents. The
 * handlers turn control values into byte sequences with Command and pass them to Send, which first
 * copies the Ethernet address into the connection. The settings list ties each value control to
 * its Set button, checkbox and parameter number; single sets, read all, write all and settings
 * files all use it. Try catches handler failures and shows them as message boxes. The repeat and
 * monitor timers, the loaded firmware and the stored logo count keep state between clicks.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Microsoft.Win32;

using spt = SPRTLib;

namespace G80Utility
{
   public partial class G80MainWindow
   {
      /// <summary>
      /// Set in the constructor to the first and ninth tabs built there.
      /// </summary>
      internal TabItem ConnectionTab;
      internal TabItem StatusMonitorTab;
      /// <summary>
      /// One Connection serves every handler; the connection-tab handlers and Send update its
      /// fields before use.
      /// </summary>
      private readonly Connection connection = new Connection();
      // The parameter rows: value control, Set button, checkbox and parameter number.
      private readonly List<(Control Value, Button Set, CheckBox Check, Param Param)> settings =
         new List<(Control Value, Button Set, CheckBox Check, Param Param)>();
      /// <summary>
      /// Maintenance counters, each a text box, its checkbox and the parameter that is read or
      /// cleared.
      /// </summary>
      private readonly (TextBox Box, CheckBox Check, Param Param)[] counters;
      /// <summary>
      /// The six DIP switch checkboxes in bit order: index i is bit i of the DIP value, both when
      /// building and when showing it.
      /// </summary>
      private readonly CheckBox[] dipSwitches;
      // The chosen UI language's words, keyed by field name.
      private Dictionary<string, string> words = new Dictionary<string, string>();
      /// <summary>
      /// Non-null while the repeated send runs; the tick compares it with its own timer to learn
      /// whether it was stopped or replaced.
      /// </summary>
      private DispatcherTimer repeat;
      /// <summary>
      /// Non-null while the status monitor runs; whether it is null also picks the monitor label's
      /// word.
      /// </summary>
      private DispatcherTimer monitor;
      /// <summary>
      /// Image loaded by the firmware file button; null until then, and the download refuses to
      /// start while it is null.
      /// </summary>
      private byte[] firmware;
      /// <summary>
      /// Number of logos last sent by this window, used to bound the logo number that may be
      /// printed; it is not read back from the printer.
      /// </summary>
      private int storedLogos;

      /// <summary>
      /// The constructor uses the named controls throughout, so they are set up before anything
      /// else.
      /// </summary>
      public G80MainWindow()
      {
         InitializeNamedElements();
         Title = "G80Utility";
         // The order matters: ValueOf and Show map index i to bit i of the DIP value.
         dipSwitches = new[] { CutterCheckBox, BeepCheckBox, DensityCheckBox, ChineseForbiddenCheckBox, CharNumberCheckBox, CashboxCheckBox };
         counters = new[]
         {
            (FeedLinesTxt, FeedLinesCheckbox, Param.FeedLines), (PrintedLinesTxt, PrintedLinesCheckbox, Param.PrintedLines),
            (CutPaperTimesTxt, CutPaperTimesCheckbox, Param.CutTimes), (HeadOpenTimesTxt, HeadOpenTimesCheckbox, Param.HeadOpenTimes),
            (PaperOutTimesTxt, PaperOutTimesCheckbox, Param.PaperOutTimes)
         };

         AllSetAndRead.Orientation = Orientation.Horizontal;
         // Rows numbers each parameter by its position, so these three calls and their rows must
         // follow the Param order. The 14 rows here are IP (1) to CodePage (14), the next panel
         // holds 15 to 24, and the last holds 25 to 32, ending at Sound. The three cut-beep rows
         // share one checkbox, and Rows places that checkbox only once.
         Rows(CommunicatePanel, (SetIPText, SetIPBtn, SetIPCheckbox), (SetSubnetText, SetSubnetBtn, SetSubnetCheckbox),
            (SetGatewayText, SetGatewayBtn, SetGatewayCheckbox), (SetMACText, SetMACBtn, SetMACCheckbox),
            (AutoDisconnectCom, AutoDisconnectBtn, AutoDisconnectheckbox),
            (ConnectClientCom, ConnectClientBtn, ConnectClientbox),
            (EthernetSpeedCom, EthernetSpeedBtn, EthernetSpeedCheckbox), (DHCPModeCom, DHCPModeBtn, DHCPModeCheckbox),
            (USBModeCom, USBModeBtn, USBModeCheckbox), (USBFixedCom, USBFixedBtn, USBFixedCheckbox),
            (EnableCutBeepCom, EnableCutBeepBtn, CutBeepSettingCheck),
            (CutBeepDurationgCom, CutBeepDurationgBtn, CutBeepSettingCheck),
            (CutBeepTimesCom, CutBeepTimesBtn, CutBeepSettingCheck), (CodePageCom, CodePageSetBtn, CodePageSetCheckbox));
         // The code page print button joins the CodePage row's line, after its Set button.
         Put((Panel)CodePageSetBtn.Parent, CodePagePrintBtn);
         Rows(PropertyColumn1, (LanguageSetCom, LanguageSetBtn, LanguageSetCheckbox),
            (FontBSettingCom, FontBSettingBtn, FontBSettingCheckbox), (CustomziedFontCom, CustomziedFontBtn, CustomziedFontCheckbox),
            (DensityCom, DensityBtn, DensityCheckbox), (PaperOutReprintCom, PaperOutReprintBtn, PaperOutReprintCheckbox),
            (DirectionCombox, Direction, DirectionCheckbox), (HeadCloseCutCom, HeadCloseCutBtn, HeadCloseCutCheckbox),
            (MotorAccControlCom, MotorAccControlBtn, MotorAccControlCheckbox),
            (AccMotorCom, AccMotorBtn, AccMotorCheckbox), (PrintSpeedCom, PrintSpeedBtn, PrintSpeedCheckbox));
         // Each switch shares a line with its label; CheckBoxChanged finds the label as the second
         // child of that line.
         DIPGroupBox.Content = Put(DipSettingStackPanel, Line(CutterCheckBox, CutterLabel), Line(BeepCheckBox, BeepLabel),
            Line(DensityCheckBox, DensityLabel), Line(ChineseForbiddenCheckBox, ChineseForbiddenLabel),
            Line(CharNumberCheckBox, CharNumberLabel), Line(CashboxCheckBox, CashboxLabel), DIPBaudRateCom);
         // The DIP group box is itself a row's value control, which ValueOf and Show handle apart
         // from the rest; it shares its checkbox with the DIP switch row.
         Rows(PropertyColumn2, (DIPSwitchCom, DIPSwitchBtn, DIPSwitchCheckbox), (DIPGroupBox, DIPSettingBtn, DIPSwitchCheckbox),
            (PaperWidthCom, PaperWidthBtn, PaperWidthCheckbox), (YOffsetCom, YOffsetBtn, YOffsetCheckbox),
            (MACShowCom, MACShowBtn, MACShowCheckbox), (QRCodeCom, QRCodeBtn, QRCodeCheckbox),
            (LogoPrintControlCom, LogoPrintControlBtn, LogoPrintControlCheckbox), (SoundCom, SoundBtn, SoundCheckbox));
         Put(AllSetAndRead, SelectBtn, ClearAllBtn, ReadAllBtn, WriteAllBtn);

         // One tab a group, in the order of the fields: a tab container, or a group's first control, starts
         // a tab headed by the label before it, and every control not placed yet flows into that tab.
         var starts = new FrameworkElement[] { RS232Radio, DataSendTab, ParaSetTab, NVlLogoTab, BlineTab, MaintaiTab, FactoryTab, FWUpgradeTab, SysStatusText };
         var headers = new[] { ParaSettingTab, MaintainTab, FWUpdateTab };
         var tabs = new TabControl();
         // flow is the panel of the tab being filled and header the label met just before; both
         // carry over from one field to the next.
         Panel flow = null;
         Label header = null;
         // Fields are taken through reflection and rely on coming back in declaration order; the
         // FrameworkElement filter drops every field that isn't an element.
         foreach (var element in GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Select(f => f.GetValue(this)).OfType<FrameworkElement>())
         {
            if (starts.Contains(element))
            {
               flow = new WrapPanel();
               // A start that is a Border or Panel gets the new WrapPanel inside it and becomes
               // the tab's content. A start that is a Control, such as the RS232 radio, instead
               // becomes the first item in the panel, through the Put below.
               if (element is Border border)
                  border.Child = flow;
               (element as Panel)?.Children.Add(flow);
               tabs.Items.Add(new TabItem { Header = header, Content = element is Control ? flow : element });
            }
            // A header label is kept for the next field only and is never placed itself; if that
            // next field doesn't start a tab, the label is dropped.
            header = headers.Contains(element) ? (Label)element : null;
            if (element.Parent == null && header == null)
               Put(flow, element);
         }
         Content = tabs;
         // The indexes follow the starts array: the first tab begins at the RS232 radio and the
         // ninth at the status text.
         ConnectionTab = (TabItem)tabs.Items[0];
         StatusMonitorTab = (TabItem)tabs.Items[8];
         ((TabItem)FactoryTab.Parent).Visibility = Visibility.Collapsed;
         CmdContentTxt.Width = NVlogoImg.Width = 800;
         CmdContentTxt.Height = 250;
         NVlogoImg.Height = 110;
         CmdContentTxt.AcceptsReturn = true;
         SingleWidthandHeightRadio.IsChecked = true;

         // Both lists share these five rates, so the DIP value's second byte is an index into this
         // array, not a rate: 38400 is sent as 2.
         BaudRateCom.ItemsSource = DIPBaudRateCom.ItemsSource = new[] { 9600, 19200, 38400, 57600, 115200 };
         DeviceSelectRS232.ItemsSource = SerialPort.GetPortNames();
         DeviceSelectUSB.ItemsSource = spt.UsbPort.Devices();
         // Combo settings send their selected index as one byte, so in these lists of 0 to 15 the
         // byte sent equals the number shown.
         foreach (var combo in new[] { ConnectClientCom, CutBeepDurationgCom, CutBeepTimesCom, DensityCom, AccMotorCom, PrintSpeedCom, YOffsetCom })
            combo.ItemsSource = Enumerable.Range(0, 16).ToArray();
         // The index equals the code page number, which CodePagePrintBtn sends as the n of ESC t
         // n.
         CodePageCom.ItemsSource = Enumerable.Range(0, 256).ToArray();
         // The order of the words sets the values sent. Example: for Ethernet speed, Auto is 0,
         // 10M is 1 and 100M is 2.
         foreach (var (combo, items) in new[] { (EthernetSpeedCom, "Auto 10M 100M"), (USBModeCom, "Printer VCOM"), (LanguageSetCom, "ASCII GB18030 BIG5"),
            (DirectionCombox, "Normal Reversed"), (PaperWidthCom, "80mm 58mm"), (PortCom, "RS232 USB Ethernet"), (language, "English Chinese") })
            combo.ItemsSource = items.Split(' ');
         // Every setting combo left without a list becomes Off/On, so Off sends 0 and On sends 1.
         foreach (var row in settings)
            if (row.Value is ComboBox combo && combo.ItemsSource == null)
               combo.ItemsSource = new[] { "Off", "On" };
         RS232Radio.IsChecked = true;
         DeviceSelectRS232.SelectedIndex = BaudRateCom.SelectedIndex = DeviceSelectUSB.SelectedIndex = 0;
         language.SelectedIndex = 0;
      }

      // Adds the elements to the panel, each with a little room around it, and returns the panel.
      private static Panel Put(Panel panel, params FrameworkElement[] elements)
      {
         // Each element gets a margin of 3, and each Control a minimum width of 90. The panel is
         // returned so that calls can nest, as Line does.
         foreach (var element in elements)
         {
            element.Margin = new Thickness(3);
            if (element is Control control)
               control.MinWidth = 90;
            panel.Children.Add(element);
         }
         return panel;
      }

      /// <summary>
      /// A new WrapPanel that holds the elements side by side.
      /// </summary>
      private static Panel Line(params FrameworkElement[] elements) => Put(new WrapPanel(), elements);

      // Lays the parameter rows out in the panel, a checkbox shared by rows once, and adds them to the
      // table; their parameter numbers follow the order of the rows.
      private void Rows(Panel panel, params (Control Value, Button Set, CheckBox Check)[] rows)
      {
         foreach (var row in rows)
         {
            // A checkbox that already has a parent belongs to an earlier row, so a shared checkbox
            // shows only in the line of its first row.
            Put(panel, row.Check.Parent == null ? Line(row.Check, row.Value, row.Set) : Line(row.Value, row.Set));
            // The number is settings.Count + 1 taken before the add, so rows are numbered 1, 2, 3
            // and on across every Rows call; inserting a row shifts every later number.
            settings.Add((row.Value, row.Set, row.Check, (Param)(settings.Count + 1)));
         }
      }

      // Runs a handler's work; a failure or refusal becomes a message box. Tells whether it worked.
      private bool Try(Action work)
      {
         try
         {
            // Any exception becomes a message box, including parse failures and timeouts from the
            // connection. The result lets ReadAllBtn and WriteAllBtn stop at the first failure.
            work();
            return true;
         }
         catch (Exception ex)
         {
            MessageBox.Show(this, ex.Message, Title);
            return false;
         }
      }

      // Sends through the chosen interface; with answer set, returns the printer's answer.
      private byte[] Send(byte[] data, bool answer = false)
      {
         // The address is taken from the box at every send, so an edit applies to the next
         // command.
         connection.Address = EhternetIPTxt.Text;
         return connection.Send(data, answer);
      }

      private void SendNow(byte[] data) => Try(() => Send(data));

      /// <summary>
      /// Sends the read frame and waits for an answer, then strips the frame; an answer for another
      /// parameter or of the wrong length throws.
      /// </summary>
      private byte[] ReadValue(Param p) => Command.Answer(p, Send(Command.Read(p), true));

      /// <summary>
      /// Writes wait for no answer, so success only means the bytes were sent.
      /// </summary>
      private void WriteValue(Param p, byte[] value) => Send(Command.Write(p, value));

      /// <summary>
      /// Returns false after its message has been shown, so that a chain of rows can stop.
      /// </summary>
      private bool ReadSetting(Control control, Param p) => Try(() => Show(control, p, ReadValue(p)));

      private bool WriteSetting(Control control, Param p) => Try(() => WriteValue(p, ValueOf(control, p)));

      // A setting control's value as the printer takes it; no value chosen is refused.
      private byte[] ValueOf(Control control, Param p)
      {
         // Text boxes go through Command.Value: IP, subnet and gateway become 4 bytes, MAC 6, and
         // any other text its ASCII bytes.
         if (control is TextBox text)
            return Command.Value(p, text.Text);
         // The DIP group gives two bytes: the switches as bits, then the baud index. Example:
         // cutter and beep on with 38400 chosen gives 03 02.
         if (control == DIPGroupBox)
            return Command.Dip(dipSwitches.Select(box => box.IsChecked == true).ToArray(), DIPBaudRateCom.SelectedIndex);
         // Any other control is taken as a ComboBox, and its selected index is the one byte sent;
         // -1, meaning nothing selected, is refused.
         var index = ((ComboBox)control).SelectedIndex;
         return index >= 0 ? new[] { (byte)index } : throw new ArgumentException("No value chosen for " + p);
      }

      // Shows a setting's value in its control; a value the control can't hold is refused.
      private void Show(Control control, Param p, byte[] value)
      {
         // For the DIP group the baud combo takes the value, so a DIP value must be two bytes and
         // a plain combo value one. In both cases the last byte must be a valid index.
         var combo = control as ComboBox ?? DIPBaudRateCom;
         if (control is TextBox text)
            text.Text = Command.Text(p, value);
         else if (value.Length != (combo == control ? 1 : 2) || value.Last() >= combo.Items.Count)
            throw new FormatException("Bad value for " + p);
         else
            combo.SelectedIndex = value.Last();
         // Only for the DIP group, and only after the checks above pass: bit i of the first byte
         // sets switch i. Example: 05 01 checks cutter and density and selects 19200.
         for (int i = 0; i < dipSwitches.Length && control == DIPGroupBox; i++)
            dipSwitches[i].IsChecked = (value[0] >> i & 1) == 1;
      }

      private void SetRow(object button)
      {
         // Finds the row whose Set button raised the click, so every row handler shares this one
         // method.
         var row = settings.First(r => r.Set == button);
         WriteSetting(row.Value, row.Param);
      }

      // The files the user picks to open; none when the dialog is cancelled.
      private static string[] Pick(string filter, bool many = false)
      {
         var dialog = new OpenFileDialog { Filter = filter, Multiselect = many };
         return dialog.ShowDialog() == true ? dialog.FileNames : new string[0];
      }

      // The printer's real-time status in words.
      private string Status() => Command.StatusWords(Send(Command.Status, true));

      // The status, or why there is none.
      private string StatusText()
      {
         // Used where the text itself is shown, so a failure becomes the displayed status rather
         // than a message box.
         try
         {
            return Status();
         }
         catch (Exception ex)
         {
            return ex.Message;
         }
      }

      /// <summary>
      /// In hex mode the box holds hex pairs; otherwise its text is encoded with Encoding.Default.
      /// </summary>
      private void SendCommand() =>
         Send(HexModeCheckbox.IsChecked == true ? Command.FromHex(CmdContentTxt.Text) : Encoding.Default.GetBytes(CmdContentTxt.Text));

      private void ReadSN(TextBox serial, Label model) => Try(() =>
      {
         // Model first, then serial. If the serial query fails, the model already shown stays.
         model.Content = Command.Info(Send(Command.ModelName, true));
         serial.Text = Command.Info(Send(Command.SerialNumber, true));
      });

      /// <summary>
      /// Only exactly 12 digits pass; AddZero pads shorter input when the box loses focus.
      /// </summary>
      private void SetSN(TextBox serial) => Try(() => WriteValue(Param.SerialNumber, Command.Serial(serial.Text)));

      /// <summary>
      /// A count that is not a number, or is negative, throws inside Try; zero sends an empty
      /// write.
      /// </summary>
      private void CutTimes(TextBox times) => Try(() => Send(Command.Cut(int.Parse(times.Text))));

      private void CommandTest(CheckBox qr, CheckBox general, CheckBox page) =>
         Try(() => Send(Command.CommandTest(qr.IsChecked == true, general.IsChecked == true, page.IsChecked == true)));

      /// <summary>
      /// The test passes only when the read value is exactly one zero byte.
      /// </summary>
      private void MemoryTest(Param test) =>
         Try(() => MessageBox.Show(this, test + (ReadValue(test).SequenceEqual(new byte[] { 0 }) ? ": passed" : ": failed"), Title));

      // Connection tab
      private void ConnectType_SelectionChanged(object sender, RoutedEventArgs e) =>
         connection.Kind = sender == USBRadio ? Interface.USB : sender == EhernetRadio ? Interface.Ethernet : Interface.RS232;
      /// <summary>
      /// SelectedItem as string gives null when nothing is chosen.
      /// </summary>
      private void DeviceSelectRS232_SelectionChanged(object sender, SelectionChangedEventArgs e) => connection.PortName = DeviceSelectRS232.SelectedItem as string;
      /// <summary>
      /// A cleared selection falls back to 9600.
      /// </summary>
      private void BaudRateCom_SelectionChanged(object sender, SelectionChangedEventArgs e) => connection.BaudRate = BaudRateCom.SelectedItem as int? ?? 9600;
      private void DeviceSelectUSB_SelectionChanged(object sender, SelectionChangedEventArgs e) => connection.UsbDevice = DeviceSelectUSB.SelectedItem as string;

      /// <summary>
      /// The array follows the Interface order RS232, USB, Ethernet, so the current interface's
      /// checkbox shows whether the status query worked.
      /// </summary>
      private void ConnectTest_Click(object sender, RoutedEventArgs e) => new[] { rs232Checkbox, USBCheckbox, EthernetCheckbox }[(int)connection.Kind]
         .IsChecked = Try(() => MessageBox.Show(this, "Connected: " + Status(), Title));

      private void Language_SelectionChanged(object sender, SelectionChangedEventArgs e) => Try(() =>
      {
         // The word file is Lang/<language>.txt beside the program, one key=value a line, split at
         // the first '='. A line without '=' or a repeated key fails the load, which leaves the
         // old words in place.
         words = File.ReadLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Lang", language.SelectedItem + ".txt"))
            .Select(line => line.Split(new[] { '=' }, 2)).ToDictionary(pair => pair[0], pair => pair[1]);
         // Every Set button takes the Set word; a file without that key fails here, after words
         // has already been replaced.
         foreach (var row in settings)
            row.Set.Content = words["Set"];
         foreach (var word in words)
         {
            // Each key that names a field gives its text to that field's header or content, or to
            // the header of the tab that holds it; keys that match no field are ignored.
            var control = GetType().GetField(word.Key, BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(this);
            if (control is HeaderedContentControl headered)
               headered.Header = word.Value;
            else if (control is ContentControl content)
               content.Content = word.Value;
            else if ((control as FrameworkElement)?.Parent is TabItem tab)
               tab.Header = word.Value;
         }
         // Refreshes the On/Off labels beside the DIP switches in the new language, so the file
         // needs On and Off keys.
         foreach (var box in dipSwitches)
            CheckBoxChanged(box, e);
      });

      private void ReadSNBtn_Click(object sender, RoutedEventArgs e) => ReadSN(PrinterSNTxt, PrinterModule);
      private void SetSNBtn_Click(object sender, RoutedEventArgs e) => SetSN(PrinterSNTxt);
      /// <summary>
      /// Pads with leading zeros to 12 characters, so 123 becomes 000000000123; empty text stays
      /// empty, and longer text is kept as it is.
      /// </summary>
      private void AddZero_LostFocus(object sender, RoutedEventArgs e) => PrinterSNTxt.Text = Command.PadSerial(PrinterSNTxt.Text);
      private void PrintTest_S_Maintanin_Click(object sender, RoutedEventArgs e) => SendNow(Command.ShortSelfTest);
      private void PrintTest_L_Maintanin_Click(object sender, RoutedEventArgs e) => SendNow(Command.LongSelfTest);
      private void Restart_Click(object sender, RoutedEventArgs e) => SendNow(Command.Restart);

      // The settings file: a line a row, the field name of its value control and the value in hex.
      private string FieldName(Control control) =>
         GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).First(field => field.GetValue(this) == control).Name;

      private void WriteParaSettingFIleBtn_Click(object sender, RoutedEventArgs e) => Try(() =>
      {
         var dialog = new SaveFileDialog { Filter = "Settings|*.txt" };
         if (dialog.ShowDialog() == true)
            File.WriteAllLines(dialog.FileName, settings.Select(row => FieldName(row.Value) + "=" + Command.ToHex(ValueOf(row.Value, row.Param))));
      });

      private void LoadParaSettingFIleBtn_Click(object sender, RoutedEventArgs e) => Try(() =>
      {
         // Lines are matched to rows by field name. A line without exactly one '=' or with an
         // unknown name stops the load, and the lines before it stay shown.
         foreach (var pair in Pick("Settings|*.txt").SelectMany(File.ReadLines).Select(line => line.Split('=')))
         {
            var row = settings.FirstOrDefault(r => pair.Length == 2 && FieldName(r.Value) == pair[0]);
            // Only the controls change; nothing reaches the printer until a Set button or Write
            // all.
            Show(row.Value ?? throw new FormatException("Not a settings file"), row.Param, Command.FromHex(pair[1]));
         }
      });

      private void AdminLoginBtn_Click(object sender, RoutedEventArgs e) => Try(() =>
      {
         var password = new PasswordBox { MinWidth = 250 };
         var dialog = new Window { Title = (string)AdminLoginBtn.Content, Owner = this, SizeToContent = SizeToContent.WidthAndHeight, Content = password };
         // Enter accepts the dialog; closing it any other way returns without a message.
         password.KeyDown += (s, a) =>
         {
            if (a.Key == Key.Enter)
               dialog.DialogResult = true;
         };
         // The password is compared with AdminPassword in the application's configuration; a
         // missing or empty setting refuses every entry.
         var wanted = ConfigurationManager.AppSettings["AdminPassword"];
         if (dialog.ShowDialog() != true)
            return;
         if (string.IsNullOrEmpty(wanted) || password.Password != wanted)
            throw new UnauthorizedAccessException("Wrong password, or no admin password is set");
         ((TabItem)FactoryTab.Parent).Visibility = Visibility.Visible;
      });

      // Data sending tab
      private void SendCmdBtn_Click(object sender, RoutedEventArgs e) => Try(SendCommand);
      /// <summary>
      /// Sends CR LF alone.
      /// </summary>
      private void SendEnterBtn_Click(object sender, RoutedEventArgs e) => SendNow(new byte[] { 13, 10 });
      private void ClearCmdBtn_Click(object sender, RoutedEventArgs e) => CmdContentTxt.Clear();
      /// <summary>
      /// Shows the text as hex pairs, so AB becomes 41 42.
      /// </summary>
      private void HexModeCheckbox_Checked(object sender, RoutedEventArgs e) =>
         CmdContentTxt.Text = Command.ToHex(Encoding.Default.GetBytes(CmdContentTxt.Text));
      /// <summary>
      /// Turns the hex back into text; hex that doesn't parse leaves the box as it was.
      /// </summary>
      private void HexModeCheckbox_Unchecked(object sender, RoutedEventArgs e) =>
         Try(() => CmdContentTxt.Text = Encoding.Default.GetString(Command.FromHex(CmdContentTxt.Text)));

      private void OepnFileBtn_Click(object sender, RoutedEventArgs e) => Try(() =>
      {
         // The dialog takes a single file, so the loop runs at most once and replaces the box's
         // text.
         foreach (var path in Pick("Text|*.txt|All|*.*"))
            CmdContentTxt.Text = File.ReadAllText(path, Encoding.Default);
      });

      /// <summary>
      /// A cancelled dialog keeps the old path.
      /// </summary>
      private void OpenBinfileBtn_Click(object sender, RoutedEventArgs e) => BinFilePathTxt.Text = Pick("All|*.*").FirstOrDefault() ?? BinFilePathTxt.Text;
      /// <summary>
      /// The file's bytes go to the printer unchanged, in one write.
      /// </summary>
      private void SendBinFileBtn_Click(object sender, RoutedEventArgs e) => Try(() => Send(File.ReadAllBytes(BinFilePathTxt.Text)));

      // Starts sending the command every interval, or stops it; a failed send stops it too.
      private void SendCmdItervalBtn_Click(object sender, RoutedEventArgs e)
      {
         // A click while the timer runs stops it.
         if (repeat != null)
         {
            repeat.Stop();
            repeat = null;
            return;
         }
         Try(() =>
         {
            var interval = int.Parse(SendCmdItervalTxt.Text);
            // A zero or negative interval throws before the timer is stored, and so does text that
            // doesn't parse, so repeat stays null in both cases.
            var timer = repeat = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(interval > 0 ? interval : throw new ArgumentException("The interval must be over 0 ms")) };
            timer.Tick += (s, a) =>
            {
               // The timer stops for each send so that ticks don't pile up. It restarts only when
               // the send worked and this timer is still the current one; after a stop click,
               // repeat no longer matches and the timer stays stopped.
               timer.Stop();
               if (Try(SendCommand) && repeat == timer)
                  timer.Start();
               else if (repeat == timer)
                  repeat = null;
            };
            timer.Start();
         });
      }

      /// <summary>
      /// Marks the input handled, which drops it, when any typed character is not a digit.
      /// </summary>
      private void NumberValidationTextBox(object sender, TextCompositionEventArgs e) => e.Handled = !e.Text.All(char.IsDigit);

      // Parameter settings tab
      private void SelectBtn_Click(object sender, RoutedEventArgs e) => settings.ForEach(row => row.Check.IsChecked = true);
      private void ClearAllBtn_Click(object sender, RoutedEventArgs e) => settings.ForEach(row => row.Check.IsChecked = false);

      /// <summary>
      /// All stops at the first checked row whose read fails, leaving the later rows as they were;
      /// rows go in parameter order.
      /// </summary>
      private void ReadAllBtn_Click(object sender, RoutedEventArgs e) =>
         settings.Where(r => r.Check.IsChecked == true).All(row => ReadSetting(row.Value, row.Param));

      /// <summary>
      /// Like reading: writes go in parameter order and stop at the first failure.
      /// </summary>
      private void WriteAllBtn_Click(object sender, RoutedEventArgs e) =>
         settings.Where(r => r.Check.IsChecked == true).All(row => WriteSetting(row.Value, row.Param));

      /// <summary>
      /// Each Set button goes through SetRow, which finds its row by the sender.
      /// </summary>
      private void SetIPBtn_Click(object sender, RoutedEventArgs e) => SetRow(sender);
      private void SetSubnetBtn_Click(object sender, RoutedEventArgs e) => SetRow(sender);
      private void SetGatewayBtn_Click(object sender, RoutedEventArgs e) => SetRow(sender);
      private void SetMACBtn_Click(object sender, RoutedEventArgs e) => SetRow(sender);
      private void AutoDisconnectBtn_Click(object sender, RoutedEventArgs e) => SetRow(sender);
      private void ConnectClientBtn_Click(object sender, RoutedEventArgs e) => SetRow(sender);
      private void EthernetSpeedBtn_Click(object sender, RoutedEventArgs e) => SetRow(sender);
      private void DHCPModeBtn_Click(object sender, RoutedEventArgs e) => SetRow(sender);
      private void USBModeBtn_Click(object sender, RoutedEventArgs e) => SetRow(sender);
      private void USBFixedBtn_Click(object sender, RoutedEventArgs e) => SetRow(sender);
      private void EnableCutBeepBtn_Click(object sender, RoutedEventArgs e) => SetRow(sender);
      private void CutBeepDurationgBtn_Click(object sender, RoutedEventArgs e) => SetRow(sender);
      private void CutBeepTimesBtn_Click(object sender, RoutedEventArgs e) => SetRow(sender);
      private void CodePageSetBtn_Click(object sender, RoutedEventArgs e) => SetRow(sender);
      private void LanguageSetBtn_Click(object sender, RoutedEventArgs e) => SetRow(sender);
      private void FontBSettingBtn_Click(object sender, RoutedEventArgs e) => SetRow(sender);
      private void CustomziedFontBtn_Click(object sender, RoutedEventArgs e) => SetRow(sender);
      private void DensityBtn_Click(object sender, RoutedEventArgs e) => SetRow(sender);
      private void PaperOutReprintBtn_Click(object sender, RoutedEventArgs e) => SetRow(sender);
      private void Direction_Click(object sender, RoutedEventArgs e) => SetRow(sender);
      private void HeadCloseCutBtn_Click(object sender, RoutedEventArgs e) => SetRow(sender);
      private void MotorAccControlBtn_Click(object sender, RoutedEventArgs e) => SetRow(sender);
      private void AccMotorBtn_Click(object sender, RoutedEventArgs e) => SetRow(sender);
      private void PrintSpeedBtn_Click(object sender, RoutedEventArgs e) => SetRow(sender);
      private void DIPSwitchBtn_Click(object sender, RoutedEventArgs e) => SetRow(sender);
      private void DIPSettingBtn_Click(object sender, RoutedEventArgs e) => SetRow(sender);
      private void PaperWidthBtn_Click(object sender, RoutedEventArgs e) => SetRow(sender);
      private void YOffsetBtn_Click(object sender, RoutedEventArgs e) => SetRow(sender);
      private void MACShowBtn_Click(object sender, RoutedEventArgs e) => SetRow(sender);
      private void QRCodeBtn_Click(object sender, RoutedEventArgs e) => SetRow(sender);
      private void LogoPrintControlBtn_Click(object sender, RoutedEventArgs e) => SetRow(sender);
      private void SoundBtn_Click(object sender, RoutedEventArgs e) => SetRow(sender);

      /// <summary>
      /// Prints the chosen code page's upper half: ESC t with the selected index, then bytes 80 to
      /// FF, sixteen a line.
      /// </summary>
      private void CodePagePrintBtn_Click(object sender, RoutedEventArgs e) =>
         Try(() => Send(Command.CodePageTable(ValueOf(CodePageCom, Param.CodePage)[0])));

      // The label beside a DIP switch tells its state.
      private void CheckBoxChanged(object sender, RoutedEventArgs e)
      {
         // The sender's parent is its Line panel, whose child 1 is the label that gets the On or
         // Off word.
         var box = (CheckBox)sender;
         ((Label)((Panel)box.Parent).Children[1]).Content = words[box.IsChecked == true ? "On" : "Off"];
      }

      /// <summary>
      /// The port setting is read and written on its own, outside the settings rows.
      /// </summary>
      private void PortLoad_Btn_Click(object sender, RoutedEventArgs e) => ReadSetting(PortCom, Param.Port);
      private void PortWirte_Btn_Click(object sender, RoutedEventArgs e) => WriteSetting(PortCom, Param.Port);
      /// <summary>
      /// BTName has a write handler only.
      /// </summary>
      private void BTName_Btn_Click(object sender, RoutedEventArgs e) => WriteSetting(BTName_Txt, Param.BTName);
      private void WIFINameLoad_Btn_Click(object sender, RoutedEventArgs e) => ReadSetting(WIFIName_Txt, Param.WIFIName);
      private void WIFINameWirte_Btn_Click(object sender, RoutedEventArgs e) => WriteSetting(WIFIName_Txt, Param.WIFIName);
      private void WIFIPwdLoad_Btn_Click(object sender, RoutedEventArgs e) => ReadSetting(WIFIPwd_Txt, Param.WIFIPwd);
      private void WIFIPwdWrite_Btn_Click(object sender, RoutedEventArgs e) => WriteSetting(WIFIPwd_Txt, Param.WIFIPwd);

      // NV logo tab
      private void OpenImgFileBtn_Click(object sender, RoutedEventArgs e) => Try(() =>
      {
         // Images are shown in a row 110 units apart, and the count box shows the gallery's total.
         foreach (var path in Pick("Images|*.bmp;*.png;*.jpg;*.gif", true))
         {
            // Shown at 100 by 100, but storing uses the source's own pixel size.
            var image = new Image { Source = new BitmapImage(new Uri(path)), Width = 100, Height = 100 };
            Canvas.SetLeft(image, NVlogoImg.Children.Count * 110);
            NVlogoImg.Children.Add(image);
         }
         OpenImgNoTxt.Text = NVlogoImg.Children.Count.ToString();
      });

      private void CleanGalleryBtn_Click(object sender, RoutedEventArgs e)
      {
         // Clears only the gallery; logos already stored in the printer stay.
         NVlogoImg.Children.Clear();
         OpenImgNoTxt.Clear();
      }

      // Stores the gallery's images, by their gray pixels, as NV logos.
      private void DonwaldLogoBtn_Click(object sender, RoutedEventArgs e) => Try(() =>
      {
         var logos = NVlogoImg.Children.OfType<Image>().Select(image =>
         {
            // Converted to 8-bit gray, one byte a pixel, so the stride passed to CopyPixels equals
            // the width.
            var gray = new FormatConvertedBitmap((BitmapSource)image.Source, PixelFormats.Gray8, null, 0);
            var pixels = new byte[gray.PixelWidth * gray.PixelHeight];
            gray.CopyPixels(pixels, gray.PixelWidth, 0);
            return Command.LogoBits(pixels, gray.PixelWidth, gray.PixelHeight);
         }).ToList();
         // All images go in one FS q command as logos 1 to n in gallery order; an empty gallery is
         // refused.
         Send(Command.StoreLogos(logos));
         // Counted only after the send succeeded.
         storedLogos = logos.Count;
      });

      private void ClearLogoBtn_Click(object sender, RoutedEventArgs e) => Try(() =>
      {
         Send(Command.ClearLogos);
         storedLogos = 0;
      });

      /// <summary>
      /// The logo number must be from 1 to storedLogos. Scale is the index of the checked radio: 0
      /// single, 1 double width, 2 double height, 3 both, and -1 when none is checked.
      /// </summary>
      private void PrintLogoBtn_Click(object sender, RoutedEventArgs e) => Try(() => Send(Command.PrintLogo(int.Parse(NVLogoPieceTXT.Text), storedLogos,
         Array.FindIndex(new[] { SingleWidthandHeightRadio, DoubleWidthRadio, DoubleHeightRadio, DoubleWidthandHeightRadio }, r => r.IsChecked == true))));

      // Maintenance tab and Factory tab
      private void PrinterInfoReadBtn_Click(object sender, RoutedEventArgs e) => Try(() =>
      {
         // Each checked counter is read as four bytes, high first, so 00 00 01 2C shows 300.
         foreach (var counter in counters.Where(c => c.Check.IsChecked == true))
            counter.Box.Text = Command.Counter(ReadValue(counter.Param)).ToString();
      });

      private void SelectAllBtn_Click(object sender, RoutedEventArgs e)
      {
         foreach (var counter in counters)
            counter.Check.IsChecked = true;
      }

      private void CLeanPrinterInfoBtn_Click(object sender, RoutedEventArgs e) => Try(() =>
      {
         foreach (var counter in counters.Where(c => c.Check.IsChecked == true))
         {
            // Clearing writes four zero bytes to each checked counter.
            WriteValue(counter.Param, new byte[4]);
            counter.Box.Text = "0";
         }
      });

      private void PrinterStatusQueryBtn_Click(object sender, RoutedEventArgs e) => Try(() =>
      {
         PrinterStatusText.Text = Status();
         // Only the first byte of each value is used. Voltage comes in tenths, so 242 shows 24.2
         // V; temperature is in whole degrees.
         voltageTxt.Text = ReadValue(Param.Voltage)[0] / 10.0 + " V";
         temperatureTxt.Text = ReadValue(Param.Temperature)[0] + " °C";
      });

      private void PrintTest_EVEN_Maintanin_Click(object sender, RoutedEventArgs e) => SendNow(Command.Evenness);
      private void CutTimes_Maintanin_Btn_Click(object sender, RoutedEventArgs e) => CutTimes(CutTimes_Maintanin_Txt);
      private void BeepTest_Maintanin_Btn_Click(object sender, RoutedEventArgs e) => SendNow(Command.Beep);
      private void OpenCashBox_Maintanin_Btn_Click(object sender, RoutedEventArgs e) => SendNow(Command.CashDrawer);
      private void CMDTest_Maintanin_Btn_Click(object sender, RoutedEventArgs e) =>
         CommandTest(CMDQRCode_Maintanin_Checkbox, CMDGeneral_Maintanin_Checkbox, CMDPage_Maintanin_Checkbox);
      private void SDRAMTestBtn_Click(object sender, RoutedEventArgs e) => MemoryTest(Param.SdramTest);
      private void FlashTestBtn_Click(object sender, RoutedEventArgs e) => MemoryTest(Param.FlashTest);
      private void PrintTest_S_Click(object sender, RoutedEventArgs e) => SendNow(Command.ShortSelfTest);
      private void PrintTest_L_Click(object sender, RoutedEventArgs e) => SendNow(Command.LongSelfTest);
      private void PrintTest_EVEN_Click(object sender, RoutedEventArgs e) => SendNow(Command.Evenness);
      private void CutTimesBtn_Click(object sender, RoutedEventArgs e) => CutTimes(CutTimesTxt);
      private void BeepTestBtn_Click(object sender, RoutedEventArgs e) => SendNow(Command.Beep);
      private void OpenCashBoxBtn_Click(object sender, RoutedEventArgs e) => SendNow(Command.CashDrawer);
      private void CMDTestBtn_Click(object sender, RoutedEventArgs e) => CommandTest(CMDQRCodeCheckbox, CMDGeneralCheckbox, CMDPageCheckbox);
      private void RoadPrinterSNFacBtn_Click(object sender, RoutedEventArgs e) => ReadSN(PrinterSNFacTxt, PrinterModuleFac);
      private void SetPrinterSNFacBtn_Click(object sender, RoutedEventArgs e) => SetSN(PrinterSNFacTxt);

      private void FactoryDefaultBtn_Click(object sender, RoutedEventArgs e)
      {
         // Asks for confirmation first; the write carries an empty value.
         if (MessageBox.Show(this, "Restore the printer's factory settings?", Title, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            Try(() => WriteValue(Param.FactoryDefault, new byte[0]));
      }

      // Firmware upgrade tab and status monitor
      private void FWUpdateTab_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => DeviceStatusTxt.Text = StatusText();
      /// <summary>
      /// Both refresh the device status text, where a failure shows its message rather than a box.
      /// </summary>
      private void ReconnectBtn_Click(object sender, RoutedEventArgs e) => DeviceStatusTxt.Text = StatusText();

      private void OpenFWfileBtn_Click(object sender, RoutedEventArgs e) => Try(() =>
      {
         foreach (var path in Pick("Firmware|*.hex;*.bin"))
         {
            var watch = Stopwatch.StartNew();
            int start = 0;
            // A .hex file is parsed as Intel HEX into one image starting at its lowest address;
            // any other file is taken as raw bytes with start 0.
            firmware = path.EndsWith(".hex", StringComparison.OrdinalIgnoreCase) ? Command.HexImage(File.ReadLines(path), out start) : File.ReadAllBytes(path);
            FilePathTxt.Text = path;
            ReadFileProgress.Value = 100;
            StatusLabel.Content = "Ready";
            // Shown as eight hex digits, so a start of 0x8004000 reads 0x08004000.
            AddrLabel.Content = "0x" + start.ToString("X8");
            CodeSizeLabel.Content = firmware.Length + " bytes";
            // Time taken to read and convert the file.
            ConverTimeTxt.Text = watch.ElapsedMilliseconds + " ms";
         }
      });

      // Sends the image off the UI thread; progress and the end come back through the Dispatcher.
      private void DownloadFWBtn_Click(object sender, RoutedEventArgs e) => Try(() =>
      {
         // The image is captured, so loading another file during the download doesn't change what
         // is sent.
         var image = firmware ?? throw new InvalidOperationException("No firmware file loaded");
         var watch = Stopwatch.StartNew();
         // Send isn't used here, so the address is copied into the connection before the worker
         // starts.
         connection.Address = EhternetIPTxt.Text;
         // The button stays disabled until the continuation, which runs on the UI thread, enables
         // it again.
         DownloadFWBtn.IsEnabled = false;
         WriteStatusLabel.Content = "Writing";
         // Dispatcher.Invoke updates the progress bar on the UI thread and waits for the update to
         // finish before the next block.
         Task.Run(() => connection.Download(image, percent => Dispatcher.Invoke(() => DownloadProgress.Value = percent))).ContinueWith(done =>
         {
            DownloadFWBtn.IsEnabled = true;
            // A faulted task shows its first inner exception's message; otherwise Done.
            WriteStatusLabel.Content = done.Exception?.InnerException.Message ?? "Done";
            DownloadTimeTxt.Text = watch.Elapsed.TotalSeconds.ToString("F1") + " s";
         }, TaskScheduler.FromCurrentSynchronizationContext());
      });

      // Asks the status every second, or stops asking.
      private void StatusMonitorBtn_Click(object sender, RoutedEventArgs e)
      {
         if (monitor == null)
         {
            monitor = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            // Each tick queries the printer on the UI thread, which blocks the window for up to
            // the connection timeout when the printer is silent.
            monitor.Tick += (s, a) => SysStatusText.Text = StatusText();
            monitor.Start();
         }
         else
         {
            monitor.Stop();
            monitor = null;
         }
         // While running, the label shows the Running word; after a stop, the StatusMonitorLabel
         // word. The word file needs both keys.
         StatusMonitorLabel.Content = words[monitor == null ? "StatusMonitorLabel" : "Running"];
      }
   }
}
