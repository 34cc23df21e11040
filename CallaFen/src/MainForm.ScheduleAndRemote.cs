/*
 * Runs the form's unattended work. LED windows are sized from the net device or from registry
 * values. The schedule timer compares the clock with the configured reboot, restart and
 * schedule-entry times, then either sends screen commands through Txc11.exe or plays, pauses and
 * stops on chosen LED windows. Each Txc11 command kills any running copy first, and the schedule
 * cases close the net device before the command and reopen it afterwards. StartConnet runs a
 * Processor loop on its own thread, whose handlers post work to the UI thread with BeginInvoke.
 * State queries and WM_COPYDATA messages refresh HeartTime, which Heartbeat uses to decide whether
 * to restart FtpGuarder; the rest are menu, video-position, tuner and clipboard handlers.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Diagnostics;
using GOGOStudio.Mpg123Library;
using ZTranslater;
using DirectShowLib;
using DShowNET.Device;
using Seatech.Maintenance;
using NetManager;
using Microsoft.Win32;

using Office = Microsoft.Office.Core;
using Excel = Microsoft.Office.Interop.Excel;

namespace CallaFen
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Applies the LED rectangle stored in net to _led, but only when it fits the desktop;
        /// otherwise _led keeps its current bounds.
        /// </summary>
        private void SetLedWindowVsNet()
        {
            // w is the sum of all screen widths, assuming screens side by side, and h is the
            // tallest screen. For example, two 1920x1080 screens give 3840 and 1080.
            int w = 0;
            int h = 0;
            foreach (Screen s in Screen.AllScreens)
            {
                w += s.Bounds.Width;
                h = Math.Max(h, s.Bounds.Height);
            }

            // Bounds are inclusive, so LedX may equal the total width. Width and height must each
            // be from 8 to 10000.
            if (net.LedX >= 0 && net.LedX <= w
                && net.LedY >= 0 && net.LedY <= h
                && net.LedWidth >= 8 && net.LedWidth <= 10000
                && net.LedHeight >= 8 && net.LedHeight <= 10000)
            {
                _led.Left = net.LedX;
                _led.Top = net.LedY;
                _led.Width = net.LedWidth;
                _led.Height = net.LedHeight;
            }
        }

        /// <summary>
        /// Sizes LED windows from the TXLED\TXC registry values. Accepted entries fill LEDs in
        /// order, and a window is added when the list is too short.
        /// </summary>
        private void SetLedWindowsVsReg()
        {
            // lc is the entry count read from the registry; i counts the accepted entries and is
            // the index of the next LEDWindow to fill.
            int lc = 0;
            int i = 0;

            // Any exception ends the loop silently. This includes a missing SOFTWARE key, a
            // non-string value and a non-numeric string. Windows filled before the failure keep
            // their new bounds.
            try
            {
                RegistryKey root = Registry.LocalMachine.OpenSubKey("SOFTWARE", false).OpenSubKey("TXLED\\TXC", false);
                if (root != null)
                {
                    lc = int.Parse((string)root.GetValue("lednum0", "0"));
                    for (int k = 0; k < lc; k++)
                    {
                        // Value names use a "0" prefix before the index: k = 0 reads "hubnum00"
                        // and "xled00", and k = 12 reads "hubnum012".
                        string sk = "0" + k.ToString();
                        int hub = int.Parse((string)root.GetValue("hubnum" + sk, "0"));
                        int x = int.Parse((string)root.GetValue("xled" + sk, "0"));
                        int y = int.Parse((string)root.GetValue("yled" + sk, "0"));
                        int w = int.Parse((string)root.GetValue("wled" + sk, "0"));
                        int h = int.Parse((string)root.GetValue("hled" + sk, "0"));

                        // An entry is used only if it has a hub and covers at least 1024 pixels.
                        // For example, 32x32 passes and 16x16 (256) is skipped.
                        if (hub > 0 &&
                            w * h >= 1024)
                        {
                            // Grows LEDs by one window when more entries are accepted than windows
                            // exist.
                            if (i > LEDs.Count - 1)
                            {
                                AddLEDWindow();
                            }

                            LEDWindow led = LEDs[i];
                            // Width and height are rounded up to a multiple of 16: 100 becomes
                            // 112, and 96 stays 96.
                            if ((w % 16) > 0) w = ((w / 16) + 1) * 16;
                            if ((h % 16) > 0) h = ((h / 16) + 1) * 16;
                            led.Left = x;
                            led.Top = y;
                            led.Width = w;
                            led.Height = h;
                            i++;
                        }
                    }
                    root.Close();
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// 定时器扫描
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timerSchedule_Tick(object sender, EventArgs e)
        {
            // The timer stays off while the tick runs, so a slow step cannot start another tick on
            // top of it; for example, TxSetLed may wait up to 10 s for Txc11. It is turned back on
            // only at the end.
            timerSchedule.Enabled = false;

            int iLed;

            DateTime dtSet = DateTime.Now;
            // Times are matched as exact strings to the second, with no leading zero on the hour
            // (for example "9:05:07"). A configured time fires only if a tick falls inside that
            // second.
            string sTime = dtSet.ToString("H:mm:ss");

            // Runs once per process. If ReadTxProp reports a clear flag dated today, the screen is
            // blanked through net and, when TxcComm is set, through Txc11.
            if (!txpropcheck)
            {
                txpropcheck = true;
                bool bTxClear = false;
                DateTime dtTxClear;

                if (ReadTxProp(out bTxClear, out dtTxClear))
                {
                    if (bTxClear)
                    {
                        if (dtTxClear.Date == dtSet.Date)
                        {
                            if (net != null)
                            {
                                net.LedClr(true);
                            }
                            if (TxcComm)
                            {
                                TxSetLed("-clr on");
                            }
                        }
                    }
                }

            }

            // 设备自动定时重启
            if (lspcfg.AutoReboot && lspcfg.RebootTime == sTime)
            {
                CloseAll();
                shoutdown.DoExitWin(2);
            }
            // 定时刷新程序
            else if (lspcfg.RestartDay && lspcfg.RestartTime == sTime)
            {
                CloseAll();
                Application.Restart();
            }
            else if (lspcfg.RestartOnTime)
            {
                // A tick is 100 ns, so 600,000,000 ticks make one minute. Integer division drops
                // partial minutes: 1439 min 59 s counts as 1439, so RestartMin 1440 waits one more
                // minute.
                long il = (dtSet.Ticks - dtStartTime.Ticks) / 600000000L;
                if (il >= lspcfg.RestartMin)
                {
                    CloseAll();
                    Application.Restart();
                }
            }

            CheckTxcStatus();

            if (lspcfg.EnableFtp)
            {
                // dtFtpRef is reset after each Heartbeat, so Heartbeat runs about every
                // FtpRefreshMin whole minutes.
                long im = (dtSet.Ticks - dtFtpRef.Ticks) / 600000000L;
                if (im >= lspcfg.FtpRefreshMin)
                {
                    Heartbeat();
                    dtFtpRef = DateTime.Now;
                }
            }

            // 定时开关
            if (lspcfg.EnabledSchedule)
            {
                DateTime dtFrom, dtTo;

                // DayOfWeek numbers Sunday 0 to Saturday 6, and the shift turns the day into one
                // bit. Wednesday (3) gives mask 8, so an entry runs on Wednesdays only if bit 8 is
                // set in uEnabledWeek.
                UInt32 iWeek = (UInt32)dtSet.DayOfWeek;
                iWeek = 1U << (int)iWeek;

                // An entry acts only when its run time equals the current second, its inclusive
                // date range holds (if bCheckDate) and today's bit is set (if bCheckWeek).
                foreach (MySchedule sc in SCHE)
                {
                    // 定时执行
                    if (sc.tmRun == sTime)
                    {
                        // Parsing happens only when tmRun matches; a dtFrom or dtTo that
                        // cannot be parsed skips this entry when the date range is checked.
                        bool bDatesOk = DateTime.TryParse(sc.dtFrom, out dtFrom)
                            & DateTime.TryParse(sc.dtTo, out dtTo);
                        if (!bDatesOk && sc.bCheckDate)
                            continue;

                        // Only the date parts are compared, so both end days are included.
                        if (!sc.bCheckDate
                            || ((dtFrom.Date <= dtSet.Date)
                                && (dtTo.Date >= dtSet.Date)))
                        {
                            if (!sc.bCheckWeek
                                || ((sc.uEnabledWeek & iWeek) == iWeek))
                            {
                                // Hardware cases share one pattern: close net, run Txc11 and wait
                                // for it to exit, reload hub data with GetTXHubData, then reopen
                                // net on lspcfg.NetDevice.
                                switch (sc.cmd)
                                {
                                    case SchCommand.scKaiping:
                                        net.close();
                                        TxSetLed("-on", true);
                                        net.GetTXHubData();
                                        net.open(lspcfg.NetDevice);
                                        break;
                                    case SchCommand.scGuanping:
                                        net.close();
                                        TxSetLed("-off", true);
                                        net.GetTXHubData();
                                        net.open(lspcfg.NetDevice);
                                        break;
                                    case SchCommand.scFanOn:
                                        net.close();
                                        // A Value with exactly one field names the fan: "2" sends
                                        // "-fan 2 on". Two or more fields, such as "1,2", send
                                        // "-fan all on".
                                        string[] sZiceng = sc.Value.Split(',');
                                        if (sZiceng.Length < 1)
                                            sZiceng.SetValue("1", 0);

                                        if (sZiceng.Length == 1)
                                            TxSetLed(string.Format("-fan {0} on", sZiceng[0]), true);
                                        else
                                            TxSetLed("-fan all on", true);

                                        net.GetTXHubData();
                                        net.open(lspcfg.NetDevice);
                                        break;
                                    case SchCommand.scFanOff:
                                        net.close();
                                        // Same field rule as the on case: one field names the fan,
                                        // and more than one sends "all".
                                        sZiceng = sc.Value.Split(',');
                                        if (sZiceng.Length < 1)
                                            sZiceng.SetValue("1", 0);

                                        if (sZiceng.Length == 1)
                                            TxSetLed(string.Format("-fan {0} off", sZiceng[0]), true);
                                        else
                                            TxSetLed("-fan all off", true);

                                        net.GetTXHubData();
                                        net.open(lspcfg.NetDevice);
                                        break;

                                    // All four labels share one body. The action is chosen by
                                    // comparing sc.CmdName with the ZjStr strings, not by sc.cmd.
                                    case SchCommand.scBofang:
                                    case SchCommand.scZanting:
                                    case SchCommand.scTingzhi:
                                    case SchCommand.scQianyiJiemu:

                                        // sLedId lists 1-based window numbers: "1,3" acts on
                                        // LEDs[0] and LEDs[2]. Blank and non-numeric fields are
                                        // skipped.
                                        string[] sBoard = sc.sLedId.Split(',');
                                        if (sBoard.Length < 1)
                                            sBoard.SetValue("1", 0);

                                        foreach (string sStr in sBoard)
                                        {
                                            if (sStr.Trim() == "")
                                                continue;

                                            try
                                            {
                                                iLed = int.Parse(sStr);
                                            }
                                            catch
                                            {
                                                // This continue moves to the next window number, not
                                                // the next schedule entry.
                                                continue;
                                            }

                                            // Both bounds are checked, so iLed must be from 1 to
                                            // LEDs.Count for LEDs[iLed - 1] to be used.
                                            if (iLed >= 1 && iLed <= LEDs.Count)
                                            {
                                                LEDWindow lw = LEDs[iLed - 1];
                                                // The window is made current before the menu
                                                // handlers below are called for it.
                                                SelectLEDWindow(lw);

                                                if (sc.CmdName == ZjStr.str_SchCmd_Play)
                                                {
                                                    if (File.Exists(sc.Value))
                                                    {
                                                        // The current file is remembered in LastFileName
                                                        // before the new one is loaded; the other
                                                        // ZjStr.strSch_QianYiJiemu branch reloads it.
                                                        LastFileName = lw.GetCurFileName();

                                                        StopMenu_Click(null, null);

                                                        // Opened for reading with read sharing, so this
                                                        // fails if another process holds the file open for
                                                        // writing.
                                                        FileStream fs = new FileStream(sc.Value, FileMode.Open
                                                            , FileAccess.Read, FileShare.Read);

                                                        try
                                                        {
                                                            lw.SetLED(XML_LED.Deserialize(fs) as LED);
                                                        }
                                                        catch (InvalidOperationException)
                                                        {
                                                            // On an XML that does not deserialize, this moves to
                                                            // the next window number. Playback has already been
                                                            // stopped, and the window's file name and playback
                                                            // are left unchanged.
                                                            continue;
                                                        }
                                                        finally
                                                        {
                                                            fs.Dispose();
                                                        }
                                                        lw.SetCurFileName(sc.Value);

                                                        OpenLED();
                                                        PlayMenu_Click(null, null);
                                                    }
                                                }
                                                else if (sc.CmdName == ZjStr.strSch_QianYiJiemu)
                                                {
                                                    // Reloads and plays LastFileName on this window.
                                                    // LastFileName itself is not changed, so running
                                                    // this again loads the same file.
                                                    if (!string.IsNullOrEmpty(LastFileName) && File.Exists(LastFileName))
                                                    {
                                                        StopMenu_Click(null, null);

                                                        FileStream fs = new FileStream(LastFileName, FileMode.Open
                                                            , FileAccess.Read, FileShare.Read);

                                                        try
                                                        {
                                                            lw.SetLED(XML_LED.Deserialize(fs) as LED);
                                                        }
                                                        catch (InvalidOperationException)
                                                        {
                                                            continue;
                                                        }
                                                        finally
                                                        {
                                                            fs.Dispose();
                                                        }
                                                        lw.SetCurFileName(LastFileName);

                                                        OpenLED();
                                                        PlayMenu_Click(null, null);
                                                    }
                                                }
                                                else if (sc.CmdName == ZjStr.str_SchCmd_Pause)
                                                {
                                                    PauseMenuItem_Click(null, null);
                                                }
                                                else if (sc.CmdName == ZjStr.str_SchCmd_Stop)
                                                {
                                                    StopMenu_Click(null, null);
                                                }
                                            }
                                        }
                                        break;

                                    // 亮度
                                    case SchCommand.scLiangdu:
                                        // continue inside the switch moves on to the next schedule
                                        // entry, so an empty Value skips it.
                                        if (sc.Value.Equals(string.Empty))
                                            continue;

                                        try
                                        {
                                            // Parsing happens before net is closed, so a value
                                            // outside 0 to 255 leaves net open; the empty catch
                                            // hides this. The call waits up to 10 s for Txc11 to
                                            // finish.
                                            byte iBright = byte.Parse(sc.Value);
                                            net.close();
                                            TxSetLed(string.Format("-bri {0}", iBright), true);
                                            net.GetTXHubData();
                                            net.open(lspcfg.NetDevice);
                                        }
                                        catch (Exception)
                                        {
                                        }
                                        break;
                                    // 对比度
                                    case SchCommand.scDuibidu:
                                        if (sc.Value.Equals(string.Empty))
                                            continue;

                                        try
                                        {
                                            // Gamma is sent as ten times the value, truncated:
                                            // "2.2" gives "-gamma 22". float.Parse uses the
                                            // current culture's decimal separator.
                                            float fGamma = float.Parse(sc.Value);
                                            net.close();
                                            TxSetLed(string.Format("-gamma {0}", (int)(fGamma * 10)), true);
                                            net.GetTXHubData();
                                            net.open(lspcfg.NetDevice);
                                        }
                                        catch (Exception)
                                        {
                                        }
                                        break;
                                    //色温
                                    case SchCommand.scSewen:
                                        if (sc.Value.Equals(string.Empty))
                                            continue;

                                        try
                                        {
                                            string sSewen = sc.Value;
                                            // Value must hold red, green and blue bytes, such as
                                            // "255,200,180", which sends "-red 255 -green 200
                                            // -blue 180". Fewer than three fields skip the entry,
                                            // fields past the third are ignored, and a value over
                                            // 255 throws into the empty catch before net is
                                            // closed.
                                            string[] sRgb = sSewen.Split(",".ToCharArray());
                                            if (sRgb.Length < 3)
                                                continue;

                                            byte iRed = byte.Parse(sRgb[0]);
                                            byte iGreen = byte.Parse(sRgb[1]);
                                            byte iBlue = byte.Parse(sRgb[2]);

                                            net.close();
                                            TxSetLed(string.Format("-red {0} -green {1} -blue {2}", iRed, iGreen, iBlue), true);
                                            net.GetTXHubData();
                                            net.open(lspcfg.NetDevice);
                                        }
                                        catch (Exception)
                                        {
                                        }
                                        break;
                                    case SchCommand.scQingping:
                                        // In these two cases net may be null. Only the Txc11
                                        // command then runs, and the close and reopen are skipped.
                                        if (net != null)
                                            net.close();
                                        TxSetLed("-clr on", true);
                                        if (net != null)
                                        {
                                            net.GetTXHubData();
                                            net.open(lspcfg.NetDevice);
                                        }
                                        break;
                                    case SchCommand.scQpHuifu:
                                        if (net != null)
                                            net.close();
                                        TxSetLed("-clr off", true);
                                        if (net != null)
                                        {
                                            net.GetTXHubData();
                                            net.open(lspcfg.NetDevice);
                                        }
                                            break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                }
            }

            timerSchedule.Enabled = true;
        }

        /// <summary>
        /// A numeric parameter such as "3" resumes playback through NetPlay, and the parsed number
        /// is not used. Any other text is kept in net_lsp as a file to open and play.
        /// </summary>
        private void PlayHandler(object param)
        {
            try
            {
                int.Parse(param.ToString());
                // BeginInvoke runs the playback call on the UI thread and returns without waiting
                // for it.
                this.BeginInvoke(new InvokeDelegate(NetPlay));
            }
            catch (Exception)
            {
                net_lsp = param.ToString();
                this.BeginInvoke(new InvokeDelegate(OpenPlayLED));
            }
        }

        /// <summary>
        /// NetStop, NetPlay and NetPause run on the UI thread through BeginInvoke and forward to
        /// the matching menu handlers.
        /// </summary>
        private void NetStop()
        {
            StopMenu_Click(null, null);
        }

        private void NetPlay()
        {
            PlayMenu_Click(null, null);
        }

        private void NetPause()
        {
            PauseMenuItem_Click(null, null);
        }

        /// <summary>
        /// The parameter is ignored; the handler only queues the UI-thread action.
        /// </summary>
        private void StopHandler(object param)
        {
            this.BeginInvoke(new InvokeDelegate(NetStop));
        }

        private void PauseHandler(object param)
        {
            this.BeginInvoke(new InvokeDelegate(NetPause));
        }

        private void StateHandler(object param)
        {
            // Every state query counts as a sign of life, and Heartbeat uses HeartTime to decide
            // whether FtpGuarder must be restarted.
            HeartTime = System.DateTime.Now;
            // 暂停时 Playing 仍为 true, 故先看 Pauseing
            if (_led.Pauseing)
                processor.Write("paused");
            else if (_led.Playing)
                processor.Write("playing");
            else
                processor.Write("stopped");
        }

        /// <summary>
        /// Builds a location name, wires the handlers into a Processor, connects, then runs
        /// processor.Doing on a new thread.
        /// </summary>
        private void StartConnet()
        {
            string location = "";
            // Group and name are joined with no separator: group "A" and name "B" give "AB", and
            // either one alone is used as it is.
            if (!lspcfg.LedGroup.Trim().Equals(string.Empty)) location = lspcfg.LedGroup.Trim();
            if (!lspcfg.LedName.Trim().Equals(string.Empty))
            {
                if (location.Equals(string.Empty)) location = lspcfg.LedName.Trim();
                else location += lspcfg.LedName.Trim();
            }
            // ushort.Parse throws if ServerPort is not a number from 0 to 65535.
            processor = new Processor(location, lspcfg.ServerIP, ushort.Parse(lspcfg.ServerPort));
            // Handlers are set before Connect and before the thread starts, so no command can
            // arrive before a handler exists.
            processor.PlayHandler = new NetHandler(PlayHandler);
            processor.StopHandler = new NetHandler(StopHandler);
            processor.PauseHandler = new NetHandler(PauseHandler);
            processor.StateHandler = new NetHandler(StateHandler);
            processor.Connect();
            net_thread = new Thread(new ThreadStart(processor.Doing));
            net_thread.Start();
        }

        /// <summary>
        /// Starts FtpGuarder.exe from the startup folder when none is running. When a copy runs but
        /// HeartTime is stale, the first copy is killed and the program restarted.
        /// </summary>
        private void Heartbeat()
        {
            Process[] plist = Process.GetProcessesByName("FtpGuarder");
            Process p = null;
            // A start failure, such as a missing exe, is caught and ignored, and HeartTime is left
            // unchanged.
            if (plist.Length == 0)
            {
                p = new Process();
                try
                {
                    p.StartInfo.FileName = Application.StartupPath + "\\FtpGuarder.exe";
                    p.Start();
                    HeartTime = System.DateTime.Now;
                }
                catch
                {
                    p = null;
                }
            }
            else if ((System.DateTime.Now.Ticks - HeartTime.Ticks) / 600000000L > lspcfg.FtpRefreshMin + 1)
            {
                p = plist[0];
                try
                {
                    p.Kill();
                    p.StartInfo.FileName = Application.StartupPath + "\\FtpGuarder.exe";
                    p.Start();
                    HeartTime = System.DateTime.Now;
                }
                catch
                {
                    p = null;
                }
            }
            else
                p = plist[0];
        }

        /// <summary>
        /// 发送消息给某程序
        /// </summary>
        /// <param name="sMessage">消息内容</param>
        /// <param name="hDestWnd">目的窗口句柄</param>
        /// <param name="dwData">自定义数据</param>
        private void SendMessageToAnotherProcess(string sMessage, IntPtr hDestWnd, int dwData)
        {
            // A zero handle sends nothing. SendMessage blocks until the target window has handled
            // the message.
            if (hDestWnd != IntPtr.Zero)
            {
                // cbData counts the message's bytes in the system default ANSI code page, plus one
                // for a terminating zero.
                byte[] SendBytes = System.Text.Encoding.Default.GetBytes(sMessage);
                int SendBytesLong = SendBytes.Length;

                COPYDATASTRUCT WMCopyMsg;
                WMCopyMsg.dwData = (IntPtr)dwData;
                WMCopyMsg.lpData = sMessage;
                WMCopyMsg.cbData = SendBytesLong + 1;

                SendMessage(hDestWnd, WM_COPYDATA, 0, ref WMCopyMsg);
            }
        }

        /// <summary>
        /// 获取幕布大小
        /// </summary>
        public void GetCapSize()
        {
            // With no windows, the earlier CAP_WIDTH and CAP_HEIGHT are kept.
            if (LEDs == null || LEDs.Count == 0)
                return;

            CAP_WIDTH = 0;
            CAP_HEIGHT = 0;

            int w, h;
            // Width and height maxima are taken separately: windows of 256x64 and 128x128 give
            // 256x128.
            foreach (LEDWindow lw in LEDs)
            {
                w = lw.Width;
                h = lw.Height;

                if (w > CAP_WIDTH)
                    CAP_WIDTH = w;
                if (h > CAP_HEIGHT)
                    CAP_HEIGHT = h;
            }
        }

        protected override void DefWndProc(ref System.Windows.Forms.Message m)
        {
            COPYDATASTRUCT mycds;

            int nmsg = m.Msg;
            switch (nmsg)
            {
                // Stores the received text, marks a heartbeat, then sends the same structure back
                // to the window whose handle arrived in WParam, with this form's handle as its
                // wParam.
                case WM_COPYDATA:
                    mycds = new COPYDATASTRUCT();
                    Type mytype = mycds.GetType();

                    mycds = (COPYDATASTRUCT)m.GetLParam(mytype);

                    ReceiveProcessMessage = mycds.lpData;

                    HeartTime = System.DateTime.Now;

                    //将消息传回去
                    IntPtr ipHandle = m.WParam;
                    SendMessage(ipHandle, WM_COPYDATA, (int)this.Handle, ref mycds);
                    break;

                // When the net send option is on, the hub data is reloaded by closing and
                // reopening net.
                case WM_TXCHANGED:  // txled配置改变
                    if (lspcfg.EnableNetSend)
                    {
                        net.close();
                        net.GetTXHubData();
                        net.open(lspcfg.NetDevice);
                    }
                    break;

                // While the test form has a handle, key messages are reflected to it. They are not
                // passed to base.DefWndProc in either case.
                case (int)Msgs.WM_KEYDOWN:
                case (int)Msgs.WM_KEYUP:
                    if (txtest != null && txtest.GetTestFormHandle() != IntPtr.Zero)
                    {
                        ReflectMessage(txtest.GetTestFormHandle(), ref m);
                    }
                    break;

                default:
                    base.DefWndProc(ref m);
                    break;
            }
        }
        #region Office Interop

        /// <summary>
        /// The page size is given in points. Word opens a blank document with zero margins, gutter,
        /// header and footer distance, so the page is exactly the LED size.
        /// </summary>
        private void OpenWordInFixSize(float fWidthIn, float fHeightIn)
        {
            object oMissing = "";
            object oFalse = (object)false;
            object oTrue = (object)true;
            object oNewTemplate = global::Microsoft.Office.Interop.Word.WdNewDocumentType.wdNewBlankDocument;
            // Any failure, such as Word not being installed, is swallowed and nothing opens.
            try
            {
                Microsoft.Office.Interop.Word.ApplicationClass wApp = new Microsoft.Office.Interop.Word.ApplicationClass();
                wApp.Documents.Add(ref oMissing, ref oFalse, ref oNewTemplate, ref oTrue);
                Microsoft.Office.Interop.Word.Document docu = wApp.ActiveDocument;

                docu.PageSetup.TopMargin = 0;
                docu.PageSetup.LeftMargin = 0;
                docu.PageSetup.RightMargin = 0;
                docu.PageSetup.BottomMargin = 0;

                docu.PageSetup.Gutter = 0;
                docu.PageSetup.HeaderDistance = 0;
                docu.PageSetup.FooterDistance = 0;

                docu.PageSetup.PageHeight = fHeightIn;
                docu.PageSetup.PageWidth = fWidthIn;

                wApp.Visible = true;
            }
            catch (Exception)
            {
            }
        }

        private void miTool_Word_Click(object sender, EventArgs e)
        {
            // Converts pixels to points, assuming 96 dpi: 960 px becomes 960 / 96 * 72 = 720 pt.
            float fDpi = 96.0f;
            float fW = (float)_led.Width / fDpi * 72.0f;
            float fH = (float)_led.Height / fDpi * 72.0f;
            OpenWordInFixSize(fW, fH);
        }

        private void miTool_Excel_Click(object sender, EventArgs e)
        {
            object oMissing = "";
            // Opens a new workbook in a visible Excel; failures are swallowed.
            try
            {
                Excel.ApplicationClass xApp = new Excel.ApplicationClass();//创建Excel对象
                xApp.Workbooks.Add(oMissing); //创建WorkBook
                xApp.Visible = true;
            }
            catch (Exception)
            {
            }
        }
        #endregion

        private void miTool_Paint_Click(object sender, EventArgs e)
        {
            Process.Start("mspaint.exe");
        }

        private void miTool_Notepad_Click(object sender, EventArgs e)
        {
            Process.Start("notepad.exe");
        }

        private void miTool_Calc_Click(object sender, EventArgs e)
        {
            Process.Start("calc.exe");
        }

        /// <summary>
        /// These launchers start an exe from the startup folder only if the file exists and no
        /// process with that name is running.
        /// </summary>
        private void miRemoteLed_Click(object sender, EventArgs e)
        {
            if (File.Exists(Application.StartupPath + "\\TxLEDServer.exe"))
            {
                Process[] plist = Process.GetProcessesByName("TxLEDServer");
                if (plist.Length == 0)
                {
                    Process p = new Process();
                    p.StartInfo.FileName = Application.StartupPath + "\\TxLEDServer.exe";
                    p.Start();
                }
            }
        }

        private void miTxc09_Click(object sender, EventArgs e)
        {
            if (File.Exists(Application.StartupPath + "\\Txc09.exe"))
            {
                Process[] plist = Process.GetProcessesByName("Txc09");
                if (plist.Length == 0)
                {
                    Process p = new Process();
                    p.StartInfo.FileName = Application.StartupPath + "\\Txc09.exe";
                    p.Start();
                }
            }
        }

        private void 版屏控ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // With the net send option on, the player is moved to the top-left corner of the
            // desktop before Txc11 is started.
            if (lspcfg.EnableNetSend)
            {
                if(_led != null)
                {
                    _led.GetPlayer().Left = 0;
                    _led.GetPlayer().Top = 0;
                }
            }

            if (File.Exists(Application.StartupPath + "\\Txc11.exe"))
            {
                Process[] plist = Process.GetProcessesByName("Txc11");
                if (plist.Length == 0)
                {
                    Process p = new Process();
                    p.StartInfo.FileName = Application.StartupPath + "\\Txc11.exe";
                    p.Start();
                }
            }
        }

        /// <summary>
        /// Does not wait for Txc11 to exit.
        /// </summary>
        public void TxSetLed(string sCmd)
        {
            TxSetLed(sCmd, false);
        }

        /// <summary>
        /// Does nothing if Txc11.exe is missing from the startup folder.
        /// </summary>
        public void TxSetLed(string sCmd, bool bWaitExit)
        {
            string sExe = "\\Txc11.exe";
            string sPrc = "Txc11";

            if (File.Exists(Application.StartupPath + sExe))
            {
                // Every running Txc11 is killed first, so only the copy started with these
                // arguments runs.
                Process[] plist = Process.GetProcessesByName(sPrc);
                foreach (Process p in plist)
                {
                    p.Kill();
                }

                Process pp = new Process();
                pp.StartInfo.FileName = Application.StartupPath + sExe;
                pp.StartInfo.Arguments = sCmd;
                pp.Start();

                // Waits at most 10 s; after that the caller continues while Txc11 may still be
                // running.
                if (bWaitExit)
                    pp.WaitForExit(10000);
            }
        }

        /// <summary>
        /// Fills the colour dialog with the hub's current values and, on OK, sends only the changed
        /// ones through Txc11.
        /// </summary>
        private void miLedColor_Click(object sender, EventArgs e)
        {
            // Loads current values first, so the changes below are measured against the hub's real
            // state.
            net.GetTXHubData();

            TxLEDColor tlc = new TxLEDColor();
            try
            {
                tlc.nBright = net.txBright;
                tlc.nGamma = net.txGamma;
                tlc.nRed = net.txRed;
                tlc.nGreen = net.txGreen;
                tlc.nBlue = net.txBlue;

                if (tlc.ShowDialog() == DialogResult.OK)
                {
                    // net is closed on OK even when nothing changed, and always reopened below.
                    net.close();

                    string sCmd = "";
                    // Each changed field adds one option, and fields after the first add a leading
                    // space. Brightness 128 to 200 alone gives "-bri 200"; gamma alone gives "
                    // -gamma 22".
                    if (tlc.nBright != net.txBright)
                        sCmd += string.Format("-bri {0}", tlc.nBright);
                    if (tlc.nGamma != net.txGamma)
                        sCmd += string.Format(" -gamma {0}", tlc.nGamma);
                    if (tlc.nRed != net.txRed)
                        sCmd += string.Format(" -red {0}", tlc.nRed);
                    if (tlc.nGreen != net.txGreen)
                        sCmd += string.Format(" -green {0}", tlc.nGreen);
                    if (tlc.nBlue != net.txBlue)
                        sCmd += string.Format(" -blue {0}", tlc.nBlue);

                    if (!string.IsNullOrEmpty(sCmd))
                    {
                        TxSetLed(sCmd,true);
                        net.GetTXHubData();
                    }
                    net.open(lspcfg.NetDevice);
                }
            }
            finally
            {
                tlc.Dispose();
            }

        }

        private void cbbAudioDev_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void trc_CurrentPos_MouseDown(object sender, MouseEventArgs e)
        {
            // While the flag is set, Scroll moves the playback position; the item is paused during
            // the drag.
            bVideoPosSet = true;
            FileItem fi = Selected as FileItem;
            if (fi != null)
            {
                fi.Pause();
            }
        }

        private void trc_CurrentPos_MouseUp(object sender, MouseEventArgs e)
        {
            // Ends the drag and resumes the item from its new position.
            bVideoPosSet = false;

            FileItem fi = Selected as FileItem;
            if (fi != null)
            {
                fi.Play();
            }
        }

        /// <summary>
        /// 快进
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void trc_CurrentPos_Scroll(object sender, EventArgs e)
        {
            // Scroll events outside a mouse drag are ignored.
            if (!bVideoPosSet)
            {
                return;
            }

            FileItem fi = Selected as FileItem;
            if (fi != null)
            {
                MediaFileItem mi = fi.Items[FileList.SelectedIndex] as MediaFileItem;
                if (mi != null)
                {
                    // The track bar counts seconds and the position uses 100 ns units: value 90
                    // gives 900,000,000.
                    mi.LCurrentPos = trc_CurrentPos.Value * 10000000L;
                    mi.SetCurrentPos(mi.LCurrentPos);
                }
            }

            return;
        }

        private void btnSetStartPos_Click(object sender, EventArgs e)
        {
            FileItem fi = Selected as FileItem;
            if (fi != null)
            {
                MediaFileItem mi = fi.Items[FileList.SelectedIndex] as MediaFileItem;
                if (mi != null)
                {
                    // LCurrentPos is the position last set by dragging the track bar.
                    mi.StartPos = mi.LCurrentPos;
                    lblVideoPlaySec.Text = mi.PlayRangeStr();
                }
            }
        }

        private void btnSetEndPos_Click(object sender, EventArgs e)
        {
            FileItem fi = Selected as FileItem;
            if (fi != null)
            {
                MediaFileItem mi = fi.Items[FileList.SelectedIndex] as MediaFileItem;
                if (mi != null)
                {
                    mi.EndPos = mi.LCurrentPos;
                    lblVideoPlaySec.Text = mi.PlayRangeStr();
                }
            }
        }

        private void button3_Click(object sender, EventArgs e)
        {
            FileItem fi = Selected as FileItem;
            if (fi != null)
            {
                MediaFileItem mi = fi.Items[FileList.SelectedIndex] as MediaFileItem;
                if (mi != null)
                {
                    // Resets the play range to the whole video, from 0 to its length.
                    mi.StartPos = 0L;
                    mi.EndPos = mi.GetVideoLen();
                    lblVideoPlaySec.Text = mi.PlayRangeStr();
                }
            }
        }

        private void btnBackDisplay_Click(object sender, EventArgs e)
        {
            // btnBackDisplay and miBackPlay hold the same setting; the menu handler copies its
            // state into the button.
            _led.bBackPlay = btnBackDisplay.Checked;
        }

        private void miBackPlay_Click(object sender, EventArgs e)
        {
            btnBackDisplay.Checked = miBackPlay.Checked;
            _led.bBackPlay = btnBackDisplay.Checked;
        }

        /// <summary>
        /// 复制选中的对象到剪粘板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCopyItem_Click(object sender, EventArgs e)
        {
            // The selected tree node's page or play item is serialized to XML and placed on the
            // clipboard under "mypage" or "myitem". ClipDataFmt records which (0 page, 1 item) for
            // the paste handler.
            if (PageList.SelectedNode != null)
            {
                Clipboard.Clear();

                // 将page放入剪粘板
                Page page = PageList.SelectedNode.Tag as Page;
                if (page != null)
                {
                    XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(Page));
                    MemoryStream ms = new System.IO.MemoryStream();

                    ser.Serialize(ms, page);
                    // The stream is closed after SetData, and the paste handler copies its bytes
                    // into a new stream before reading.
                    Clipboard.SetData(System.Windows.Forms.DataFormats.GetFormat("mypage").Name, ms);

                    ms.Close();
                    ClipDataFmt = 0;
                }

                PlayItem item = PageList.SelectedNode.Tag as PlayItem;
                if (item != null)
                {
                    XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(PlayItem));
                    MemoryStream ms = new System.IO.MemoryStream();

                    ser.Serialize(ms, item);
                    Clipboard.SetData(System.Windows.Forms.DataFormats.GetFormat("myitem").Name, ms);

                    ms.Close();
                    ClipDataFmt = 1;
                }

                // Paste is enabled whenever a node is selected, even if its tag is neither a page
                // nor an item.
                btnPasteItem.Enabled = true;
            }
        }

        /// <summary>
        /// 从剪粘板中放置对象
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPasteItem_Click(object sender, EventArgs e)
        {
            // A negative ClipDataFmt means nothing has been copied yet.
            if (ClipDataFmt < 0)
            {
                return;
            }

            IDataObject data = Clipboard.GetDataObject();
            if (data == null)
            {
                return;
            }

            // 放置page
            if (ClipDataFmt == 0 && data.GetDataPresent("mypage"))
            {
                MemoryStream ms = (System.IO.MemoryStream)data.GetData("mypage");
                XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(Page));
                // Mono 的剪贴板返回复制时已关闭的同一个流, 这里按其内容另建一个流来读
                Page page = (Page)ser.Deserialize(new MemoryStream(ms.ToArray()));
                ms.Close();

                if (page != null)
                {
                    // The name gets "(Copy)", and the page is attached to this form and the player
                    // before it is added to the LED and the tree.
                    page.Name = page.Name + "(Copy)";
                    page.SetForm(this, _led.GetPlayer());
                    _led.GetLED().Pages.Add(page);
                    page.AddToTree(PageList, false, false);
                    OpenLED();
                    this.Select(page);
                }
            }

            // 放置playitem
            if (ClipDataFmt == 1 && data.GetDataPresent("myitem"))
            {
                MemoryStream ms = (System.IO.MemoryStream)data.GetData("myitem");
                XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(PlayItem));
                PlayItem item = (PlayItem)ser.Deserialize(new MemoryStream(ms.ToArray()));
                ms.Close();

                // An item is pasted only into the current page; with no current page it is
                // dropped.
                if (item != null && _led.GetCurrentPage() != null)
                {
                    item.Name = item.Name + "(Copy)";

                    _led.GetCurrentPage().AddPlayItem(item);
                    _led.GetCurrentPage().BindItem(item, false);
                    _led.GetCurrentPage().SetItemState(false);
                    item.Show();
                }
            }

            // Clearing the clipboard and disabling the button allow each copy to be pasted once.
            Clipboard.Clear();
            btnPasteItem.Enabled = false;
        }

        /// <summary>
        /// 设置定时文字项目
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSetZzsj_Click(object sender, EventArgs e)
        {
            // Edits the two times of the selected TimerItem; other selections do nothing.
            TimerItem timeItem = Selected as TimerItem;
            if (timeItem == null)
            {
                return;
            }

            frmZzsj frmsj = new frmZzsj();
            try
            {
                // A stored time outside the picker's allowed range makes the assignment throw, and
                // both pickers then fall back to now.
                try
                {
                    frmsj.dtpTw.Value = timeItem.twTime;
                    frmsj.dtpZz.Value = timeItem.zzTime;
                }
                catch
                {
                    frmsj.dtpTw.Value = frmsj.dtpZz.Value = System.DateTime.Now;
                }
                // The times are written back only on OK; Cancel keeps the old ones.
                if (frmsj.ShowDialog() == DialogResult.OK)
                {
                    timeItem.twTime = frmsj.dtpTw.Value;
                    timeItem.zzTime = frmsj.dtpZz.Value;
                }
            }
            finally
            {
                frmsj.Dispose();
            }

        }

        private void cbbVideoSrc_SelectedIndexChanged(object sender, EventArgs e)
        {
            VideoInputItem vi = Selected as VideoInputItem;
            if (vi != null)
            {
                vi.VideoSrcIndex = cbbVideoSrc.SelectedIndex;

                cbbTvChannel.Items.Clear();

                // Only the source named "Video Tuner" enables channel choice and auto tune.
                if (cbbVideoSrc.Text == "Video Tuner")
                {
                    int imin;
                    int imax;
                    vi.GetChannelMinMax(out imin, out imax);
                    // Channels run from min to max inclusive (1 to 69 gives 69 entries). If either
                    // bound is 0, the list stays empty.
                    if (imin != 0 && imax != 0)
                    {
                        for (int i = imin; i <= imax; i++)
                            cbbTvChannel.Items.Add(i.ToString());

                        // The stored channel is selected only when it lies in the range.
                        if (vi.TvIndex >= imin && vi.TvIndex <= imax)
                        {
                            cbbTvChannel.SelectedIndex = cbbTvChannel.Items.IndexOf(vi.TvIndex.ToString());
                        }
                    }

                    btnAutoTune.Enabled = true;
                    cbbTvChannel.Enabled = true;
                }
                else
                {
                    btnAutoTune.Enabled = false;
                    cbbTvChannel.Enabled = false;
                }
            }
        }

        private void cbbAudioSrc_SelectedIndexChanged(object sender, EventArgs e)
        {
            VideoInputItem vi = Selected as VideoInputItem;
            if (vi != null)
            {
                vi.AudioSrcIndex = cbbAudioSrc.SelectedIndex;
            }
        }

        private void btnAutoTune_Click(object sender, EventArgs e)
        {
            VideoInputItem vi = Selected as VideoInputItem;
            if (vi != null)
            {
                // The channel list is rebuilt after the tuner dialog, with the same range rules as
                // source selection.
                vi.ShowTunerDlg(this.Handle);

                cbbTvChannel.Items.Clear();
                int imin;
                int imax;
                vi.GetChannelMinMax(out imin, out imax);
                if (imin != 0 && imax != 0)
                {
                    for (int i = imin; i <= imax; i++)
                        cbbTvChannel.Items.Add(i.ToString());

                    if (vi.TvIndex >= imin && vi.TvIndex <= imax)
                    {
                        cbbTvChannel.SelectedIndex = cbbTvChannel.Items.IndexOf(vi.TvIndex.ToString());
                    }
                }
            }
        }

        private void cbbTvChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An empty text, such as after the list is cleared, is ignored. Other entries are
            // numeric strings, so int.Parse succeeds.
            if (cbbTvChannel.Text.Equals(string.Empty))
                return;

            VideoInputItem vi = Selected as VideoInputItem;
            if (vi != null)
            {
                int tv = int.Parse(cbbTvChannel.Text);
                vi.TvIndex = tv;
            }
        }

        private void btnTestClose_Click(object sender, EventArgs e)
        {
            txtest.Close();
            // The test settings are written to ledtest.cfg in the application folder, overwriting
            // any earlier file, before Unbind is called.
            XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(TxTest));
            FileStream fs = new FileStream(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "ledtest.cfg",
            FileMode.Create, FileAccess.Write, FileShare.Read);

            ser.Serialize(fs, txtest);
            fs.Dispose();
            txtest.Unbind();

            panel_Test.Visible = false;
        }
    }
}
