/*
 * A Windows Forms guardian that watches an external player process, named LSPPro6 in the code, and
 * talks to an FTP server. Load reads the XML settings and starts a one-second timer, and each Tick
 * decides from the settings and the stored timestamps whether to send a heartbeat, upload a status
 * file, check for a new program file or pass the daily cleanup check. The heartbeat is a
 * WM_COPYDATA message, and any WM_COPYDATA coming back resets the heartbeat clock. Every event is
 * logged to the list box as "type|text", which is both drawn in colour and written into the
 * uploaded status file.
 */
using System.Runtime.InteropServices;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Xml.Serialization;
using NetManager;

namespace FtpGuarder
{
    /// <summary>
    /// Description of MainForm.
    /// </summary>
    public partial class frmFtpGMain : Form
    {
        #region 定义相关变量

        /// <summary>
        /// Layout must match the native COPYDATASTRUCT; lpData is marshalled as a null-terminated
        /// ANSI string, which suits the ANSI SendMessageA entry point.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        }
        private const int WM_COPYDATA = 0x004A;
        [DllImport("User32.dll", EntryPoint = "SendMessageA")]
        private static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, ref COPYDATASTRUCT lParam);

        /// <summary>
        /// Settings live as XML in fg.cfg inside the application's base directory.
        /// </summary>
        string ConfigFile = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "fg.cfg";

        DateTime startTime = DateTime.Now;      //开始运行时间
        DateTime HeartTime = DateTime.Now;    //上次心跳时间

        /// <summary>
        /// Starts one day back so the cleanup gate in timer1_Tick, which compares day numbers, can
        /// fire on the first day of running.
        /// </summary>
        DateTime TmClear = DateTime.Now.AddDays(-1);  //上次清理垃圾文件时间
        DateTime TmChkStatu = DateTime.Now;   //上次检查播放程序运行状态时间
        /// <summary>
        /// Only the "updMin" mode of CheckUpdateTime reads and resets this timestamp.
        /// </summary>
        DateTime TmUpdate = DateTime.Now;     //上次检查是否有新节目文件时间

        #endregion

        /// <summary>
        /// Settings shared by every method; after Load it is never null.
        /// </summary>
        public FGCfg config;
        /// <summary>
        /// Holds the text of the last WM_COPYDATA message received.
        /// </summary>
        string ReceiveProcessMessage;
        /// <summary>
        /// Total and current transfer amounts are kept in fields so that progress callbacks that
        /// omit one of them can reuse the last known value.
        /// </summary>
        long nTranTotal;
        long nTranValue;
       
        public frmFtpGMain()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
        }

        #region 程序事件处理过程

        void frmFtpGMain_Load(object sender, EventArgs e)
        {
            // A missing file or one that fails to deserialize both end with a default FGCfg, so
            // later code can read config without null checks.
            if (File.Exists(ConfigFile))
            {
                FileStream fs = new FileStream(ConfigFile, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
            	try
            	{
	                XmlSerializer xsr = new XmlSerializer(typeof(FGCfg));
	                config = xsr.Deserialize(fs) as FGCfg;
                }
                catch
            	{
                    config = null;
            	}
            	finally
           		{
           			fs.Dispose();
           		}
            }

            if (config == null)
            {
                config = new FGCfg();
            }
            // Processor is given the first group name and the local path here and again whenever
            // the settings dialog is confirmed.
            Processor.SetOwner(config.grpName1);
            Processor.SetRoot(config.LocalPath, false);

            // Enabled last, so the first Tick always sees a loaded config.
            timer1.Enabled = true;
        }

        /// <summary>
        /// FileMode.Create replaces the whole file; a null config leaves the old file untouched.
        /// </summary>
        void SaveCfg()
        {
            if (config == null) return;

            XmlSerializer xsr = new XmlSerializer(typeof(FGCfg));
            FileStream fs = new FileStream(ConfigFile, FileMode.Create, FileAccess.Write, FileShare.Read);
            xsr.Serialize(fs, config);
            fs.Dispose();
        }

        /// <summary>
        /// Kills every running LSPPro6 process, then starts the configured player, passing the file
        /// only when its extension is exactly ".lsp" (the comparison is case-sensitive).
        /// </summary>
        void ReStartLspPro(string lspname)
        {
            Process[] procs = Process.GetProcessesByName("LSPPro6");
            foreach (Process p in procs)
            {
                p.Kill();
            }
            Process proc = new Process();
            proc.StartInfo.FileName = config.LspPath;
            if (!lspname.Equals(string.Empty) && Path.GetExtension(lspname).Equals(".lsp")) proc.StartInfo.Arguments = lspname;
            proc.Start();
            // Resetting the heartbeat clock keeps the next Heartbeat call from treating the new
            // process as hung.
            HeartTime = DateTime.Now;
            ShowMyMessage(string.Format("已成功重启LspPro6，并播放节目{0}。", Path.GetFileName(lspname)), 1);
        }

        /// <summary>
        /// 向LspPro6发送心跳
        /// </summary>
        /// <returns>1:LspPro6已重启。2：LspPro6心跳无响应，已播放默认节目。3：正常,无需干涉。-1：播放器路径没有正确设置。</returns>
        int Heartbeat()
        {
            int nRet = 0;
            // An empty or missing player path returns -1 before any process is touched;
            // timer1_Tick then tells the two cases apart for its message.
            if (config.LspPath.Equals(string.Empty) || !File.Exists(config.LspPath))
            {
                return -1;
            }
            Process[] procs = Process.GetProcessesByName("LSPPro6");
            Process proc = null;
            if (procs.Length == 0)
            {
                proc = new Process();
                proc.StartInfo.FileName = config.LspPath;
                proc.Start();
                HeartTime = DateTime.Now;
                nRet = 1;
            }
            else
            {
                // 600000000 ticks is one minute, so this counts whole minutes since the last
                // heartbeat or reply. With nJhStatus = 5 the player is restarted once 7 whole
                // minutes have passed, that is, when the count exceeds 6.
                if ((DateTime.Now.Ticks - HeartTime.Ticks) / 600000000 > config.nJhStatus + 1)
                {
                    //检测到心跳异常。
                    proc = procs[0];
                    proc.Kill();
                    proc.StartInfo.FileName = config.LspPath;
                    proc.Start();
                    HeartTime = DateTime.Now;
                    nRet = 2;
                }
                else
                {
                    proc = procs[0];
                    nRet = 3;
                }
            }
            if (proc != null)
            {
                IntPtr hwnd = proc.MainWindowHandle;
                // dwData 100 tags the message; nothing is sent if the process has no main window
                // handle yet.
                SendMessageToAnotherProcess("I'm live", hwnd, 100);
            }
            else
            {
                nRet = -1;
            }

            return nRet;
        }
        
        /// <summary>
        /// Delivers a string to another window through WM_COPYDATA, with this form's handle as
        /// wParam so the receiver can reply.
        /// </summary>
        void SendMessageToAnotherProcess(string sMessage, IntPtr hDestWnd, int dwData)
        {
            if(hDestWnd != IntPtr.Zero)
            {
                byte[] sarr = System.Text.Encoding.Default.GetBytes(sMessage);
                int len = sarr.Length;
                COPYDATASTRUCT cds;
                cds.dwData = (IntPtr)dwData;
                cds.lpData = sMessage;
                // The extra byte counts the terminating null that the LPStr marshalling appends.
                cds.cbData = len + 1;
                SendMessage(hDestWnd, WM_COPYDATA, (int)this.Handle, ref cds);   
            }
        }
        
        /// <summary>
        /// Handles WM_COPYDATA here and passes every other message to the base class; any incoming
        /// copy-data message counts as a sign of life from the player.
        /// </summary>
        protected override void DefWndProc(ref System.Windows.Forms.Message m)
        {
            COPYDATASTRUCT mystr = new COPYDATASTRUCT();
            System.Type mytype;

            switch (m.Msg)
            {
                case WM_COPYDATA:
                    mystr = (COPYDATASTRUCT)m.GetLParam(mytype = mystr.GetType());
                    ReceiveProcessMessage = mystr.lpData;
                    HeartTime = DateTime.Now;
                    break;

                default:
                    base.DefWndProc(ref m);
                    break;
            }
        }

        /// <summary>
        /// 系统守护服务执行过程
        /// </summary>
        void timer1_Tick(object sender, EventArgs e)
        {
            // The timer is stopped while the tick works, because heartbeat and FTP calls can take
            // longer than the one-second interval, and it is restarted at the end.
            timer1.Enabled = false;

            DateTime dtNow = DateTime.Now;  //当前时间
            TimeSpan tsT = DateTime.Now.Subtract(startTime);
            string strLine;
            // Example: an uptime of 1 day 2:03:04 shows as "1天2小时3分钟4秒"; below one day the day
            // part is left out.
            if (tsT.Days >= 1)
                strLine = tsT.Days + "天";
            else
                strLine = "";
            strLine = strLine + string.Format("{0}小时{1}分钟{2}秒", tsT.Hours, tsT.Minutes, tsT.Seconds);
            lblMsg.Text = string.Format("守护程序已持续运行：{0}", strLine);

            // Runs at most once every nJhStatus whole minutes; a status upload follows each
            // heartbeat, whatever its result.
            if (config.bJhStatus && (dtNow.Ticks - TmChkStatu.Ticks) / 600000000 >= config.nJhStatus)
            {
                int nRet = Heartbeat();
                TmChkStatu = dtNow;
                ShowMyMessage("检查LspPro6运行状态，发送心跳消息。", 5);
                if (nRet < 0)
                {
                    if (config.LspPath.Equals(string.Empty))
                    {
                        ShowMyMessage("播放器路径没有设置，请设置。", 0);
                    }
                    else
                    {
                        ShowMyMessage(string.Format("播放器路径设置错误！{0} 文件不存在。请重新设置。", config.LspPath), 0);
                    }
                }
                else if(nRet == 1)
                    ShowMyMessage("成功启动LspPro6。", 4);
                else if(nRet == 2)
                    ShowMyMessage("已重新启动LspPro6。", 4);
                else if(nRet == 3)
                    ShowMyMessage("LspPro6运行正常。", 3);

                SendStatusToFtp();
            }

            if (config.nJhUpdate > 0 && CheckUpdateTime(config.JhUpdate))
            {
                CheckNewPrg();
            }

            //清除垃圾文件
            if (config.nJhClear > 0 && dtNow.Day != TmClear.Day && CheckUpdateTime(config.JhClear))
            {
                ShowMyMessage("清除垃圾文件成功。", 2);
                // Recording today closes the gate until the date changes or the settings dialog
                // resets it.
                TmClear = dtNow;
            }

            timer1.Enabled = true;
        }

        /// <summary>
        /// 判断当前时间是否应该检查
        /// /updMin|间隔分钟|0-只按间隔时间不判断具体时间；1-判断具体时间
        /// /updDay|每周的日期值（二进制）|检查时间
        /// /updWeek|每周几（0-6)|检查时间
        /// /updMon|几日(1-31)|检查时间
        /// /clrDay|每周的日期值（二进制）|
        /// /clrWeek|每周几（0-6)|
        /// /clrMon|几日(1-31)|
        /// </summary>
        /// <param name="strUpd"></param>
        /// <returns></returns>
        bool CheckUpdateTime(string strUpd)
        {
            DateTime dtNow = DateTime.Now;
            bool b = false;
            // The rule is "mode|value|time". The first field picks the mode, and a missing field
            // or a non-numeric value throws from indexing or Parse.
            string[] ss = strUpd.Split('|');
            if (ss.Length == 0) return false;

            switch (ss[0])
            {
                case "updMin":
                    int nInterval = int.Parse(ss[1]);  //间隔分钟
                    int nSecond = int.Parse(ss[2]);    //是否具备精确时间

                    // 600000000 ticks is one minute, so a nonzero third field compares the
                    // interval in whole hours and zero compares it in whole minutes. Example:
                    // "updMin|30|0" is due 30 minutes after TmUpdate.
                    if (nSecond != 0)
                    {
                        b = (dtNow.Ticks - TmUpdate.Ticks) / 600000000/60 >= nInterval;
                    }
                    else
                    {
                        b = (dtNow.Ticks - TmUpdate.Ticks) / 600000000 >= nInterval;
                    }
                    if (b) TmUpdate = dtNow;

                    break;
                case "updDay":
                    uint nDays = uint.Parse(ss[1]); //每周的几天
                    uint nDay = (uint)dtNow.DayOfWeek;
                    // Bit n of the mask stands for DayOfWeek n, with Sunday = 0. Example:
                    // "updDay|62|8:30:00" has 62 = 0111110 binary, Monday to Friday; on a Monday
                    // the bit is 1<<1 = 2, 62 & 2 = 2, and the rule passes only when the clock
                    // string is exactly "8:30:00".
                    nDay = 1U << (int)nDay;
                    if ((nDays & nDay) == nDay)
                    {
                        // An exact match of the H:mm:ss string, with no leading zero on the hour,
                        // so the rule passes only during that one second.
                        b = dtNow.ToString("H:mm:ss").Equals(ss[2]);
                    }
                    else
                        b = false;
                    break;
                case "updWeek":
                    nDays = uint.Parse(ss[1]); //每周的哪天
                    nDay = (uint)dtNow.DayOfWeek;

                    if (nDays == nDay)
                    {
                        b = dtNow.ToString("H:mm:ss").Equals(ss[2]);
                    }
                    else
                        b = false;
                    break;
                case "updMon":
                    nDays = (uint)int.Parse(ss[1]); //每月的几号(1-31)
                    nDay = (uint)dtNow.Day;
                    if (nDays == nDay)
                    {
                        b = dtNow.ToString("H:mm:ss").Equals(ss[2]);
                    }
                    else
                        b = false;
                    break;
                //清除垃圾判断
                case "clrDay":
                    nDays = uint.Parse(ss[1]); //每周的几天
                    nDay = (uint)dtNow.DayOfWeek;
                    nDay = 1U << (int)nDay;
                    b = ((nDays & nDay) == nDay);
                    break;
                case "clrWeek":
                    nDays = uint.Parse(ss[1]); //每周的哪天
                    nDay = (uint)dtNow.DayOfWeek;
                    b = (nDays == nDay);
                    break;
                case "clrMon":
                    nDays = (uint)int.Parse(ss[1]); //每月的几号(1-31)
                    nDay = (uint)dtNow.Day;
                    b = (nDays == nDay);
                    break;
                default:
                    b = false;
                    break;
            }

            return b;
        }
        
        /// <summary>
        /// 在状态栏区域显示
        /// </summary>
        /// <param name="msg">需要显示的消息</param>
        /// <param name="nType">消息类型，0-错误（显示为：红色）、1-提示（显示为：蓝色）；2-示警（显示为：橙色）；3-正常（显示为：绿色）；4-重要（显示为：褐色）；5-一般（显示为：黑色）</param>
        void ShowMyMessage(string msg, int nType)
        {
            // The "type|text" form is parsed by lstbMsg_DrawItem for the colour and by
            // SendStatusToFtp for the text, so both expect the type before the first '|'.
            msg = DateTime.Now.ToString("【H:mm:ss】") + msg;
            
            lstbMsg.Items.Add(string.Format("{0}|{1}", nType, msg));
            // The log keeps at most 200 entries by dropping the oldest.
            if (lstbMsg.Items.Count > 200)
            {
                lstbMsg.Items.RemoveAt(0);
            }
            // The designer sets SelectionMode to None, which forbids selection; switching it to
            // One lets selecting the last entry scroll it into view.
            lstbMsg.SelectionMode = SelectionMode.One;
            lstbMsg.SelectedIndex = lstbMsg.Items.Count - 1;
        }
        
        void miConfig_Click(object sender, EventArgs e)
        {
            // The timer stays off while the modal dialog is open, so no tick reads config halfway
            // through an edit.
            timer1.Enabled = false;
            frmFtpGCfg frm = new frmFtpGCfg();
            try
            {
                frm.config = config;
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    config = frm.config;
                    Processor.SetOwner(config.grpName1);
                    Processor.SetRoot(config.LocalPath, false);
                }
            }
            finally
            {
                frm.Dispose();
            }

            // Runs even when the dialog is cancelled, rewriting the current settings.
            SaveCfg();

            // Moving the cleanup date back one day lets new cleanup settings take effect today.
            TmClear = DateTime.Now.AddDays(-1);
            timer1.Enabled = true;
        }
        
        /// <summary>
        /// Owner drawing: the type prefix picks the brush and only the text after '|' is painted,
        /// over the same background colour the list box uses.
        /// </summary>
        void lstbMsg_DrawItem(object sender, DrawItemEventArgs e)
        {
            Brush br = null;
            string line;
            ListBox lstb = sender as ListBox;
            if (e.Index > -1)
            {
                line = lstb.Items[e.Index].ToString();
                string[] ss = line.Split('|');
                if (ss.Length > 1)
                {
                    switch(ss[0])
                    {
                        case "0":
                            br = Brushes.Red;
                            break;
                        case "1":
                            br = Brushes.Blue;
                            break;
                        case "2":
                            br = Brushes.Orange;
                            break;
                        case "3":
                            br = Brushes.Green;
                            break;
                        case "4":
                            br = Brushes.Brown;
                            break;
                        default:
                            br = Brushes.Black;
                            break;
                    }
                    line = ss[1];
                }
                else
                    br = Brushes.Black;
                
                e.Graphics.FillRectangle(Brushes.LightGoldenrodYellow, e.Bounds);
                e.Graphics.DrawString(line, e.Font, br, e.Bounds);
            }
        }
        void frmFtpGMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            timer1.Enabled = false;
        }
        
        void miExit_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion
        
        #region 自定义方法
        /// <summary>
        /// 添加一行文本到文件。
        /// </summary>
        /// <param name="fs">打开的文件流</param>
        /// <param name="value">要写入的文字</param>
        static void AddText(FileStream fs, string value)
        {
            // GetBytes adds no byte-order mark, so each call appends only the raw UTF-8 bytes of
            // the text.
            byte[] info = new UTF8Encoding(true).GetBytes(value);
            
            fs.Write(info, 0, info.Length);
        }
        
        /// <summary>
        /// 发送各种状态到FTP服务器上
        /// </summary>
        /// <returns></returns>
        bool SendStatusToFtp()
        {
            //先生成状态文件
            string sDir = config.LocalPath + "Status";
            if (!Directory.Exists(sDir))
            {
                Directory.CreateDirectory(sDir);
            }
            
            // Example: LocalPath "D:\ftp\", groups "A" and "B" and screen "L1" give
            // D:\ftp\Status\A_B_L1_Status.txt; an empty second group drops its segment. LocalPath
            // is joined without a separator, so it needs a trailing backslash.
            string sFile = sDir + @"\" + config.grpName1 + "_";
            if (!config.grpName2.Equals(string.Empty))
            {
                sFile += config.grpName2 + "_";
            }
            sFile += config.LedName + "_Status.txt";
            string[] ss;
            FileStream fs = new FileStream(sFile, FileMode.Create, FileAccess.Write, FileShare.Read);
            try
            {
                // The file is rebuilt from the current log on each call, one line per entry
                // without the type prefix.
                foreach(var o in lstbMsg.Items)
                {
                    string line = (string)o;
                    ss = line.Split('|');
                    AddText(fs, ss[1] + "\r\n");
                }
            }
            finally
            {
                fs.Dispose();
            }
            
            // ushort.Parse throws if the stored port is not a number from 0 to 65535.
            Processor pro = new Processor(config.FtpHost, ushort.Parse(config.FtpPort), config.FtpUsr, config.FtpPsw, config.ftpEncoding);
            if (!pro.ftpConnected)
            {
                ShowMyMessage(string.Format("连接FTP服务器({0})失败！", config.FtpHost), 0);
                return false;
            }
            Processor.SetOwner(config.grpName1);
            
            bool b = pro.FtpSendLEDState(sFile);
            if(b)
                ShowMyMessage(string.Format("已成功连接FTP服务器({0})并发送状态文件！", config.FtpHost), 3);
            else
                ShowMyMessage(string.Format("向FTP服务器({0})发送状态文件失败！", config.FtpHost), 0);
            // The connection is stopped only after a successful connect; the failure path returns
            // before this line.
            pro.Stop();
            return b;
        }

        /// <summary>
        /// 检查是否有新的节目文件，如果有就下载
        /// </summary>
        /// <returns></returns>
        bool CheckNewPrg()
        {
            Processor pro = new Processor(config.FtpHost, ushort.Parse(config.FtpPort), config.FtpUsr, config.FtpPsw, config.ftpEncoding);
            if (!pro.ftpConnected)
            {
                ShowMyMessage(string.Format("连接FTP服务器({0})失败！", config.FtpHost), 0);
                return false;
            }
            
            Processor.SetOwner(config.grpName1);
            // Both callbacks feed SetProgress: OnTransfer sends total, value and message, while
            // the raw transfer event sends only the byte count.
            pro.OnTransfer += new MyProgress(SetProgress);
            pro._ftp.TransferProgress += new Rebex.Net.FtpTransferProgressEventHandler(TransferProgress);
            //Download lsp
            string filename = pro.FtpGetLsp(string.Format("{0}_{1}_{2}", config.grpName1, config.grpName2, config.LedName));
            // FtpGetLsp returns an empty string when there is no update, "Error" on failure, and
            // otherwise the path of the downloaded file, which is then handed to ReStartLspPro.
            if (filename.Equals(string.Empty))
            {
                ShowMyMessage("FTP服务器中没有更新的节目文件。", 1);
            }
            else if (filename.Equals("Error"))
            {
                ShowMyMessage("下载更新节目文件出错或者FTP服务器连接错误！", 0);
            }
            else
            {
                ShowMyMessage(string.Format("成功下载了新节目文件{0}！", Path.GetFileName(filename)), 1);
                ReStartLspPro(filename);
            }
            pro.Stop();
            // Returns true whenever the connection succeeded, even if the download reported an
            // error.
            return true;
        }
        
        /// <summary>
        /// 刷新传输进度条
        /// </summary>
        /// <param name="nTotal">总量</param>
        /// <param name="nValue">传输进度</param>
        /// <param name="sMsg">消息</param>
        public void SetProgress(long nTotal, long nValue, string sMsg)
        {
            // Non-positive totals and negative values keep the stored ones, so callers can update
            // just one of them.
            if (nTotal > 0)
            {
                nTranTotal = nTotal;
            }
            if (nValue >= 0)
            {
                nTranValue = nValue;
            }
            
            if (nTranTotal != 0)
            {
                // Example: total 2000 and value 500 give 500*100/2000 = 25. A value above the
                // total leaves the bar where it is.
                if (nTranValue <= nTranTotal)
                    progressBar1.Value = (int)(nTranValue * 100 / nTranTotal);
            }
            if (!sMsg.Equals(string.Empty))
            {
                ShowMyMessage(sMsg, 2);
            }
            // Repaints at once, so the bar and log show progress before control returns to the
            // message loop.
            this.Refresh();
        }
        /// <summary>
        /// 异步传输进度事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TransferProgress(object sender, Rebex.Net.FtpTransferProgressEventArgs e)
        {
            // Only the byte count changes; the stored total is passed back, and the empty message
            // adds no log line.
            nTranValue = e.BytesTransfered;
            String sMsg = "";
            SetProgress(nTranTotal, nTranValue, sMsg);
            System.Threading.Thread.Sleep(0);
        }
        #endregion
    }
}
