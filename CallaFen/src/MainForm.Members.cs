using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;

using NetManager;

namespace CallaFen
{
    /// <summary>
    /// 主窗口的状态字段、属性面板的切换和启动装载 (MainForm_Load)
    /// </summary>
    public partial class MainForm
    {
        #region 字段
        //当前显示屏窗口和选中的页面/项目
        private LEDWindow _led = null;
        private BindItem Selected = null;
        public List<LEDWindow> LEDs = new List<LEDWindow>();

        private TxTest txtest = null;
        private NotifyItem notify = null;
        public NotifyForm notiform = null;

        //远程控制
        private Processor processor = null;
        private Thread net_thread = null;
        private string net_lsp = "";
        private DateTime HeartTime = DateTime.Now;
        private string ReceiveProcessMessage = "";

        //录像
        private Multimedia.Timer tmrRecord = null;
        private Stopwatch stopwatch = null;
        private long lFrameNum = 0;
        private long _lRecFrames = 0;
        private long lSumMsPFrm = 0;
        private int nTick = 0;
        private GDIDC recGdiDc = null;
        private Bitmap recBmp = null;
        private DateTime tRecStart = DateTime.Now;

        //网卡数
        private int NetCarNum = 0;

        //定日清屏设置入口 (连击计数)
        private uint tProp = 0;
        private int iPropTick = 0;
        private bool txpropcheck = false;

        private bool bLastCmdIs9 = false;
        private bool bIsUpDown = false;
        private bool bHubRecEn = false;
        private bool bHubErr = false;
        private bool bVideoPosSet = false;

        //定时命令
        private List<MySchedule> SCHE = new List<MySchedule>();

        //无节目播放时截取桌面的大小
        public int CAP_WIDTH = 0;
        public int CAP_HEIGHT = 0;

        public const int WM_COPYDATA = 0x004A;
        //Txc 配置工具通知配置改变的消息 (WM_USER + 0x100)
        public const int WM_TXCHANGED = 0x0400 + 0x100;

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, ref COPYDATASTRUCT lParam);

        /// <summary>
        /// 开机以来的毫秒数 (与 kernel32 的 GetTickCount 相同, 用托管的 Environment.TickCount)
        /// </summary>
        private static uint GetTickCount()
        {
            // Environment.TickCount is an int that turns negative after about 24.9 days of uptime.
            // The uint cast keeps the same bits, so the difference of two readings is still the
            // elapsed time across the wrap. For example, int.MinValue becomes 2147483648.
            return (uint)Environment.TickCount;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 文件窗口加文件时的文件类型过滤
        /// </summary>
        private string Filter
        {
            get { return FileItem.GetFilter(); }
        }

        public int GetLedIndex()
        {
            // Returns -1 when no screen is selected or the selected window is not in LEDs.
            return LEDs.IndexOf(_led);
        }

        /// <summary>
        /// 第 index 屏是否为新节目: 有页面, 但还没有保存成(或打开自)节目文件
        /// </summary>
        private bool IsNewPrg(int index)
        {
            // An index out of range gives false instead of throwing.
            if (index < 0 || index >= LEDs.Count)
            {
                return false;
            }
            LED led = LEDs[index].GetLED();
            // A screen with no pages and no global page never counts as new.
            if (led == null || (led.GlobalPage == null && led.Pages.Count == 0))
            {
                return false;
            }
            string file = "";
            // PlayFileName may be shorter than LEDs. A missing entry is read as an empty name,
            // which makes the screen new.
            if (lspcfg.PlayFileName != null && index < lspcfg.PlayFileName.Count)
            {
                file = lspcfg.PlayFileName[index];
            }
            // A saved name whose file no longer exists on disk also counts as new.
            return string.IsNullOrEmpty(file) || !File.Exists(file);
        }

        public void ShowErr(string msg)
        {
            MessageBox.Show(msg, ZjStr.str_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// 所有属性面板 (在 BackImage 的位置上叠放显示)
        /// </summary>
        private List<Panel> PropertyPanels()
        {
            // A new list is built on each call. ShowPanel only hides panels that appear in this
            // list.
            return new List<Panel>() {
                panel_Page, panel_File, panel_FileList, panel_FileEdit, panel_Image, panel_Word, panel_Text,
                panel_MediaFile, panel_Flash, panel_PowerPoint, panel_TextBox, panel_VideoInput, panel_DVD,
                panel_Timer, panel_TimerA, panel_TimerD, panel_TimerCd, panel_Weather, panel_CopyBox, panel_Test };
        }

        /// <summary>
        /// 只显示给定的面板, 从 BackImage 左上角起自上而下排列; BackImage.BringToFront() 可再盖住它们
        /// </summary>
        public void ShowPanel(List<Panel> panels)
        {
            SuspendLayout();
            // All unrequested panels are hidden first, then the requested ones are stacked. A
            // requested panel missing from PropertyPanels is still shown.
            foreach (Panel p in PropertyPanels())
            {
                if (!panels.Contains(p))
                {
                    p.Visible = false;
                }
            }
            int top = BackImage.Top;
            foreach (Panel p in panels)
            {
                p.Left = BackImage.Left;
                p.Top = top;
                // Panels stack by height. With BackImage.Top 10 and heights 120 and 80, the tops
                // are 10 and 130.
                top += p.Height;
                p.Visible = true;
                p.BringToFront();
            }
            ResumeLayout();
        }

        /// <summary>
        /// 按项目类型选出属性面板, 显示并绑定。文件窗口中的子项只绑定它自己的面板。
        /// </summary>
        public void Bind(BindItem item)
        {
            if (item == null)
            {
                return;
            }
            List<Panel> show = new List<Panel>();
            List<Panel> bind = new List<Panel>();
            if (item is Page)
            {
                // A page shows the file list for its background sounds, but only panel_Page is
                // bound.
                show.Add(panel_Page);
                show.Add(panel_FileList);
                bind.Add(panel_Page);
            }
            else if (item is FileItemBase)
            {
                Panel p = null;
                if (item is ImageFileItem) p = panel_Image;
                else if (item is WordFileItem) p = panel_Word;
                else if (item is TextFileItem) p = panel_Text;
                else if (item is MediaFileItem) p = panel_MediaFile;
                else if (item is FlashFileItem) p = panel_Flash;
                else if (item is PptFileItem) p = panel_PowerPoint;
                // A sub-item of a file window binds only its own type panel. A subtype not listed
                // here shows the file panels and binds nothing.
                show.Add(panel_File);
                show.Add(panel_FileList);
                if (p != null)
                {
                    show.Add(p);
                    bind.Add(p);
                }
            }
            else if (item is PlayItem)
            {
                show.Add(panel_File);
                bind.Add(panel_File);
                if (item is FileItem)
                {
                    show.Add(panel_FileList);
                    show.Add(panel_FileEdit);
                }
                else if (item is TextItem || item is SLTextItem || item is TableItem)
                {
                    show.Add(panel_TextBox);
                }
                else if (item is TimerItem)
                {
                    TimerItem ti = item as TimerItem;
                    show.Add(panel_Timer);
                    // Any ShowMode other than digital or countdown falls back to the analog panel.
                    if (ti.ShowMode == ZjStr.str_Timer_Digital) show.Add(panel_TimerD);
                    else if (ti.ShowMode == ZjStr.str_Timer_Countdown) show.Add(panel_TimerCd);
                    else show.Add(panel_TimerA);
                    // All four timer panels are bound whatever ShowMode is. Only the matching mode
                    // panel is shown.
                    bind.Add(panel_Timer);
                    bind.Add(panel_TimerA);
                    bind.Add(panel_TimerD);
                    bind.Add(panel_TimerCd);
                }
                else if (item is MyWeather)
                {
                    show.Add(panel_Weather);
                    bind.Add(panel_Weather);
                }
                else if (item is VideoInputItem)
                {
                    show.Add(panel_VideoInput);
                    bind.Add(panel_VideoInput);
                }
                else if (item is DVDItem)
                {
                    // The DVD panel is shown but not bound.
                    show.Add(panel_DVD);
                }
                else if (item is LspCopyBox)
                {
                    show.Add(panel_CopyBox);
                    bind.Add(panel_CopyBox);
                }
            }
            ShowPanel(show);
            // Panels are positioned and made visible before the item writes its values into them.
            item.Bind(bind);

            // These handlers are called with null sender and args to refresh dependent controls
            // from the newly bound values, so they must not use their arguments.
            if (item is FileItem || item is Page)
            {
                SetFileList();
            }
            else if (item is TextItem || item is SLTextItem || item is TableItem)
            {
                SetTextList(item);
            }
            else if (item is MyWeather)
            {
                chk_bWebWeather_CheckStateChanged(null, null);
            }
            else if (item is LspCopyBox)
            {
                cbbCB_DestType_SelectedIndexChanged(null, null);
            }
            else if (item is VideoInputItem)
            {
                VideoDevice_List_SelectedIndexChanged(null, null);
            }
        }

        /// <summary>
        /// 文件列表: 显示选中文件窗口的文件或选中页面的背景音乐 (全路径或只有文件名)
        /// </summary>
        private void SetFileList()
        {
            FileItem fi = Selected as FileItem;
            FileList.Items.Clear();
            CurrentFileList.Clear();
            List<string> files = Selected is Page ? (Selected as Page).BgSounds : new List<string>();
            if (fi != null)
            {
                foreach (FileItemBase it in fi.Items)
                {
                    files.Add(it.FileName);
                }
            }
            // CurrentFileList keeps the full paths in the same order as the FileList rows. A row
            // index therefore maps to a full path even when only file names are shown.
            foreach (string f in files)
            {
                CurrentFileList.Add(f);
                FileList.Items.Add(ShowFilePath.Checked ? f : Path.GetFileName(f));
            }
        }

        private void SetTextList(BindItem item)
        {
            TextList.Items.Clear();
            if (item is TextItem)
            {
                foreach (TextItemItem t in (item as TextItem).Items) TextList.Items.Add(t.Name);
            }
            else if (item is SLTextItem)
            {
                foreach (TextItemItem t in (item as SLTextItem).Items) TextList.Items.Add(t.Name);
            }
            else if (item is TableItem)
            {
                foreach (TableItemItem t in (item as TableItem).Items) TextList.Items.Add(t.Name);
            }
        }

        /// <summary>
        /// 网卡增加后重新读取接收卡参数并重开发送网卡 (网络事件在线程池线程上来)
        /// </summary>
        private void CheckHubParam()
        {
            // Network events arrive off the UI thread and are re-posted to it. BeginInvoke throws
            // InvalidOperationException when the window handle is missing. That event is dropped.
            if (InvokeRequired)
            {
                try
                {
                    BeginInvoke(new CheckHubCallback(CheckHubParam));
                }
                catch (InvalidOperationException)
                {
                }
                return;
            }
            if (!lspcfg.EnableNetSend || string.IsNullOrEmpty(lspcfg.NetDevice))
            {
                return;
            }
            // The order is: close, adjust the windows to the registry, read the hub data, then
            // reopen.
            net.close();
            if (lspcfg.AutoAdjLedWindow)
            {
                SetLedWindowsVsReg();
            }
            net.GetTXHubData();
            try
            {
                net.open(lspcfg.NetDevice);
            }
            catch (Exception ex)
            {
                // When reopening fails, the error is only shown, and sending stays closed.
                ShowErr(ZjStr.strErr_Winpcap + " (" + ex.Message + ")");
            }
        }

        #region 启动
        private void MainForm_Load(object sender, EventArgs e)
        {
            // The order matters. LoadLEDs fills LEDs and sizes PlayFileName to it. ApplySettings
            // uses each window's player. AutoOpenPrograms relies on both.
            FillLists();
            LoadSchedule();
            LoadLEDs();
            GetCapSize();
            ApplySettings();
            // 开始时不显示属性面板和录像面板, 只显示标志图
            pnlRecord.Visible = false;
            panel_Test.Visible = false;
            // An empty list hides every property panel.
            ShowPanel(new List<Panel>());
            BackImage.BringToFront();
            AutoOpenPrograms();

            // Effect.Ticknum is set from the timer interval before the timer starts.
            Effect.Ticknum = EffectTimer.Interval;
            EffectTimer.Start();
            timerSchedule.Enabled = true;
        }

        /// <summary>
        /// 播放项目类型、添加项目菜单、定时命令名和各下拉列表
        /// </summary>
        private void FillLists()
        {
            PlayTypes.Clear();
            PlayTypes[ZjStr.str_PT_WenjianChuang] = typeof(FileItem);
            PlayTypes[ZjStr.str_PT_WenbenChuang] = typeof(TextItem);
            PlayTypes[ZjStr.str_PT_DanhangWenben] = typeof(SLTextItem);
            PlayTypes[ZjStr.str_Biaogexiang] = typeof(TableItem);
            PlayTypes[ZjStr.str_PT_Shizhong] = typeof(TimerItem);
            // Two menu names map to TimerItem.
            PlayTypes[ZjStr.str_PT_JishiChuang] = typeof(TimerItem);
            PlayTypes[ZjStr.str_PT_Weather] = typeof(MyWeather);
            PlayTypes[ZjStr.str_PT_Liulanqi] = typeof(WebItem);
            PlayTypes[ZjStr.str_PT_ShipinShuru] = typeof(VideoInputItem);
            PlayTypes[ZjStr.str_PT_Dvd] = typeof(DVDItem);
            PlayTypes[ZjStr.str_PT_Fuzhichuang] = typeof(LspCopyBox);
            AddPlayMenu.Items.Clear();
            foreach (string key in PlayTypes.Keys)
            {
                ToolStripMenuItem mi = new ToolStripMenuItem(key);
                // Every menu item shares AddItemClick. The item's text is its key in PlayTypes.
                mi.Click += new EventHandler(AddItemClick);
                AddPlayMenu.Items.Add(mi);
            }

            FillSchCmds();

            ComboBox[] effectBoxes = { Text_EffectName, Image_EffectName, Image_ClearEffectName, Word_EffectName };
            foreach (ComboBox cb in effectBoxes)
            {
                cb.Items.Clear();
                // Indexes 0 and 1 are always the static and random entries. The effect names
                // follow from index 2.
                cb.Items.Add(ZjStr.str_Eff_Jingzhi);
                cb.Items.Add(ZjStr.str_Eff_Suiji);
                foreach (string key in Effect.Effects.Keys)
                {
                    cb.Items.Add(key);
                }
            }
            SetItems(Timer_ShowMode, ZjStr.str_Timer_Angle, ZjStr.str_Timer_Digital, ZjStr.str_Timer_Countdown);
            SetItems(Timer_ClockStyle, ZjStr.str_Timer_Circle, ZjStr.str_Timer_Ellipse, ZjStr.str_Timer_Rect, ZjStr.str_Timer_Square);
            SetItems(Timer_MarksNum, ZjStr.str_TimerMarks_Num4, ZjStr.str_TimerMarks_NumAll);
            SetItems(Timer_HrStyle, ZjStr.str_Timer_Circle, ZjStr.str_Timer_Rect, ZjStr.str_Timer_Number);
            SetItems(Timer_MinStyle, ZjStr.str_Timer_Circle, ZjStr.str_Timer_Rect);
            SetItems(cbbCB_DestType, new List<string>(LspCopyBox.dictCBDestType.Keys).ToArray());
            SetItems(cbb_TextAlign, new List<string>(MyWeather.Aligns.Keys).ToArray());
            SetItems(ppt_entryEffect, new List<string>(PptFileItem.ppEntryEffect.Keys).ToArray());
            cbb_sRefreshTime.Items.Clear();
            // Values in RefTimes may repeat, so each text is added once.
            foreach (string s in MyWeather.RefTimes.Values)
            {
                if (!cbb_sRefreshTime.Items.Contains(s))
                {
                    cbb_sRefreshTime.Items.Add(s);
                }
            }
        }

        private static void SetItems(ComboBox cb, params string[] items)
        {
            cb.Items.Clear();
            cb.Items.AddRange(items);
        }

        /// <summary>
        /// 定时命令的显示名, 与 frmSchedulItem 的命令下拉框相同 (其资源 cbbCmdName.Items、Items1 ...
        /// 依次对应 SchCommand 的各值); 播放、暂停、停止、前一节目用 timerSchedule_Tick 比较的字符串。
        /// </summary>
        private void FillSchCmds()
        {
            // This array order must match the resource keys cbbCmdName.Items, cbbCmdName.Items1,
            // cbbCmdName.Items2 and so on. Only the first key has no number.
            SchCommand[] cmds = {
                SchCommand.scKaiping, SchCommand.scGuanping, SchCommand.scQingping, SchCommand.scQpHuifu,
                SchCommand.scBofang, SchCommand.scZanting, SchCommand.scTingzhi, SchCommand.scQianyiJiemu,
                SchCommand.scLiangdu, SchCommand.scDuibidu, SchCommand.scSewen, SchCommand.scFanOn, SchCommand.scFanOff };
            ComponentResourceManager rm = new ComponentResourceManager(typeof(frmSchedulItem));
            SchCmds.Clear();
            for (int i = 0; i < cmds.Length; i++)
            {
                string s = null;
                try
                {
                    s = rm.GetString(i == 0 ? "cbbCmdName.Items" : "cbbCmdName.Items" + i);
                }
                catch
                {
                }
                // A missing or failing resource falls back to the enum name.
                SchCmds[cmds[i]] = string.IsNullOrEmpty(s) ? cmds[i].ToString() : s;
            }
            // These overwrite the resource text after the loop.
            SchCmds[SchCommand.scBofang] = ZjStr.str_SchCmd_Play;
            SchCmds[SchCommand.scZanting] = ZjStr.str_SchCmd_Pause;
            SchCmds[SchCommand.scTingzhi] = ZjStr.str_SchCmd_Stop;
            SchCmds[SchCommand.scQianyiJiemu] = ZjStr.strSch_QianYiJiemu;
            // Sewen gets the ZjStr text only when the resource gave nothing.
            if (SchCmds[SchCommand.scSewen] == SchCommand.scSewen.ToString())
            {
                SchCmds[SchCommand.scSewen] = ZjStr.str_ds_Sewen;
            }
            // scNone maps to an empty string.
            SchCmds[SchCommand.scNone] = "";
        }

        /// <summary>
        /// 读定时命令 Timming.cfg
        /// </summary>
        private void LoadSchedule()
        {
            // The list is reset first, so a missing or unreadable file leaves an empty list, never
            // the previous one.
            SCHE = new List<MySchedule>();
            if (!File.Exists(SchFile))
            {
                return;
            }
            try
            {
                using (FileStream fs = new FileStream(SchFile, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    XmlSerializer xs = new XmlSerializer(typeof(List<MySchedule>));
                    List<MySchedule> list = xs.Deserialize(fs) as List<MySchedule>;
                    if (list != null)
                    {
                        SCHE = list;
                    }
                }
            }
            catch
            {
                // Start-up continues with no scheduled commands.
                ShowErr("读取定时文件(Timming.cfg)错误！");
            }
        }

        /// <summary>
        /// 读显示屏窗口 leds.cfg, 为每屏打开播放窗口; 没有时建一个
        /// </summary>
        private void LoadLEDs()
        {
            List<LEDWindow> list = null;
            if (File.Exists(ConfigName))
            {
                try
                {
                    using (FileStream fs = new FileStream(ConfigName, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        XmlSerializer xs = new XmlSerializer(typeof(List<LEDWindow>));
                        list = xs.Deserialize(fs) as List<LEDWindow>;
                    }
                }
                catch
                {
                    ShowErr("读取配置文件(leds.cfg)错误！");
                    // A read error is treated like a missing file, and one new window is created.
                    list = null;
                }
            }
            if (lspcfg.PlayFileName == null)
            {
                lspcfg.PlayFileName = new List<string>();
            }
            if (list != null && list.Count > 0)
            {
                foreach (LEDWindow w in list)
                {
                    // Saved play and pause flags are cleared, so every loaded window starts
                    // stopped.
                    w.Playing = false;
                    w.Pauseing = false;
                    w.CreatePlayer(this);
                    LEDs.Add(w);
                    cbbCB_DestLedName.Items.Add(w.Name);
                    LEDTab.TabPages.Add(w.Name);
                    // Keeps PlayFileName at least as long as LEDs by padding with "".
                    if (lspcfg.PlayFileName.Count < LEDs.Count)
                    {
                        lspcfg.PlayFileName.Add("");
                    }
                }
            }
            else
            {
                AddLEDWindow();
            }
            // 每屏一个节目文件名
            while (lspcfg.PlayFileName.Count > LEDs.Count)
            {
                // The surplus is trimmed from the end. Three names with two windows drop the third
                // name.
                lspcfg.PlayFileName.RemoveAt(lspcfg.PlayFileName.Count - 1);
            }
            // LEDs[0] needs at least one window from one of the branches above.
            if (_led == null)
            {
                _led = LEDs[0];
                OpenLED();
            }
            if (LEDTab.SelectedIndex != 0)
            {
                LEDTab.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// 与软件设置对话框确定后相同的设置: 多屏按钮、网卡发送、远程控制、录像按钮
        /// </summary>
        private void ApplySettings()
        {
            // Play-all and stop-all are only shown for more than one screen.
            btnPlayAll.Visible = btnStopAll.Visible = LEDs.Count > 1;
            foreach (LEDWindow led in LEDs)
            {
                led.GetPlayer().TopMost = lspcfg.TopMostPlayWnd;
            }

            if (lspcfg.EnableNetSend && lspcfg.NetDevice != "")
            {
                try
                {
                    this.net.open(lspcfg.NetDevice);
                    string myname = this.net.devices[lspcfg.NetDevice].Name;
                    if (!myname.StartsWith("rpcap://"))
                    {
                        myname = "rpcap://" + myname;
                    }
                    // OpenSubKey returns null when the key does not exist, and then nothing is
                    // written.
                    Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\TXLED\\TXC", true);
                    if (key != null)
                    {
                        key.SetValue("DeviceName", myname);
                        key.Close();
                    }
                }
                catch (UnauthorizedAccessException ex)
                {
                    // A registry write failure only shows a message. Net sending stays enabled and
                    // open.
                    MessageBox.Show(ZjStr.strErr_WriteReg + "(" + ex.Message + ")", ZjStr.strErr, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (System.Security.SecurityException ex)
                {
                    MessageBox.Show(ZjStr.strErr_WriteReg + "(" + ex.Message + ")", ZjStr.strErr, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch
                {
                    // Any other failure disables net sending and clears the device for this
                    // session.
                    ShowErr(ZjStr.strErr_Winpcap);
                    lspcfg.EnableNetSend = false;
                    lspcfg.NetDevice = "";
                }
            }

            if (lspcfg.EnableRemoteCtrl)
            {
                try
                {
                    StartConnet();
                }
                catch (Exception ex)
                {
                    // A failure to start remote control is shown, and start-up goes on.
                    ShowErr(ex.Message);
                }
            }

            // Hub recording wins when both recording modes are enabled. Its menu item only appears
            // with net sending.
            if (lspcfg.HubRecEnabled)
            {
                tssVR.Visible = true;
                tsbVRRec.Visible = true;
                tsbVRStop.Visible = true;
                tsbVRRec.ToolTipText = ZjStr.str_HubRecStart;
                tsbVRStop.ToolTipText = ZjStr.str_HubRecStop;
                miHubRec.Visible = miHubRecSplit.Visible = lspcfg.EnableNetSend;
            }
            else if (lspcfg.VREnabled)
            {
                miHubRec.Visible = miHubRecSplit.Visible = false;
                tssVR.Visible = true;
                tsbVRRec.Visible = true;
                tsbVRStop.Visible = true;
                tsbVRRec.ToolTipText = ZjStr.str_VidRecStart;
                tsbVRStop.ToolTipText = ZjStr.str_HubRecStop;
            }
            else
            {
                miHubRec.Visible = miHubRecSplit.Visible = false;
                tssVR.Visible = false;
                tsbVRRec.Visible = false;
                tsbVRStop.Visible = false;
            }
            // Stop stays disabled until a recording starts.
            tsbVRStop.Enabled = false;

            btnDispalyPlayWnd.Checked = lspcfg.NoDisplayOnNetSend;
            if (lspcfg.NoDisplayOnNetSend)
            {
                foreach (LEDWindow led in LEDs)
                {
                    led.GetPlayer().Hide();
                }
            }

            try
            {
                CheckFanStatus();
            }
            catch
            {
                // 没有 TXLED\TXC 注册表项时风扇状态不显示
            }
            btnEditPrg.Checked = true;
        }

        /// <summary>
        /// 命令行给的节目在第一屏打开; 设了自动装载时各屏打开上次的节目。
        /// 由命令行(看门狗或自启动)打开时按"自动启动时播放", 否则按"正常启动时播放"决定是否开始播放。
        /// </summary>
        private void AutoOpenPrograms()
        {
            // A non-empty sDefaultLsp means the program was started from the command line.
            bool bAutoStart = !string.IsNullOrEmpty(sDefaultLsp);
            bool bPlay = bAutoStart ? lspcfg.EnableAutoPlay_Auto : lspcfg.EnableAutoPlay_Normal;
            LEDWindow first = _led;
            for (int i = 0; i < LEDs.Count; i++)
            {
                string file = "";
                // Screen 0 takes the command-line file even when auto-load is off. Other screens
                // load only with auto-load on.
                if (i == 0 && bAutoStart)
                {
                    file = sDefaultLsp;
                }
                else if (lspcfg.EnableAutoLoad)
                {
                    // The index is in range because LoadLEDs made PlayFileName as long as LEDs.
                    file = lspcfg.PlayFileName[i];
                }
                if (string.IsNullOrEmpty(file) || !File.Exists(file))
                {
                    // A missing file is skipped silently, and so is an unreadable one below.
                    continue;
                }
                LED led = null;
                try
                {
                    using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        led = XML_LED.Deserialize(fs) as LED;
                    }
                }
                catch
                {
                    led = null;
                }
                if (led == null)
                {
                    continue;
                }
                // Tab i is selected before the calls on _led below. The name is stored so the file
                // is recorded for this screen.
                LEDTab.SelectedIndex = i;
                lspcfg.PlayFileName[i] = file;
                _led.SetLED(led);
                _led.SetCurFileName(file);
                OpenLED();
                // Playing only starts when the program has pages or a global page.
                if (bPlay && (led.Pages.Count > 0 || led.GlobalPage != null))
                {
                    PlayMenu_Click(null, null);
                }
            }
            // Returns to the screen that was selected before loading.
            if (first != null && _led != first)
            {
                LEDTab.SelectedIndex = LEDs.IndexOf(first);
            }
        }
        #endregion
    }
}
