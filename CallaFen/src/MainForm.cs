/*
 * Runs the main editing window for a set of LED windows. Each LED window holds a program of pages
 * and play items, which can be opened from and saved to XML .lsp files. At startup it restores the
 * saved window position and UI language from an XML config file, then applies optional branding
 * from Resources\skin.ini. The active LED window (_led) and the selected item (Selected) are
 * shared state: Select, OpenLED and CloseLED bind the PageList tree and editors to them, so
 * switching LEDs through SelectLEDWindow comes before opening or saving. lspcfg.PlayFileName is
 * indexed in step with LEDs. On close, unsaved programs are offered for saving, then CloseAll
 * stops background work and writes both config files.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;

using Multimedia;
using Excel = Microsoft.Office.Interop.Excel;
using Word = Microsoft.Office.Interop.Word;
using Infralution.Localization;

using NetManager;

namespace CallaFen
{
    public partial class MainForm : Form
    {
        //配置文件名
        private string ConfigName = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "leds.cfg";
        /// <summary>
        /// Holds the lspcfgfile settings as XML: window position, language, network options and the
        /// last program path for each LED. The constructor reads it and SaveCfg rewrites it; the
        /// LED window list is stored separately in ConfigName by SaveLEDs.
        /// </summary>
        private string ConfigFile = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "lspcfg.cfg";
        private string SchFile = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "Timming.cfg";

        private DateTime dtStartTime = DateTime.Now;
        private DateTime dtFtpRef = DateTime.Now;
        private ShareMem TxcMem = new ShareMem();
        private List<string> CurrentFileList = new List<string>();
        /// <summary>
        /// Created once and reused for every .lsp load and save, since every program file
        /// serializes the same LED type.
        /// </summary>
        private XmlSerializer XML_LED = new XmlSerializer(typeof(LED));
        public Net net = new Net();
        public Multimedia.Timer myTimer = new Multimedia.Timer();
        public string myName = "";
        public string myBackImg = "";
        public string myIcon = "";
        public string myPattern = "";
        private string sDefaultLsp = "";
        /// <summary>
        /// Keyed by menu caption. AddItemClick looks types up by menu.Text, so a caption with no
        /// entry makes that lookup throw.
        /// </summary>
        public Dictionary<string, Type> PlayTypes = new Dictionary<string, Type>();
        public MyMainState iMyMainStatu = MyMainState.msIdle;
        private bool TxcComm = true;
        private string LastFileName = "";
        private int ClipDataFmt = -1;
        private string sTempPath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "temp");
        private Stopwatch swTest = new Stopwatch();
        public bool appFocus = true;

        public MainForm()
        {
            // If the file is absent, nothing is read here and the null check further down builds
            // defaults.
            if (File.Exists(ConfigFile))
            {
                using (FileStream fs = new FileStream(ConfigFile, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
                {
                    try
                    {
                        // Any exception in this block, such as malformed XML, goes to the catch
                        // below. It sets lspcfg to null so the defaults are used instead of
                        // blocking start-up.
                        XmlSerializer serializer = new XmlSerializer(typeof(lspcfgfile));
                        lspcfg = serializer.Deserialize(fs) as lspcfgfile;
                        Rectangle area = Screen.PrimaryScreen.WorkingArea;
                        // Clamps the saved position into the primary screen's working area. With
                        // an area from 0 to 1920, a left of -50 becomes 0 and a left of 2500
                        // becomes 1920 minus the form width. That width is the size before
                        // InitializeComponent has run.
                        if (lspcfg.left < area.Left)
                        {
                            lspcfg.left = area.Left;
                        }
                        else if (lspcfg.left > area.Right)
                        {
                            lspcfg.left = area.Right - this.Width;
                        }
                        if (lspcfg.top < area.Top)
                        {
                            lspcfg.top = area.Top;
                        }
                        else if (lspcfg.top > area.Bottom)
                        {
                            lspcfg.top = area.Bottom - this.Height;
                        }
                        this.Left = lspcfg.left;
                        this.Top = lspcfg.top;
                    }
                    catch
                    {
                        ShowErr("读取配置文件(lspcfg.cfg)错误！");
                        lspcfg = null;
                    }
                }
            }

            // Defaults: network sending off, no network device, the language taken from the
            // current application UI culture, and an empty per-LED file list.
            if (lspcfg == null)
            {
                lspcfg = new lspcfgfile();
                CenterToScreen();
                lspcfg.EnableNetSend = false;
                lspcfg.NetDevice = "";
                System.Globalization.CultureInfo culture = CultureManager.ApplicationUICulture;
                lspcfg.Mylanguage = culture.Name;
                lspcfg.PlayFileName = new List<string>();
            }

            // Folds any language code into one of four values and writes it back, so later code
            // compares only against zh-CN, zh-TW, ru and en. For example, "zh-HK" becomes zh-TW,
            // "ru-RU" becomes ru, and "de-DE" falls through to en.
            string lang = lspcfg.Mylanguage;
            if (lang == "zh-CHS" || lang == "zh-Hans" || lang == "zh-SG" || lang == "zh-CN")
            {
                CultureManager.ApplicationUICulture = new System.Globalization.CultureInfo("zh-CN");
                lspcfg.Mylanguage = "zh-CN";
            }
            else if (lang == "zh-CHT" || lang == "zh-Hant" || lang == "zh-HK" || lang == "zh-MO" || lang == "zh-TW")
            {
                CultureManager.ApplicationUICulture = new System.Globalization.CultureInfo("zh-TW");
                lspcfg.Mylanguage = "zh-TW";
            }
            else if (lang.StartsWith("ru"))
            {
                CultureManager.ApplicationUICulture = new System.Globalization.CultureInfo("ru");
                lspcfg.Mylanguage = "ru";
            }
            else
            {
                CultureManager.ApplicationUICulture = new System.Globalization.CultureInfo("en");
                lspcfg.Mylanguage = "en";
            }

            // Name can be replaced by NameCht for zh-TW or by NameEn for en. zh-CN and ru always
            // keep Name, and an empty localized entry also keeps it.
            string localName = "";
            string resPath = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "Resources\\";
            try
            {
                if (File.Exists(resPath + "skin.ini"))
                {
                    IniFile ini = new IniFile(resPath + "skin.ini");
                    myName = ini.ReadString("UI", "Name");
                    if (lspcfg.Mylanguage == "zh-TW")
                    {
                        localName = ini.ReadString("UI", "NameCht");
                    }
                    else if (lspcfg.Mylanguage == "en")
                    {
                        localName = ini.ReadString("UI", "NameEn");
                    }
                    if (!string.IsNullOrEmpty(localName))
                    {
                        myName = localName;
                    }
                    myBackImg = ini.ReadString("UI", "Logo");
                    myIcon = ini.ReadString("UI", "Icon");
                    myPattern = ini.ReadString("UI", "Pattern");
                }
            }
            catch
            {
                // A failed INI read clears all four skin values, so the default title, icon and
                // background are used.
                myName = "";
                myBackImg = "";
                myIcon = "";
                myPattern = "";
            }
            // Skin entries are file names relative to the Resources folder; a Logo entry of
            // logo.png becomes ...\Resources\logo.png.
            if (!string.IsNullOrEmpty(myBackImg))
            {
                myBackImg = resPath + myBackImg;
            }
            if (!string.IsNullOrEmpty(myIcon))
            {
                myIcon = resPath + myIcon;
            }
            if (!string.IsNullOrEmpty(myPattern))
            {
                myPattern = resPath + myPattern;
            }

            // Runs only after the UI culture is set above, so the controls created here take the
            // chosen language.
            InitializeComponent();
            UpdateLanguageMenus();

            if (!Directory.Exists(Application.StartupPath + "\\data"))
            {
                Directory.CreateDirectory(Application.StartupPath + "\\data");
            }
            // The data folder is created first because it is handed to the network processor as
            // its root and is the default folder for program files.
            NetManager.Processor.SetRoot(Application.StartupPath + "\\data\\", false);
            HeartTime = DateTime.Now;

            if (string.IsNullOrEmpty(myName))
            {
                this.Text = ZjStr.str_ProductName + " " + Application.ProductVersion;
            }
            else
            {
                this.Text = myName;
            }
            // Each skin file is checked for existence, so a missing icon or logo is skipped rather
            // than throwing.
            if (!string.IsNullOrEmpty(myIcon) && File.Exists(myIcon))
            {
                Icon = new Icon(myIcon);
            }
            if (!string.IsNullOrEmpty(myBackImg) && File.Exists(myBackImg))
            {
                BackImage.Image = new Bitmap(myBackImg);
            }
            // Records the current adapter count in NetCarNum as the baseline that the
            // address-change handler compares against.
            CheckCurrenNetInfo(ref NetCarNum);
            NetworkChange.NetworkAddressChanged += new NetworkAddressChangedEventHandler(NetworkChange_NetworkAddressChanged);
        }

        /// <summary>
        /// Counts wired Ethernet adapters whose status is Up, Testing or Dormant, writes that count
        /// to cons, and returns whether the configured NetDevice matches one of their descriptions.
        /// </summary>
        private bool CheckCurrenNetInfo(ref int cons)
        {
            List<string> adapters = new List<string>();
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                NetworkInterfaceType type = adapter.NetworkInterfaceType;
                if (type == NetworkInterfaceType.Ethernet || type == NetworkInterfaceType.Ethernet3Megabit
                    || type == NetworkInterfaceType.FastEthernetFx || type == NetworkInterfaceType.FastEthernetT
                    || type == NetworkInterfaceType.GigabitEthernet)
                {
                    OperationalStatus status = adapter.OperationalStatus;
                    if (status == OperationalStatus.Up || status == OperationalStatus.Testing || status == OperationalStatus.Dormant)
                    {
                        adapters.Add(adapter.Description);
                    }
                }
            }
            // This assignment comes before the match test. When the caller passes NetCarNum
            // itself, the field is already updated when the test below reads it.
            cons = adapters.Count;

            bool found = false;
            // NetDevice is compared after its last two space-separated words are dropped. "Adapter
            // A x y" becomes "Adapter A". With a single space only the last word is dropped, and
            // with no space the whole string is compared.
            string device = lspcfg.NetDevice;
            int pos = lspcfg.NetDevice.LastIndexOf(' ');
            if (pos >= 0)
            {
                device = lspcfg.NetDevice.Substring(0, pos);
                pos = device.LastIndexOf(' ');
                if (pos >= 0)
                {
                    device = device.Substring(0, pos).Trim();
                }
            }
            // The test reads the field NetCarNum rather than cons. From the address-change
            // handler, NetCarNum still holds the previous count at this point.
            if (NetCarNum > 0 && !string.IsNullOrEmpty(device) && adapters.IndexOf(device) >= 0)
            {
                found = true;
            }
            return found;
        }

        /// <summary>
        /// Calls CheckHubParam only when the wired adapter count has grown. The count is stored
        /// either way, so losing an adapter and regaining it triggers the call again.
        /// </summary>
        internal void NetworkChange_NetworkAddressChanged(object sender, EventArgs e)
        {
            int count = 0;
            CheckCurrenNetInfo(ref count);
            if (count > NetCarNum)
            {
                CheckHubParam();
            }
            NetCarNum = count;
        }

        public MainForm(string lspfilename) : this()
        {
            // The extension test is case-sensitive, so a path ending in ".LSP" is not remembered.
            if (Path.GetExtension(lspfilename).Equals(".lsp") && File.Exists(lspfilename))
            {
                sDefaultLsp = lspfilename;
            }
        }

        /// <summary>
        /// Both values are truncated to int, and Maximum is set first so the new Value is checked
        /// against it. For 12.9 and 3.4 this gives a maximum of 12 and a value of 3. The position
        /// must not exceed the duration after truncation, or the progress bar rejects it.
        /// </summary>
        public void SetSoundPosition(double duration, double position)
        {
            SoundProgress.Maximum = (int)duration;
            SoundProgress.Value = (int)position;
        }

        public void Select(BindItem item)
        {
            // An active binding test is closed before the selection changes.
            if (txtest != null && txtest.bBinding)
            {
                btnTestClose_Click(null, null);
            }
            if (Selected != null)
            {
                // Selecting the item that is already selected does nothing.
                if (item != null && item.Equals(Selected))
                {
                    return;
                }
                // The previous item's content is closed only when deselecting or when the new item
                // is on the same LED. Selecting an item on another LED leaves the old one open,
                // but it is still unbound below.
                if (item == null || item.bindled == Selected.bindled)
                {
                    if (Selected is FileItem)
                    {
                        ((FileItem)Selected).Close();
                    }
                    else if (Selected is TextItem)
                    {
                        ((TextItem)Selected).Close();
                    }
                    else if (Selected is DVDItem)
                    {
                        ((DVDItem)Selected).Close();
                    }
                    else if (Selected is VideoInputItem)
                    {
                        ((VideoInputItem)Selected).Close();
                    }
                    else if (Selected is TableItem)
                    {
                        ((TableItem)Selected).Close();
                    }
                }
                Selected.Unbind();
            }
            Selected = item;
            if (Selected != null)
            {
                // For a page, its LED page becomes current and its item selection is cleared.
                Page page = Selected as Page;
                if (page != null)
                {
                    _led.SelectPage(page);
                    Bind(Selected);
                    _led.GetCurrentPage().Select((PlayItem)null);
                    return;
                }
                // For a play item, its parent page is made current before binding, then the item
                // is selected within that page.
                _led.SelectPage(((PlayItem)Selected).GetParent());
                Bind(Selected);
                _led.GetCurrentPage().Select(item as PlayItem);
            }
        }

        private void AddItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem menu = sender as ToolStripMenuItem;
            if (menu != null && _led.GetCurrentPage() != null)
            {
                // Each new item is offset 20 px per item already on the page; with two existing
                // items it lands at (40, 40).
                Type type = PlayTypes[menu.Text];
                PlayItem playItem = Activator.CreateInstance(type) as PlayItem;
                playItem.Left = _led.GetCurrentPage().Items.Count * 20;
                playItem.Top = _led.GetCurrentPage().Items.Count * 20;
                TimerItem timerItem = playItem as TimerItem;
                // The countdown-timer menu entry creates a TimerItem preset with that name and
                // countdown mode.
                if (timerItem != null && menu.Text == ZjStr.str_PT_JishiChuang)
                {
                    timerItem.Name = ZjStr.str_PT_JishiChuang;
                    timerItem.ShowMode = ZjStr.str_Timer_Countdown;
                }
                _led.GetCurrentPage().AddPlayItem(playItem);
                _led.GetCurrentPage().BindItem(playItem, false);
                _led.GetCurrentPage().SetItemState(false);
                playItem.bindled = _led.GetCurrentPage().bindled;
                playItem.Show();
            }
        }

        private void NormalPageClick(object sender, EventArgs e)
        {
            // The new page is appended to the current LED, attached to its player, added to the
            // tree and then selected.
            Page page = new Page();
            page.SetForm(this, _led.GetPlayer());
            _led.GetLED().Pages.Add(page);
            page.bindled = _led.GetLED();
            page.AddToTree(PageList, false, false);
            if (PageList.Nodes.Count > 0)
            {
                btnCopyItem.Enabled = true;
            }
            Select(page);
        }

        private void SaveMenu_Click(object sender, EventArgs e)
        {
            // Playback is stopped before the save dialog opens.
            if (_led.Playing)
            {
                StopMenu_Click(null, null);
            }
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = ZjStr.str_FileFilter_Jiemu;
            dialog.DefaultExt = "lsp";
            if (!Directory.Exists(Application.StartupPath + "\\data"))
            {
                Directory.CreateDirectory(Application.StartupPath + "\\data");
            }
            // The dialog starts at this LED's last program path, or at the data folder if none is
            // recorded. The index works because AddLEDWindow keeps PlayFileName at least as long
            // as LEDs.
            if (lspcfg.PlayFileName[GetLedIndex()] != "")
            {
                dialog.FileName = Path.GetFileName(lspcfg.PlayFileName[GetLedIndex()]);
                dialog.InitialDirectory = Path.GetDirectoryName(lspcfg.PlayFileName[GetLedIndex()]);
            }
            else
            {
                dialog.InitialDirectory = Application.StartupPath + "\\data";
            }
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                lspcfg.PlayFileName[GetLedIndex()] = dialog.FileName;
                // FileMode.Create truncates an existing file before the program is written.
                using (FileStream fs = new FileStream(dialog.FileName, FileMode.Create, FileAccess.Write, FileShare.Read))
                {
                    XML_LED.Serialize(fs, _led.GetLED());
                }
                _led.SetCurFileName(dialog.FileName);
                // The early return keeps the default-title branch from being overwritten by the
                // branded title below.
                if (string.IsNullOrEmpty(myName))
                {
                    this.Text = ZjStr.str_ProductName + " " + Application.ProductVersion + " - " + Path.GetFileName(dialog.FileName);
                    return;
                }
                this.Text = myName + " - " + Path.GetFileName(dialog.FileName);
            }
        }

        /// <summary>
        /// Serializes any LED by index without stopping playback or changing the window title. The
        /// config path is updated only when savecfg is true.
        /// </summary>
        private void SavePrgToFile(string filename, int ledindex, bool savecfg)
        {
            if (savecfg)
            {
                lspcfg.PlayFileName[ledindex] = filename;
            }
            using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                XML_LED.Serialize(fs, LEDs[ledindex].GetLED());
            }
        }

        public void AddLEDWindow()
        {
            LEDWindow window = new LEDWindow();
            // Picks the highest free name from LED{Count} down to LED1, or LED{Count+1} if all are
            // taken. With LED1 and LED3 present, n=2 is free, so the window becomes LED2. With
            // LED1 and LED2 present it becomes LED3, and with no windows the loop is skipped and
            // the name is LED1.
            string name = string.Format("LED{0}", LEDs.Count + 1);
            window.Name = name;
            bool free = false;
            for (int n = LEDs.Count; n > 0; n--)
            {
                name = string.Format("LED{0}", n);
                free = true;
                foreach (LEDWindow led in LEDs)
                {
                    if (led.Name == name)
                    {
                        free = false;
                        break;
                    }
                }
                if (free)
                {
                    break;
                }
            }
            if (free)
            {
                window.Name = name;
            }
            window.Locked = false;

            // The new window goes 5 px right of the last one. If that overflows the screen width,
            // it goes 5 px below instead. If that overflows the height too, it cascades 20 px
            // right of and below the last one. Example: last at left 1500 and width 400 on a
            // 1920-wide area gives 1905 plus the new width, which overflows, so it moves below.
            if (LEDs.Count > 0)
            {
                LEDWindow last = LEDs[LEDs.Count - 1];
                int left = last.Left + last.Width + 5;
                int top = last.Top;
                if (left + window.Width > Screen.FromControl(last.GetPlayer()).WorkingArea.Width)
                {
                    left = last.Left;
                    top = last.Top + last.Height + 5;
                    if (top + window.Height > Screen.FromControl(last.GetPlayer()).WorkingArea.Height)
                    {
                        left += 20;
                        top = last.Top + 20;
                    }
                }
                window.Left = left;
                window.Top = top;
            }
            window.CreatePlayer(this);
            LEDs.Add(window);

            // The combo box is rebuilt from LEDs so its order matches the list.
            cbbCB_DestLedName.Items.Clear();
            foreach (LEDWindow led in LEDs)
            {
                cbbCB_DestLedName.Items.Add(led.Name);
            }
            // Tabs are added in the same order as LEDs, so a tab index equals an LED index.
            // SelectLEDWindow relies on this.
            LEDTab.TabPages.Add(window.Name);

            if (lspcfg.PlayFileName == null)
            {
                lspcfg.PlayFileName = new List<string>();
            }
            // Adds one empty path per call, keeping PlayFileName at least as long as LEDs. A
            // longer list loaded from the config is left unchanged.
            if (lspcfg.PlayFileName.Count < LEDs.Count)
            {
                lspcfg.PlayFileName.Add("");
            }
        }

        public void SelectLEDWindow(LEDWindow led_window)
        {
            // Selects the tab at the window's index; a window not in LEDs leaves the tab
            // unchanged.
            for (int i = 0; i < LEDs.Count; i++)
            {
                if (LEDs[i] == led_window)
                {
                    LEDTab.SelectedIndex = i;
                    return;
                }
            }
        }

        public void SelectLEDWindow(int index)
        {
            // Switching to another LED unbinds the previous one first; choosing the current LED
            // does nothing.
            if (LEDs[index] != _led)
            {
                if (_led != null)
                {
                    _led.Unbind();
                }
                _led = LEDs[index];
            }
        }

        private void CloseLED()
        {
            // Mono selects a neighbour of a removed selected node, which would swap a playing page.
            PageList.SelectedNode = null;
            // Clears the tree and unbinds every item on the global page and on all pages of the
            // current LED. The LED data itself is kept.
            PageList.Nodes.Clear();
            LED led = _led.GetLED();
            if (led.GlobalPage != null)
            {
                foreach (PlayItem item in led.GlobalPage.Items)
                {
                    item.Unbind();
                }
            }
            foreach (Page page in led.Pages)
            {
                foreach (PlayItem item in page.Items)
                {
                    item.Unbind();
                }
            }
        }

        private void OpenLED()
        {
            // The title shows the product name and version, or the skin name, followed by the
            // current file name if one is set.
            string title = ZjStr.str_ProductName + " " + Application.ProductVersion;
            if (!string.IsNullOrEmpty(myName))
            {
                title = myName;
            }
            if (!string.IsNullOrEmpty(_led.GetCurFileName()))
            {
                this.Text = title + " - " + Path.GetFileName(_led.GetCurFileName());
            }
            else
            {
                this.Text = title;
            }

            PageList.Nodes.Clear();
            LED led = _led.GetLED();
            // Rebinds the whole program to the current LED and its player: the global page first,
            // then each page, adding each to the tree and binding every item.
            if (led.GlobalPage != null)
            {
                led.GlobalPage.SetForm(this, _led.GetPlayer());
                led.GlobalPage.bindled = led;
                led.GlobalPage.AddToTree(PageList, true, true);
                foreach (PlayItem item in led.GlobalPage.Items)
                {
                    item.bindled = led;
                    led.GlobalPage.BindItem(item, true);
                }
            }
            foreach (Page page in led.Pages)
            {
                page.SetForm(this, _led.GetPlayer());
                page.bindled = led;
                page.AddToTree(PageList, false, true);
                foreach (PlayItem item in page.Items)
                {
                    item.bindled = led;
                    page.BindItem(item, true);
                }
            }
            // When not playing, the first node is selected, the LED is stopped and the copy button
            // follows whether the tree has nodes. A playing LED keeps its current state.
            if (!_led.Playing)
            {
                if (led.Pages.Count > 0)
                {
                    PageList.SelectedNode = PageList.Nodes[0];
                }
                led.Stop();
                btnCopyItem.Enabled = PageList.Nodes.Count > 0;
            }
            btnBackDisplay.Checked = _led.bBackPlay;
            miBackPlay.Checked = _led.bBackPlay;
        }

        private void OpenPlayLED()
        {
            // net_lsp is a file name inside the data folder. An empty name or missing file returns
            // without loading anything.
            string fileName = Application.StartupPath + "\\data\\" + net_lsp;
            if (net_lsp.Equals(string.Empty) || !File.Exists(fileName))
            {
                return;
            }
            // The file is passed to the network processor, recorded as this LED's program,
            // deserialized, opened, and then playback starts.
            NetManager.Processor.LoadLSP(fileName);
            lspcfg.PlayFileName[GetLedIndex()] = fileName;
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                _led.SetLED(XML_LED.Deserialize(fs) as LED);
            }
            _led.SetCurFileName(fileName);
            OpenLED();
            PlayMenu_Click(null, null);
        }

        private void OpenLed_Click(object sender, EventArgs e)
        {
            StopMenu_Click(null, null);
            // For an unsaved program, Yes saves first, Cancel aborts the open, and No continues
            // without saving.
            if (IsNewPrg(GetLedIndex()))
            {
                DialogResult result = MessageBox.Show(ZjStr.str_Msg_NewPrg, ZjStr.str_Title_QuitSave, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    SaveMenu_Click(null, null);
                }
                else if (result == DialogResult.Cancel)
                {
                    return;
                }
            }
            // The current program is deleted before the open dialog is shown.
            _led.Del();

            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = ZjStr.str_FileFilter_Jiemu;
            if (!Directory.Exists(Application.StartupPath + "\\data"))
            {
                Directory.CreateDirectory(Application.StartupPath + "\\data");
            }
            dialog.InitialDirectory = Application.StartupPath + "\\data";
            dialog.DefaultExt = "lsp";
            dialog.CheckFileExists = true;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                bool loaded = true;
                // The chosen path is recorded in the config before parsing, whether or not the
                // file loads.
                lspcfg.PlayFileName[GetLedIndex()] = dialog.FileName;
                using (FileStream fs = new FileStream(dialog.FileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    try
                    {
                        _led.SetLED(XML_LED.Deserialize(fs) as LED);
                    }
                    catch (Exception)
                    {
                        loaded = false;
                    }
                }
                // On a parse failure the LED is not reopened and its file name is not updated.
                if (loaded)
                {
                    _led.SetCurFileName(dialog.FileName);
                    OpenLED();
                }
            }
        }

        private void SaveLEDs()
        {
            // Writes the whole LEDs list to ConfigName as XML, replacing the previous file.
            XmlSerializer serializer = new XmlSerializer(typeof(List<LEDWindow>));
            using (FileStream fs = new FileStream(ConfigName, FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                serializer.Serialize(fs, LEDs);
            }
        }

        private void SaveCfg()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(lspcfgfile));
            using (FileStream fs = new FileStream(ConfigFile, FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                Rectangle area = Screen.PrimaryScreen.WorkingArea;
                // A window outside the primary working area is saved against its right or bottom
                // edge. With a left of -10, an area width of 1920 and a form width of 800, the
                // saved left is 1120.
                if (this.Left < 0 || this.Left > area.Width)
                {
                    lspcfg.left = area.Width - this.Width;
                }
                else
                {
                    lspcfg.left = this.Left;
                }
                if (this.Top < 0 || this.Top > area.Height)
                {
                    lspcfg.top = area.Height - this.Height;
                }
                else
                {
                    lspcfg.top = this.Top;
                }
                serializer.Serialize(fs, lspcfg);
            }
        }

        private void CloseAll()
        {
            // The network processor is stopped and its thread joined before timers and LEDs are
            // shut down. The join happens only when a processor exists.
            if (processor != null)
            {
                processor.Stop();
                if (net_thread != null)
                {
                    net_thread.Join();
                }
            }
            timerSchedule.Enabled = false;
            if (stopwatch != null && stopwatch.IsRunning)
            {
                stopwatch.Stop();
            }
            EffectTimer.Stop();
            if (myTimer.IsRunning)
            {
                myTimer.Stop();
            }
            // Each LED is stopped if playing, then closed and deleted. Only after that are the LED
            // list and settings written and the temp folder emptied.
            foreach (LEDWindow led in LEDs)
            {
                if (led.Playing)
                {
                    led.Stop();
                }
                led.Close();
                led.Del();
            }
            SaveLEDs();
            SaveCfg();

            string tempDir = Path.GetDirectoryName(Application.ExecutablePath) + "\\temp";
            if (Directory.Exists(tempDir))
            {
                jcHubRec.EmptyDir(tempDir);
            }
        }

        public void PlayFormSend(bool enabled)
        {
            // Has no effect while no LED is current.
            if (_led != null)
            {
                _led.GetPlayer().NetSendEnabled = enabled;
            }
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closes the test window, then for each LED stops playback and, unless NoSaveNotify is
            // set, asks to save an unsaved program.
            if (txtest != null)
            {
                txtest.Close();
            }
            for (int i = 0; i < LEDs.Count; i++)
            {
                if (LEDs[i].Playing)
                {
                    LEDs[i].Stop();
                }
                if (!lspcfg.NoSaveNotify && IsNewPrg(i))
                {
                    DialogResult result = MessageBox.Show(ZjStr.str_Msg_QuitSave, ZjStr.str_Title_QuitSave + " - " + LEDs[i].Name, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (result == DialogResult.Yes)
                    {
                        // The LED is made current so SaveMenu_Click saves this one.
                        _led = LEDs[i];
                        SaveMenu_Click(null, null);
                    }
                    else if (result == DialogResult.Cancel)
                    {
                        // Cancel keeps the form open; LEDs already stopped in this loop stay
                        // stopped.
                        e.Cancel = true;
                        return;
                    }
                }
            }
            CloseAll();
        }

        private void AddButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Multiselect = true;
            dialog.Filter = Filter;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                foreach (string fileName in dialog.FileNames)
                {
                    // A file that FileItem.Add ignores is not listed either.
                    Selected.Add(fileName);
                    // Compares counts to detect a rejected file. With 3 listed entries, an
                    // accepted Add gives 4 items, which differs, so the file is listed. A rejected
                    // Add leaves 3 items, which matches, so it is skipped. This relies on FileList
                    // and the item staying in step; non-FileItem selections always list the file.
                    if (Selected is FileItem && ((FileItem)Selected).Items.Count == FileList.Items.Count)
                        continue;
                    if (ShowFilePath.Checked)
                    {
                        FileList.Items.Add(fileName);
                    }
                    else
                    {
                        FileList.Items.Add(Path.GetFileName(fileName));
                    }
                    // Keeps the full path regardless of ShowFilePath, while the list itself may
                    // show only the file name.
                    CurrentFileList.Add(fileName);
                }
                // Selects the last entry; with an empty list this sets -1 and clears the
                // selection.
                FileList.SelectedIndex = FileList.Items.Count - 1;
            }
        }

        private void FileListPanel_Resize(object sender, EventArgs e)
        {
            FileList.Width = panel_FileList.Width - 2;
            FileList.Height = panel_FileList.Height - 23;
        }

        private void ShowFilePath_CheckedChanged(object sender, EventArgs e)
        {
            SetFileList();
        }

        private void FileList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // While bIsUpDown is set, the next selection change is consumed once, without reaching
            // Selected, and the flag is cleared.
            if (bIsUpDown)
            {
                bIsUpDown = false;
                return;
            }
            if (FileList.SelectedIndex >= 0)
            {
                Selected.Select(FileList.SelectedIndex);
            }
        }

        private void GlobalPage_Click(object sender, EventArgs e)
        {
            // A global page is created only once per LED; later clicks do nothing.
            if (_led.GetLED().GlobalPage == null)
            {
                Page page = new Page();
                page.Name = ZjStr.str_GlobalPage;
                page.SetForm(this, _led.GetPlayer());
                _led.GetLED().GlobalPage = page;
                page.bindled = _led.GetLED();
                page.AddToTree(PageList, true, false);
                Select(page);
                if (PageList.Nodes.Count > 0)
                {
                    btnCopyItem.Enabled = true;
                }
            }
        }

        private void NewTextButton_Click(object sender, EventArgs e)
        {
            // The first matching type wins: SLTextItem, then TextItem, then TableItem. A new entry
            // is named from the count before adding, formatted with "00", so 0 gives 00, 12 gives
            // 12 and 100 gives 100. It is selected, listed and opened in a modal editor.
            SLTextItem slText = Selected as SLTextItem;
            if (slText != null)
            {
                TextItemItem textItem = new TextItemItem();
                textItem.SetParent(slText);
                textItem.Name = ZjStr.str_Wenbenxiang + slText.Items.Count.ToString("00");
                slText.Items.Add(textItem);
                slText.Select(slText.Items.Count - 1);
                TextList.Items.Add(textItem.Name);
                TextEditor editor = new TextEditor(textItem);
                editor.FontText = ZjStr.str_Songti12;
                editor.FontColor = Color.White;
                editor.ShowDialog();
                return;
            }

            TextItem text = Selected as TextItem;
            if (text != null)
            {
                TextItemItem textItem = new TextItemItem();
                textItem.SetParent(text);
                textItem.Name = ZjStr.str_Wenbenxiang + text.Items.Count.ToString("00");
                text.Items.Add(textItem);
                text.Select(text.Items.Count - 1);
                TextList.Items.Add(textItem.Name);
                TextEditor editor = new TextEditor(textItem);
                editor.FontText = ZjStr.str_Songti12;
                editor.FontColor = Color.White;
                editor.ShowDialog();
                return;
            }

            TableItem table = Selected as TableItem;
            if (table != null)
            {
                // Table entries are not given a parent, and the table is refreshed after its modal
                // editor closes.
                TableItemItem tableItem = new TableItemItem();
                tableItem.Name = ZjStr.str_Biaogexiang + table.Items.Count.ToString("00");
                table.Items.Add(tableItem);
                table.Select(table.Items.Count - 1);
                TextList.Items.Add(tableItem.Name);
                TableEdit editor = new TableEdit(tableItem);
                editor.ShowDialog();
                table.Refresh();
            }
        }

        private void TextList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // The index is range-checked against the selected item's entries before an editor
            // opens. A double click with no valid selection opens nothing.
            int index = TextList.SelectedIndex;
            SLTextItem slText = Selected as SLTextItem;
            if (slText != null)
            {
                if (index >= 0 && index < slText.Items.Count)
                {
                    TextEditor editor = new TextEditor(slText.Items[index]);
                    editor.FontText = ZjStr.str_Songti12;
                    editor.FontColor = Color.White;
                    editor.Text_BgImage.Text = slText.Items[index].BgImage;
                    editor.ShowDialog();
                }
                return;
            }

            TextItem text = Selected as TextItem;
            if (text != null)
            {
                if (index >= 0 && index < text.Items.Count)
                {
                    TextEditor editor = new TextEditor(text.Items[index]);
                    editor.FontText = ZjStr.str_Songti12;
                    editor.FontColor = Color.White;
                    editor.Text_BgImage.Text = text.Items[index].BgImage;
                    editor.ShowDialog();
                }
                return;
            }

            TableItem table = Selected as TableItem;
            if (table != null && index >= 0 && index < table.Items.Count)
            {
                TableEdit editor = new TableEdit(table.Items[index]);
                editor.ShowDialog();
                table.Refresh();
            }
        }

        private void TextList_SelectedValueChanged(object sender, EventArgs e)
        {
            // This handler shares the bIsUpDown flag with FileList, so whichever change event
            // fires first consumes it.
            if (bIsUpDown)
            {
                bIsUpDown = false;
                return;
            }
            SLTextItem slText = Selected as SLTextItem;
            if (slText != null)
            {
                // SelectedIndex is passed unchanged and can be -1 when the selection is cleared.
                slText.Select(TextList.SelectedIndex);
                return;
            }
            TextItem text = Selected as TextItem;
            if (text != null)
            {
                text.Select(TextList.SelectedIndex);
                return;
            }
            TableItem table = Selected as TableItem;
            if (table != null)
            {
                table.Select(TextList.SelectedIndex);
            }
        }
    }
}
