/*
 * Declares the window's named controls as internal fields, grouped by area: connection, data
 * sending, parameter settings, NV logo, black line, maintenance, factory, firmware upgrade and
 * status monitor. InitializeNamedElements builds these controls in code with their default
 * property values, and subscribes each event handler right after the control it belongs to is
 * made. Some handlers are shared: three radio buttons feed one connection handler, six DIP
 * checkboxes feed one change handler, and two print test handlers each serve two buttons. The
 * fields stay null until InitializeNamedElements runs, so it must come before any handler or other
 * code reads them. Nothing here places the controls in a panel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.IO.Ports;

using spt = SPRTLib;
using Microsoft.Win32;


namespace G80Utility
{
   public partial class G80MainWindow : Window
   {
      // Connection
      internal RadioButton RS232Radio;
      /// <summary>
      /// The image fields beside each connection radio button have no events attached. Only code
      /// that sets their Source changes what they show.
      /// </summary>
      internal Image RS232ConnectImage;
      internal ComboBox DeviceSelectRS232;
      internal ComboBox BaudRateCom;
      /// <summary>
      /// RS232Radio, USBRadio and EhernetRadio all report to ConnectType_SelectionChanged, and only
      /// through Checked. The handler therefore gets no call when a button is unchecked, and it
      /// must use the sender or the IsChecked values to tell which connection type was picked.
      /// </summary>
      internal RadioButton USBRadio;
      internal Image USBConnectImage;
      internal ComboBox DeviceSelectUSB;
      internal RadioButton EhernetRadio;
      internal Image EthernetConnectImage;
      internal TextBox EhternetIPTxt;
      /// <summary>
      /// rs232Checkbox, USBCheckbox and EthernetCheckbox get no handlers in
      /// InitializeNamedElements. Their state matters only to code that reads IsChecked directly.
      /// </summary>
      internal CheckBox rs232Checkbox;
      internal CheckBox USBCheckbox;
      internal CheckBox EthernetCheckbox;
      internal Button ConnectTest;
      /// <summary>
      /// PrinterSNTxt is the only serial number box that gets a LostFocus handler
      /// (AddZero_LostFocus). That handler runs each time focus leaves the box, not on each
      /// keystroke. The factory box PrinterSNFacTxt gets no such handler.
      /// </summary>
      internal TextBox PrinterSNTxt;
      internal Label PrinterModule;
      internal Button ReadSNBtn;
      internal Button SetSNBtn;
      /// <summary>
      /// PrintTest_S_Maintanin1 and PrintTest_L_Maintanin1 share their Click handlers with
      /// PrintTest_S_Maintanin and PrintTest_L_Maintanin in the maintenance group. A change to
      /// either handler therefore affects the connection area and the maintenance area alike.
      /// </summary>
      internal Button PrintTest_S_Maintanin1;
      internal Button PrintTest_L_Maintanin1;
      /// <summary>
      /// language is a ComboBox whose SelectionChanged goes to Language_SelectionChanged. Like
      /// every combo box built here, it starts with no items and SelectedIndex -1, so the handler
      /// can see -1 or a null SelectedItem.
      /// </summary>
      internal ComboBox language;
      internal Button LoadParaSettingFIleBtn;
      internal Button Restart;
      internal Button WriteParaSettingFIleBtn;
      internal Button AdminLoginBtn;

      // Data sending
      internal Border DataSendTab;
      internal TextBox CmdContentTxt;
      internal Button SendCmdBtn;
      internal Button SendEnterBtn;
      internal Button ClearCmdBtn;
      /// <summary>
      /// Three separate file buttons sit in this group. OepnFileBtn and OpenBinfileBtn each have
      /// their own handler, while FileToPrintBtn is wired to SendBinFileBtn_Click.
      /// </summary>
      internal Button OepnFileBtn;
      internal TextBox BinFilePathTxt;
      internal Button OpenBinfileBtn;
      internal Button FileToPrintBtn;
      /// <summary>
      /// HexModeCheckbox has one handler for Checked and a different one for Unchecked. Any state
      /// that depends on hex mode has to be kept consistent by both of them.
      /// </summary>
      internal CheckBox HexModeCheckbox;
      /// <summary>
      /// SendCmdItervalTxt filters typed input through NumberValidationTextBox on PreviewTextInput.
      /// That event fires before the text is inserted, so the handler can reject a character by
      /// marking the event handled.
      /// </summary>
      internal TextBox SendCmdItervalTxt;
      internal Button SendCmdItervalBtn;

      // Parameter settings
      internal Label ParaSettingTab;
      /// <summary>
      /// ParaSettingTab is a Label and ParaSetTab is a Border; they are two separate fields with
      /// names one letter apart. Neither gets an event handler here.
      /// </summary>
      internal Border ParaSetTab;
      internal StackPanel AllSetAndRead;
      /// <summary>
      /// SelectBtn, ClearAllBtn, ReadAllBtn and WriteAllBtn act on the whole parameter panel. Each
      /// setting row below pairs a value control with a button that has its own Click handler, and
      /// most rows also have a CheckBox that gets no handler here.
      /// </summary>
      internal Button SelectBtn;
      internal Button ClearAllBtn;
      internal Button ReadAllBtn;
      internal Button WriteAllBtn;
      internal StackPanel CommunicatePanel;
      internal TextBox SetIPText;
      internal Button SetIPBtn;
      internal CheckBox SetIPCheckbox;
      internal TextBox SetSubnetText;
      internal Button SetSubnetBtn;
      internal CheckBox SetSubnetCheckbox;
      internal TextBox SetGatewayText;
      internal Button SetGatewayBtn;
      internal CheckBox SetGatewayCheckbox;
      internal TextBox SetMACText;
      internal Button SetMACBtn;
      internal CheckBox SetMACCheckbox;
      internal ComboBox AutoDisconnectCom;
      internal Button AutoDisconnectBtn;
      /// <summary>
      /// AutoDisconnectheckbox and ConnectClientbox break the "...Checkbox" naming pattern of the
      /// other rows. Code that finds the row checkboxes by name has to use these exact spellings.
      /// </summary>
      internal CheckBox AutoDisconnectheckbox;
      internal ComboBox ConnectClientCom;
      internal Button ConnectClientBtn;
      internal CheckBox ConnectClientbox;
      internal ComboBox EthernetSpeedCom;
      internal Button EthernetSpeedBtn;
      internal CheckBox EthernetSpeedCheckbox;
      internal ComboBox DHCPModeCom;
      internal Button DHCPModeBtn;
      internal CheckBox DHCPModeCheckbox;
      internal ComboBox USBModeCom;
      internal Button USBModeBtn;
      internal CheckBox USBModeCheckbox;
      internal ComboBox USBFixedCom;
      internal Button USBFixedBtn;
      internal CheckBox USBFixedCheckbox;
      internal ComboBox EnableCutBeepCom;
      internal Button EnableCutBeepBtn;
      /// <summary>
      /// The cut beep row has three combo boxes (EnableCutBeepCom, CutBeepDurationgCom,
      /// CutBeepTimesCom), each with its own set button. All three share the single row checkbox
      /// CutBeepSettingCheck.
      /// </summary>
      internal ComboBox CutBeepDurationgCom;
      internal Button CutBeepDurationgBtn;
      internal ComboBox CutBeepTimesCom;
      internal Button CutBeepTimesBtn;
      internal CheckBox CutBeepSettingCheck;
      internal ComboBox CodePageCom;
      internal Button CodePageSetBtn;
      /// <summary>
      /// The code page row has two buttons: CodePageSetBtn writes the selection and
      /// CodePagePrintBtn has a separate handler. There is still only one row checkbox,
      /// CodePageSetCheckbox.
      /// </summary>
      internal Button CodePagePrintBtn;
      internal CheckBox CodePageSetCheckbox;
      internal StackPanel PropertyColumn1;
      internal ComboBox LanguageSetCom;
      internal Button LanguageSetBtn;
      internal CheckBox LanguageSetCheckbox;
      internal ComboBox FontBSettingCom;
      internal Button FontBSettingBtn;
      internal CheckBox FontBSettingCheckbox;
      internal ComboBox CustomziedFontCom;
      internal Button CustomziedFontBtn;
      internal CheckBox CustomziedFontCheckbox;
      internal ComboBox DensityCom;
      internal Button DensityBtn;
      internal CheckBox DensityCheckbox;
      internal ComboBox PaperOutReprintCom;
      internal Button PaperOutReprintBtn;
      internal CheckBox PaperOutReprintCheckbox;
      internal ComboBox DirectionCombox;
      /// <summary>
      /// In this row the button field is named Direction, not DirectionBtn, and its combo box is
      /// DirectionCombox.
      /// </summary>
      internal Button Direction;
      internal CheckBox DirectionCheckbox;
      internal ComboBox HeadCloseCutCom;
      internal Button HeadCloseCutBtn;
      internal CheckBox HeadCloseCutCheckbox;
      internal ComboBox MotorAccControlCom;
      internal Button MotorAccControlBtn;
      internal CheckBox MotorAccControlCheckbox;
      internal ComboBox AccMotorCom;
      internal Button AccMotorBtn;
      internal CheckBox AccMotorCheckbox;
      internal ComboBox PrintSpeedCom;
      internal Button PrintSpeedBtn;
      internal CheckBox PrintSpeedCheckbox;
      internal StackPanel PropertyColumn2;
      internal ComboBox DIPSwitchCom;
      internal Button DIPSwitchBtn;
      internal CheckBox DIPSwitchCheckbox;
      /// <summary>
      /// DIPGroupBox and DipSettingStackPanel hold the DIP switch detail controls: six checkbox and
      /// label pairs, the DIPBaudRateCom baud rate combo box and DIPSettingBtn. This group has no
      /// row checkbox of its own.
      /// </summary>
      internal GroupBox DIPGroupBox;
      internal StackPanel DipSettingStackPanel;
      internal CheckBox CutterCheckBox;
      internal Label CutterLabel;
      internal CheckBox BeepCheckBox;
      internal Label BeepLabel;
      /// <summary>
      /// DensityCheckBox (a DIP switch) and DensityCheckbox (the density row selector declared
      /// earlier) differ only in the case of one letter. Because C# is case sensitive, they are two
      /// different fields holding two different controls.
      /// </summary>
      internal CheckBox DensityCheckBox;
      internal Label DensityLabel;
      internal CheckBox ChineseForbiddenCheckBox;
      internal Label ChineseForbiddenLabel;
      internal CheckBox CharNumberCheckBox;
      internal Label CharNumberLabel;
      internal CheckBox CashboxCheckBox;
      internal Label CashboxLabel;
      /// <summary>
      /// DIPBaudRateCom gets no SelectionChanged handler, unlike the connection BaudRateCom. Its
      /// value only matters when some other code reads it.
      /// </summary>
      internal ComboBox DIPBaudRateCom;
      internal Button DIPSettingBtn;
      internal ComboBox PaperWidthCom;
      internal Button PaperWidthBtn;
      internal CheckBox PaperWidthCheckbox;
      internal ComboBox YOffsetCom;
      internal Button YOffsetBtn;
      internal CheckBox YOffsetCheckbox;
      internal ComboBox MACShowCom;
      internal Button MACShowBtn;
      internal CheckBox MACShowCheckbox;
      internal ComboBox QRCodeCom;
      internal Button QRCodeBtn;
      internal CheckBox QRCodeCheckbox;
      internal ComboBox LogoPrintControlCom;
      internal Button LogoPrintControlBtn;
      internal CheckBox LogoPrintControlCheckbox;
      internal ComboBox SoundCom;
      internal Button SoundBtn;
      internal CheckBox SoundCheckbox;
      internal ComboBox PortCom;
      internal Button PortLoad_Btn;
      /// <summary>
      /// PortCom has two buttons, PortLoad_Btn and PortWirte_Btn, each with its own handler.
      /// BTName_Txt has only one button, BTName_Btn.
      /// </summary>
      internal Button PortWirte_Btn;
      internal TextBox BTName_Txt;
      internal Button BTName_Btn;
      internal TextBox WIFIName_Txt;
      internal Button WIFINameLoad_Btn;
      /// <summary>
      /// The WIFI name and WIFI password boxes each come with a load button and a write button, and
      /// all four buttons have separate handlers.
      /// </summary>
      internal Button WIFINameWirte_Btn;
      internal TextBox WIFIPwd_Txt;
      internal Button WIFIPwdLoad_Btn;
      internal Button WIFIPwdWrite_Btn;

      // NV logo
      internal StackPanel NVlLogoTab;
      internal Button OpenImgFileBtn;
      internal TextBox OpenImgNoTxt;
      internal Button CleanGalleryBtn;
      /// <summary>
      /// NVlogoImg is a Canvas, not an Image. Anything it shows has to be added as child elements.
      /// </summary>
      internal Canvas NVlogoImg;
      internal Button DonwaldLogoBtn;
      internal Button ClearLogoBtn;
      /// <summary>
      /// The four size radio buttons get no handlers and no GroupName here. Only code that reads
      /// IsChecked sees which one is selected.
      /// </summary>
      internal RadioButton SingleWidthandHeightRadio;
      internal RadioButton DoubleWidthRadio;
      internal RadioButton DoubleHeightRadio;
      internal RadioButton DoubleWidthandHeightRadio;
      /// <summary>
      /// NVLogoPieceTXT is a plain TextBox with no input filter attached, unlike SendCmdItervalTxt.
      /// </summary>
      internal TextBox NVLogoPieceTXT;
      internal Button PrintLogoBtn;

      // Black line
      internal StackPanel BlineTab;
      /// <summary>
      /// The black line group creates these text boxes and its two test buttons, but
      /// InitializeNamedElements subscribes no events for any of them.
      /// </summary>
      internal TextBox SetBLineBillMaxLenTxt;
      internal Button DetectBlineFeedPrintTestBtn;
      internal TextBox SetBlineMaxWidthTxt;
      internal Button DetectBlineCutPrintTestBtn;
      internal TextBox DetectBlineFeedTxt;
      internal TextBox DetectBlineFeedAndCutTxt;

      // Maintenance
      internal Label MaintainTab;
      internal Border MaintaiTab;
      /// <summary>
      /// Each maintenance counter is a TextBox paired with a CheckBox, and none of them has a
      /// handler. SelectAllBtn, CLeanPrinterInfoBtn and PrinterInfoReadBtn each have their own
      /// Click handler.
      /// </summary>
      internal TextBox FeedLinesTxt;
      internal CheckBox FeedLinesCheckbox;
      internal TextBox PrintedLinesTxt;
      internal CheckBox PrintedLinesCheckbox;
      internal TextBox CutPaperTimesTxt;
      internal CheckBox CutPaperTimesCheckbox;
      internal TextBox HeadOpenTimesTxt;
      internal CheckBox HeadOpenTimesCheckbox;
      internal TextBox PaperOutTimesTxt;
      internal CheckBox PaperOutTimesCheckbox;
      internal Button PrinterInfoReadBtn;
      internal Button SelectAllBtn;
      internal Button CLeanPrinterInfoBtn;
      internal TextBox PrinterStatusText;
      /// <summary>
      /// voltageTxt and temperatureTxt sit beside PrinterStatusText, and PrinterStatusQueryBtn is
      /// the only control in this set with a handler.
      /// </summary>
      internal TextBox voltageTxt;
      internal TextBox temperatureTxt;
      internal Button PrinterStatusQueryBtn;
      internal Button PrintTest_S_Maintanin;
      internal Button PrintTest_L_Maintanin;
      internal Button PrintTest_EVEN_Maintanin;
      internal TextBox CutTimes_Maintanin_Txt;
      internal Button CutTimes_Maintanin_Btn;
      internal Button BeepTest_Maintanin_Btn;
      internal Button OpenCashBox_Maintanin_Btn;
      /// <summary>
      /// The three CMD test checkboxes have no handlers. Only CMDTest_Maintanin_Btn responds to the
      /// user.
      /// </summary>
      internal CheckBox CMDQRCode_Maintanin_Checkbox;
      internal CheckBox CMDGeneral_Maintanin_Checkbox;
      internal CheckBox CMDPage_Maintanin_Checkbox;
      internal Button CMDTest_Maintanin_Btn;
      internal Button SDRAMTestBtn;
      internal Button FlashTestBtn;

      // Factory
      internal Border FactoryTab;
      /// <summary>
      /// The factory test buttons mirror the maintenance ones but are wired to separate handlers
      /// (PrintTest_S_Click and so on). Changing a maintenance handler therefore leaves the factory
      /// buttons unaffected.
      /// </summary>
      internal Button PrintTest_S;
      internal Button PrintTest_L;
      internal Button PrintTest_EVEN;
      internal TextBox CutTimesTxt;
      internal Button CutTimesBtn;
      internal Button BeepTestBtn;
      internal Button OpenCashBoxBtn;
      internal CheckBox CMDQRCodeCheckbox;
      internal CheckBox CMDGeneralCheckbox;
      internal CheckBox CMDPageCheckbox;
      internal Button CMDTestBtn;
      internal TextBox PrinterSNFacTxt;
      internal Label PrinterModuleFac;
      internal Button RoadPrinterSNFacBtn;
      internal Button SetPrinterSNFacBtn;
      internal Button FactoryDefaultBtn;

      // Firmware upgrade
      internal Label FWUpdateTab;
      internal Border FWUpgradeTab;
      internal TextBox DeviceStatusTxt;
      internal Button ReconnectBtn;
      internal TextBox FilePathTxt;
      internal Button OpenFWfileBtn;
      /// <summary>
      /// ReadFileProgress and DownloadProgress start at WPF's ProgressBar defaults: Minimum 0,
      /// Maximum 100, Value 0. Code that reports progress in other units has to set the range or
      /// scale its values.
      /// </summary>
      internal ProgressBar ReadFileProgress;
      internal Label StatusLabel;
      internal Label AddrLabel;
      internal Label CodeSizeLabel;
      internal TextBox ConverTimeTxt;
      internal ProgressBar DownloadProgress;
      internal Button DownloadFWBtn;
      internal Label WriteStatusLabel;
      internal TextBox DownloadTimeTxt;

      // Status monitor
      internal TextBox SysStatusText;
      /// <summary>
      /// StatusMonitorBtn is the only control in the status monitor group with a handler.
      /// SysStatusText and StatusMonitorLabel are plain display fields.
      /// </summary>
      internal Button StatusMonitorBtn;
      internal Label StatusMonitorLabel;

      // Creates the named elements of the window and attaches their event handlers.
      private void InitializeNamedElements()
      {
         // Each control is built with new, so every property starts at its WPF default. Because
         // handlers are attached as soon as each control exists, setting a control's state from
         // code inside this method would fire its handler while the fields created further down
         // are still null.
         RS232Radio = new RadioButton();
         // Only Checked is subscribed, so setting IsChecked to true from code later also calls
         // ConnectType_SelectionChanged.
         RS232Radio.Checked += ConnectType_SelectionChanged;
         RS232ConnectImage = new Image();
         DeviceSelectRS232 = new ComboBox();
         // SelectionChanged is raised for changes made from code as well as by the user. Filling
         // this list or setting its selection from code therefore runs DeviceSelectRS232_SelectionChanged.
         DeviceSelectRS232.SelectionChanged += DeviceSelectRS232_SelectionChanged;
         BaudRateCom = new ComboBox();
         // A new ComboBox has no items and SelectedIndex -1. Adding items alone does not raise
         // SelectionChanged, but setting SelectedIndex or SelectedItem from code does.
         BaudRateCom.SelectionChanged += BaudRateCom_SelectionChanged;
         USBRadio = new RadioButton();
         USBRadio.Checked += ConnectType_SelectionChanged;
         USBConnectImage = new Image();
         DeviceSelectUSB = new ComboBox();
         DeviceSelectUSB.SelectionChanged += DeviceSelectUSB_SelectionChanged;
         EhernetRadio = new RadioButton();
         EhernetRadio.Checked += ConnectType_SelectionChanged;
         EthernetConnectImage = new Image();
         EhternetIPTxt = new TextBox();
         rs232Checkbox = new CheckBox();
         USBCheckbox = new CheckBox();
         EthernetCheckbox = new CheckBox();
         ConnectTest = new Button();
         ConnectTest.Click += ConnectTest_Click;
         PrinterSNTxt = new TextBox();
         // LostFocus fires each time keyboard or logical focus leaves PrinterSNTxt, including when
         // the window itself loses focus.
         PrinterSNTxt.LostFocus += AddZero_LostFocus;
         PrinterModule = new Label();
         ReadSNBtn = new Button();
         ReadSNBtn.Click += ReadSNBtn_Click;
         SetSNBtn = new Button();
         SetSNBtn.Click += SetSNBtn_Click;
         PrintTest_S_Maintanin1 = new Button();
         // This is the same handler given to PrintTest_S_Maintanin further down; the same pairing
         // exists for the L buttons.
         PrintTest_S_Maintanin1.Click += PrintTest_S_Maintanin_Click;
         PrintTest_L_Maintanin1 = new Button();
         PrintTest_L_Maintanin1.Click += PrintTest_L_Maintanin_Click;
         language = new ComboBox();
         language.SelectionChanged += Language_SelectionChanged;
         LoadParaSettingFIleBtn = new Button();
         LoadParaSettingFIleBtn.Click += LoadParaSettingFIleBtn_Click;
         Restart = new Button();
         Restart.Click += Restart_Click;
         WriteParaSettingFIleBtn = new Button();
         WriteParaSettingFIleBtn.Click += WriteParaSettingFIleBtn_Click;
         AdminLoginBtn = new Button();
         AdminLoginBtn.Click += AdminLoginBtn_Click;

         // DataSendTab is made as a bare Border. Anything it contains has to be set as its Child
         // elsewhere.
         DataSendTab = new Border();
         CmdContentTxt = new TextBox();
         SendCmdBtn = new Button();
         SendCmdBtn.Click += SendCmdBtn_Click;
         SendEnterBtn = new Button();
         SendEnterBtn.Click += SendEnterBtn_Click;
         ClearCmdBtn = new Button();
         ClearCmdBtn.Click += ClearCmdBtn_Click;
         OepnFileBtn = new Button();
         OepnFileBtn.Click += OepnFileBtn_Click;
         BinFilePathTxt = new TextBox();
         OpenBinfileBtn = new Button();
         OpenBinfileBtn.Click += OpenBinfileBtn_Click;
         FileToPrintBtn = new Button();
         // The handler name does not follow the button's name. A search for FileToPrintBtn_Click
         // will find nothing, so look for SendBinFileBtn_Click instead.
         FileToPrintBtn.Click += SendBinFileBtn_Click;
         HexModeCheckbox = new CheckBox();
         // Checked and Unchecked each fire once per state change. Setting IsChecked from code to
         // the value it already has raises neither event.
         HexModeCheckbox.Checked += HexModeCheckbox_Checked;
         HexModeCheckbox.Unchecked += HexModeCheckbox_Unchecked;
         SendCmdItervalTxt = new TextBox();
         // PreviewTextInput is a tunneling event, so NumberValidationTextBox sees each text input
         // before the TextBox does and can block it by setting Handled.
         SendCmdItervalTxt.PreviewTextInput += NumberValidationTextBox;
         SendCmdItervalBtn = new Button();
         SendCmdItervalBtn.Click += SendCmdItervalBtn_Click;

         ParaSettingTab = new Label();
         ParaSetTab = new Border();
         AllSetAndRead = new StackPanel();
         SelectBtn = new Button();
         SelectBtn.Click += SelectBtn_Click;
         ClearAllBtn = new Button();
         ClearAllBtn.Click += ClearAllBtn_Click;
         ReadAllBtn = new Button();
         ReadAllBtn.Click += ReadAllBtn_Click;
         WriteAllBtn = new Button();
         WriteAllBtn.Click += WriteAllBtn_Click;
         CommunicatePanel = new StackPanel();
         SetIPText = new TextBox();
         SetIPBtn = new Button();
         SetIPBtn.Click += SetIPBtn_Click;
         SetIPCheckbox = new CheckBox();
         SetSubnetText = new TextBox();
         SetSubnetBtn = new Button();
         SetSubnetBtn.Click += SetSubnetBtn_Click;
         SetSubnetCheckbox = new CheckBox();
         SetGatewayText = new TextBox();
         SetGatewayBtn = new Button();
         SetGatewayBtn.Click += SetGatewayBtn_Click;
         SetGatewayCheckbox = new CheckBox();
         SetMACText = new TextBox();
         SetMACBtn = new Button();
         SetMACBtn.Click += SetMACBtn_Click;
         SetMACCheckbox = new CheckBox();
         AutoDisconnectCom = new ComboBox();
         AutoDisconnectBtn = new Button();
         AutoDisconnectBtn.Click += AutoDisconnectBtn_Click;
         AutoDisconnectheckbox = new CheckBox();
         ConnectClientCom = new ComboBox();
         ConnectClientBtn = new Button();
         ConnectClientBtn.Click += ConnectClientBtn_Click;
         ConnectClientbox = new CheckBox();
         EthernetSpeedCom = new ComboBox();
         EthernetSpeedBtn = new Button();
         EthernetSpeedBtn.Click += EthernetSpeedBtn_Click;
         EthernetSpeedCheckbox = new CheckBox();
         DHCPModeCom = new ComboBox();
         DHCPModeBtn = new Button();
         DHCPModeBtn.Click += DHCPModeBtn_Click;
         DHCPModeCheckbox = new CheckBox();
         USBModeCom = new ComboBox();
         USBModeBtn = new Button();
         USBModeBtn.Click += USBModeBtn_Click;
         USBModeCheckbox = new CheckBox();
         USBFixedCom = new ComboBox();
         USBFixedBtn = new Button();
         USBFixedBtn.Click += USBFixedBtn_Click;
         USBFixedCheckbox = new CheckBox();
         EnableCutBeepCom = new ComboBox();
         EnableCutBeepBtn = new Button();
         EnableCutBeepBtn.Click += EnableCutBeepBtn_Click;
         CutBeepDurationgCom = new ComboBox();
         CutBeepDurationgBtn = new Button();
         CutBeepDurationgBtn.Click += CutBeepDurationgBtn_Click;
         CutBeepTimesCom = new ComboBox();
         CutBeepTimesBtn = new Button();
         CutBeepTimesBtn.Click += CutBeepTimesBtn_Click;
         CutBeepSettingCheck = new CheckBox();
         CodePageCom = new ComboBox();
         CodePageSetBtn = new Button();
         CodePageSetBtn.Click += CodePageSetBtn_Click;
         CodePagePrintBtn = new Button();
         CodePagePrintBtn.Click += CodePagePrintBtn_Click;
         CodePageSetCheckbox = new CheckBox();
         PropertyColumn1 = new StackPanel();
         LanguageSetCom = new ComboBox();
         LanguageSetBtn = new Button();
         LanguageSetBtn.Click += LanguageSetBtn_Click;
         LanguageSetCheckbox = new CheckBox();
         FontBSettingCom = new ComboBox();
         FontBSettingBtn = new Button();
         FontBSettingBtn.Click += FontBSettingBtn_Click;
         FontBSettingCheckbox = new CheckBox();
         CustomziedFontCom = new ComboBox();
         CustomziedFontBtn = new Button();
         CustomziedFontBtn.Click += CustomziedFontBtn_Click;
         CustomziedFontCheckbox = new CheckBox();
         DensityCom = new ComboBox();
         DensityBtn = new Button();
         DensityBtn.Click += DensityBtn_Click;
         DensityCheckbox = new CheckBox();
         PaperOutReprintCom = new ComboBox();
         PaperOutReprintBtn = new Button();
         PaperOutReprintBtn.Click += PaperOutReprintBtn_Click;
         PaperOutReprintCheckbox = new CheckBox();
         DirectionCombox = new ComboBox();
         Direction = new Button();
         Direction.Click += Direction_Click;
         DirectionCheckbox = new CheckBox();
         HeadCloseCutCom = new ComboBox();
         HeadCloseCutBtn = new Button();
         HeadCloseCutBtn.Click += HeadCloseCutBtn_Click;
         HeadCloseCutCheckbox = new CheckBox();
         MotorAccControlCom = new ComboBox();
         MotorAccControlBtn = new Button();
         MotorAccControlBtn.Click += MotorAccControlBtn_Click;
         MotorAccControlCheckbox = new CheckBox();
         AccMotorCom = new ComboBox();
         AccMotorBtn = new Button();
         AccMotorBtn.Click += AccMotorBtn_Click;
         AccMotorCheckbox = new CheckBox();
         PrintSpeedCom = new ComboBox();
         PrintSpeedBtn = new Button();
         PrintSpeedBtn.Click += PrintSpeedBtn_Click;
         PrintSpeedCheckbox = new CheckBox();
         PropertyColumn2 = new StackPanel();
         DIPSwitchCom = new ComboBox();
         DIPSwitchBtn = new Button();
         DIPSwitchBtn.Click += DIPSwitchBtn_Click;
         DIPSwitchCheckbox = new CheckBox();
         DIPGroupBox = new GroupBox();
         DipSettingStackPanel = new StackPanel();
         CutterCheckBox = new CheckBox();
         // All six DIP checkboxes send both Checked and Unchecked to CheckBoxChanged. The handler
         // runs on every toggle in either direction, and it must use the sender to tell which
         // switch changed.
         CutterCheckBox.Checked += CheckBoxChanged;
         CutterCheckBox.Unchecked += CheckBoxChanged;
         CutterLabel = new Label();
         BeepCheckBox = new CheckBox();
         BeepCheckBox.Checked += CheckBoxChanged;
         BeepCheckBox.Unchecked += CheckBoxChanged;
         BeepLabel = new Label();
         DensityCheckBox = new CheckBox();
         DensityCheckBox.Checked += CheckBoxChanged;
         DensityCheckBox.Unchecked += CheckBoxChanged;
         DensityLabel = new Label();
         ChineseForbiddenCheckBox = new CheckBox();
         ChineseForbiddenCheckBox.Checked += CheckBoxChanged;
         ChineseForbiddenCheckBox.Unchecked += CheckBoxChanged;
         ChineseForbiddenLabel = new Label();
         CharNumberCheckBox = new CheckBox();
         CharNumberCheckBox.Checked += CheckBoxChanged;
         CharNumberCheckBox.Unchecked += CheckBoxChanged;
         CharNumberLabel = new Label();
         CashboxCheckBox = new CheckBox();
         CashboxCheckBox.Checked += CheckBoxChanged;
         CashboxCheckBox.Unchecked += CheckBoxChanged;
         CashboxLabel = new Label();
         DIPBaudRateCom = new ComboBox();
         DIPSettingBtn = new Button();
         DIPSettingBtn.Click += DIPSettingBtn_Click;
         PaperWidthCom = new ComboBox();
         PaperWidthBtn = new Button();
         PaperWidthBtn.Click += PaperWidthBtn_Click;
         PaperWidthCheckbox = new CheckBox();
         YOffsetCom = new ComboBox();
         YOffsetBtn = new Button();
         YOffsetBtn.Click += YOffsetBtn_Click;
         YOffsetCheckbox = new CheckBox();
         MACShowCom = new ComboBox();
         MACShowBtn = new Button();
         MACShowBtn.Click += MACShowBtn_Click;
         MACShowCheckbox = new CheckBox();
         QRCodeCom = new ComboBox();
         QRCodeBtn = new Button();
         QRCodeBtn.Click += QRCodeBtn_Click;
         QRCodeCheckbox = new CheckBox();
         LogoPrintControlCom = new ComboBox();
         LogoPrintControlBtn = new Button();
         LogoPrintControlBtn.Click += LogoPrintControlBtn_Click;
         LogoPrintControlCheckbox = new CheckBox();
         SoundCom = new ComboBox();
         SoundBtn = new Button();
         SoundBtn.Click += SoundBtn_Click;
         SoundCheckbox = new CheckBox();
         PortCom = new ComboBox();
         PortLoad_Btn = new Button();
         PortLoad_Btn.Click += PortLoad_Btn_Click;
         PortWirte_Btn = new Button();
         PortWirte_Btn.Click += PortWirte_Btn_Click;
         BTName_Txt = new TextBox();
         BTName_Btn = new Button();
         BTName_Btn.Click += BTName_Btn_Click;
         WIFIName_Txt = new TextBox();
         WIFINameLoad_Btn = new Button();
         WIFINameLoad_Btn.Click += WIFINameLoad_Btn_Click;
         WIFINameWirte_Btn = new Button();
         WIFINameWirte_Btn.Click += WIFINameWirte_Btn_Click;
         WIFIPwd_Txt = new TextBox();
         WIFIPwdLoad_Btn = new Button();
         WIFIPwdLoad_Btn.Click += WIFIPwdLoad_Btn_Click;
         WIFIPwdWrite_Btn = new Button();
         WIFIPwdWrite_Btn.Click += WIFIPwdWrite_Btn_Click;

         NVlLogoTab = new StackPanel();
         OpenImgFileBtn = new Button();
         OpenImgFileBtn.Click += OpenImgFileBtn_Click;
         OpenImgNoTxt = new TextBox();
         CleanGalleryBtn = new Button();
         CleanGalleryBtn.Click += CleanGalleryBtn_Click;
         NVlogoImg = new Canvas();
         DonwaldLogoBtn = new Button();
         DonwaldLogoBtn.Click += DonwaldLogoBtn_Click;
         ClearLogoBtn = new Button();
         ClearLogoBtn.Click += ClearLogoBtn_Click;
         // These radio buttons get no GroupName and no handlers, so nothing in this method makes
         // them exclusive or reacts when one is chosen.
         SingleWidthandHeightRadio = new RadioButton();
         DoubleWidthRadio = new RadioButton();
         DoubleHeightRadio = new RadioButton();
         DoubleWidthandHeightRadio = new RadioButton();
         NVLogoPieceTXT = new TextBox();
         PrintLogoBtn = new Button();
         PrintLogoBtn.Click += PrintLogoBtn_Click;

         BlineTab = new StackPanel();
         SetBLineBillMaxLenTxt = new TextBox();
         DetectBlineFeedPrintTestBtn = new Button();
         SetBlineMaxWidthTxt = new TextBox();
         DetectBlineCutPrintTestBtn = new Button();
         DetectBlineFeedTxt = new TextBox();
         DetectBlineFeedAndCutTxt = new TextBox();

         MaintainTab = new Label();
         MaintaiTab = new Border();
         FeedLinesTxt = new TextBox();
         FeedLinesCheckbox = new CheckBox();
         PrintedLinesTxt = new TextBox();
         PrintedLinesCheckbox = new CheckBox();
         CutPaperTimesTxt = new TextBox();
         CutPaperTimesCheckbox = new CheckBox();
         HeadOpenTimesTxt = new TextBox();
         HeadOpenTimesCheckbox = new CheckBox();
         PaperOutTimesTxt = new TextBox();
         PaperOutTimesCheckbox = new CheckBox();
         PrinterInfoReadBtn = new Button();
         PrinterInfoReadBtn.Click += PrinterInfoReadBtn_Click;
         SelectAllBtn = new Button();
         SelectAllBtn.Click += SelectAllBtn_Click;
         CLeanPrinterInfoBtn = new Button();
         CLeanPrinterInfoBtn.Click += CLeanPrinterInfoBtn_Click;
         PrinterStatusText = new TextBox();
         voltageTxt = new TextBox();
         temperatureTxt = new TextBox();
         PrinterStatusQueryBtn = new Button();
         PrinterStatusQueryBtn.Click += PrinterStatusQueryBtn_Click;
         PrintTest_S_Maintanin = new Button();
         // This handler is also subscribed for PrintTest_S_Maintanin1 in the connection group, so
         // one click on either button runs the same code.
         PrintTest_S_Maintanin.Click += PrintTest_S_Maintanin_Click;
         PrintTest_L_Maintanin = new Button();
         PrintTest_L_Maintanin.Click += PrintTest_L_Maintanin_Click;
         PrintTest_EVEN_Maintanin = new Button();
         PrintTest_EVEN_Maintanin.Click += PrintTest_EVEN_Maintanin_Click;
         CutTimes_Maintanin_Txt = new TextBox();
         CutTimes_Maintanin_Btn = new Button();
         CutTimes_Maintanin_Btn.Click += CutTimes_Maintanin_Btn_Click;
         BeepTest_Maintanin_Btn = new Button();
         BeepTest_Maintanin_Btn.Click += BeepTest_Maintanin_Btn_Click;
         OpenCashBox_Maintanin_Btn = new Button();
         OpenCashBox_Maintanin_Btn.Click += OpenCashBox_Maintanin_Btn_Click;
         CMDQRCode_Maintanin_Checkbox = new CheckBox();
         CMDGeneral_Maintanin_Checkbox = new CheckBox();
         CMDPage_Maintanin_Checkbox = new CheckBox();
         CMDTest_Maintanin_Btn = new Button();
         CMDTest_Maintanin_Btn.Click += CMDTest_Maintanin_Btn_Click;
         SDRAMTestBtn = new Button();
         SDRAMTestBtn.Click += SDRAMTestBtn_Click;
         FlashTestBtn = new Button();
         FlashTestBtn.Click += FlashTestBtn_Click;

         FactoryTab = new Border();
         PrintTest_S = new Button();
         // The factory print tests use handlers separate from the maintenance ones, even though
         // the buttons look the same.
         PrintTest_S.Click += PrintTest_S_Click;
         PrintTest_L = new Button();
         PrintTest_L.Click += PrintTest_L_Click;
         PrintTest_EVEN = new Button();
         PrintTest_EVEN.Click += PrintTest_EVEN_Click;
         CutTimesTxt = new TextBox();
         CutTimesBtn = new Button();
         CutTimesBtn.Click += CutTimesBtn_Click;
         BeepTestBtn = new Button();
         BeepTestBtn.Click += BeepTestBtn_Click;
         OpenCashBoxBtn = new Button();
         OpenCashBoxBtn.Click += OpenCashBoxBtn_Click;
         CMDQRCodeCheckbox = new CheckBox();
         CMDGeneralCheckbox = new CheckBox();
         CMDPageCheckbox = new CheckBox();
         CMDTestBtn = new Button();
         CMDTestBtn.Click += CMDTestBtn_Click;
         PrinterSNFacTxt = new TextBox();
         PrinterModuleFac = new Label();
         RoadPrinterSNFacBtn = new Button();
         RoadPrinterSNFacBtn.Click += RoadPrinterSNFacBtn_Click;
         SetPrinterSNFacBtn = new Button();
         SetPrinterSNFacBtn.Click += SetPrinterSNFacBtn_Click;
         FactoryDefaultBtn = new Button();
         FactoryDefaultBtn.Click += FactoryDefaultBtn_Click;

         FWUpdateTab = new Label();
         // Label has no Click event, so this tab label reacts to MouseLeftButtonDown instead. That
         // event fires on the button press rather than on its release.
         FWUpdateTab.MouseLeftButtonDown += FWUpdateTab_MouseLeftButtonDown;
         FWUpgradeTab = new Border();
         DeviceStatusTxt = new TextBox();
         ReconnectBtn = new Button();
         ReconnectBtn.Click += ReconnectBtn_Click;
         FilePathTxt = new TextBox();
         OpenFWfileBtn = new Button();
         OpenFWfileBtn.Click += OpenFWfileBtn_Click;
         ReadFileProgress = new ProgressBar();
         StatusLabel = new Label();
         AddrLabel = new Label();
         CodeSizeLabel = new Label();
         ConverTimeTxt = new TextBox();
         DownloadProgress = new ProgressBar();
         DownloadFWBtn = new Button();
         // DownloadFWBtn is the only download control with a handler. The progress bars and labels
         // around it are updated only by code that writes to them.
         DownloadFWBtn.Click += DownloadFWBtn_Click;
         WriteStatusLabel = new Label();
         DownloadTimeTxt = new TextBox();

         SysStatusText = new TextBox();
         StatusMonitorBtn = new Button();
         // This is the last subscription in the method; StatusMonitorLabel, created next, gets no
         // handler.
         StatusMonitorBtn.Click += StatusMonitorBtn_Click;
         StatusMonitorLabel = new Label();
      }
   }
}
