/*
 * Drives the LED test tools, a registry-backed property dialog, video recording, device power,
 * fan, clear and lock commands, and a few list and combo editors on the main form. The test button
 * handlers rely on BeginTest having created txtest first. Each of them either closes the running
 * test or starts a new one sized to a monitor or to the player window. Recording has three modes
 * picked by lspcfg: PNG frames later encoded by ffmpeg, hub memory fed over the network, or hub
 * recording measured by the clock. tsbVRRec_Click starts a mode, the tick handlers advance it
 * while bRecing is set, and tsbVRStop_Click ends it and disposes tmrRecord. Hub handshakes send a
 * TxSetLed command, then poll CheckTxcStatus until bHubRecEn or bHubErr is set or a deadline
 * passes.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Media;
using System.Collections.Generic;
using System.Drawing.Text;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using Microsoft.Win32;

using Debug=System.Diagnostics.Debug;
namespace CallaFen
{
    public partial class MainForm : System.Windows.Forms.Form
    {

        #region 测试画图
        /// <summary>
        /// Prepares the test panel and returns whether it was shown. It first refills the monitor
        /// combo, then loads txtest once, from ledtest.cfg if that file exists or as a new default
        /// object. When _led is null it returns false, and txtest has already been created by then.
        /// </summary>
        bool BeginTest()
        {
            if (Screen.AllScreens.Length >= 1)
            {
                cbb_iMonitor.Items.Clear();
                for (int I = 0; I < Screen.AllScreens.Length; I++)
                {
                    // Entries are 1-based, such as "1" and "2" for two screens, matching iMonitor,
                    // which the test handlers turn into an index with iMonitor - 1.
                    cbb_iMonitor.Items.Add((I + 1).ToString());
                }
                if (cbb_iMonitor.Items.Count == 0)
                {
                    cbb_iMonitor.Items.Add("1");
                }
            }
            if (txtest == null)
            {
                // The settings file is looked up in the application base directory, not the
                // current working directory.
                string sCfgFile = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "ledtest.cfg";
                if (File.Exists(sCfgFile))
                {
                    XmlSerializer xs = new XmlSerializer(typeof(CallaFen.TxTest));
                    using (FileStream fs = new FileStream(sCfgFile, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
                    {
                        txtest = xs.Deserialize(fs) as CallaFen.TxTest;
                        // A saved monitor number above the current screen count, for example 3
                        // saved with 2 screens attached, is reset to 1 so that AllScreens[iMonitor
                        // - 1] stays in range.
                        if (txtest != null &&
                            txtest.iMonitor > Screen.AllScreens.Length)
                        {
                            txtest.iMonitor = 1;
                        }
                    }
                }
                else
                {
                    txtest = new CallaFen.TxTest();
                }
                // SetMainform runs only on first creation, whether the object came from the file
                // or was new, so txtest holds a reference to this form.
                txtest.SetMainform(this);
            }
            if (_led == null) return false;

            rbtn_UseDesktop.Checked = txtest.UseDesktop;
            panel_Test.Visible = true;
            List<Panel> list = new List<Panel>();
            list.Add(panel_Test);
            this.ShowPanel(list);
            // The value-changed handlers further down push control values through the data
            // bindings set up here.
            txtest.Bind(new List<Panel>() { panel_Test });

            return true;
        }
        private void rbtn_UseDesktop_CheckedChanged(object sender, EventArgs e)
        {
            this.txtest.UseDesktop = rbtn_UseDesktop.Checked;
        }

        /// <summary>
        /// Toggles the position test. If a test is running it is closed. Otherwise the button shows
        /// the stop text and the other groups are disabled, while grpPos stays enabled so this
        /// button can stop the test. Unlike the line, gray and color tests, this one always covers
        /// the whole selected monitor and ignores FullScreen. UIEndTest undoes the button text and
        /// group changes.
        /// </summary>
        private void btnPosTest_Click(object sender, EventArgs e)
        {
            if (txtest.Testing == true)
            {
                txtest.Close();
            }
            else
            {
                (sender as Button).Text = ZjStr.str_Tingzhi;
                grpClr.Enabled = false;
                grpGray.Enabled = false;
                grpLn.Enabled = false;
                grpTm.Enabled = false;
                // iMonitor is 1-based, so monitor 2 reads AllScreens[1]. All four bounds come from
                // the same screen.
                int left = Screen.AllScreens[txtest.iMonitor - 1].Bounds.Left;
                int top = Screen.AllScreens[txtest.iMonitor - 1].Bounds.Top;
                int width = Screen.AllScreens[txtest.iMonitor - 1].Bounds.Width;
                int height = Screen.AllScreens[txtest.iMonitor - 1].Bounds.Height;
                txtest.SetTestForm(left, top, width, height);
                txtest.RunTest(TxTest.TestType.ttPos);
            }
        }

        /// <summary>
        /// Toggles the line test. grpLn stays enabled for stopping. FullScreen chooses between the
        /// selected monitor's bounds and the player window's bounds.
        /// </summary>
        private void btnLineTest_Click(object sender, EventArgs e)
        {
            if (txtest.Testing == true)
            {
                txtest.Close();
            }
            else
            {
                (sender as Button).Text = ZjStr.str_Tingzhi;
                grpClr.Enabled = false;
                grpGray.Enabled = false;
                grpPos.Enabled = false;
                grpTm.Enabled = false;
                if (txtest.FullScreen)
                {
                    int left = Screen.AllScreens[txtest.iMonitor - 1].Bounds.Left;
                    int top = Screen.AllScreens[txtest.iMonitor - 1].Bounds.Top;
                    int width = Screen.AllScreens[txtest.iMonitor - 1].Bounds.Width;
                    int height = Screen.AllScreens[txtest.iMonitor - 1].Bounds.Height;
                    txtest.SetTestForm(left, top, width, height);
                }
                else
                {
                    // When not full screen, the test form takes the player window's own position
                    // and size.
                    txtest.SetTestForm(_led.GetPlayer().Left, _led.GetPlayer().Top, _led.GetPlayer().Width, _led.GetPlayer().Height);
                }
                txtest.RunTest(TxTest.TestType.ttLine);
            }
        }

        private void 测试ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.BeginTest();
        }

        /// <summary>
        /// Toggles the gray test. Unlike the other test handlers, it leaves grpTm enabled as well
        /// as its own grpGray.
        /// </summary>
        private void btnGrayTest_Click(object sender, EventArgs e)
        {
            if (txtest.Testing == true)
            {
                txtest.Close();
            }
            else
            {
                (sender as Button).Text = ZjStr.str_Tingzhi;
                grpClr.Enabled = false;
                grpPos.Enabled = false;
                grpLn.Enabled = false;
                if (txtest.FullScreen)
                {
                    int left = Screen.AllScreens[txtest.iMonitor - 1].Bounds.Left;
                    int top = Screen.AllScreens[txtest.iMonitor - 1].Bounds.Top;
                    int width = Screen.AllScreens[txtest.iMonitor - 1].Bounds.Width;
                    int height = Screen.AllScreens[txtest.iMonitor - 1].Bounds.Height;
                    txtest.SetTestForm(left, top, width, height);
                }
                else
                {
                    txtest.SetTestForm(_led.GetPlayer().Left, _led.GetPlayer().Top, _led.GetPlayer().Width, _led.GetPlayer().Height);
                }
                txtest.RunTest(TxTest.TestType.ttGray);
            }
        }

        /// <summary>
        /// Binding.WriteValue pushes the control's current value into the bound data source right
        /// away, once for each binding on the control. The next two handlers do the same for
        /// numeric and check box controls.
        /// </summary>
        private void cbb_GrayLevel_SelectedIndexChanged(object sender, EventArgs e)
        {
            foreach (Binding b in (sender as ComboBox).DataBindings) b.WriteValue();
        }

        private void nud_tmLeft_ValueChanged(object sender, EventArgs e)
        {
            foreach (Binding b in (sender as NumericUpDown).DataBindings) b.WriteValue();
        }

        private void chk_LtHLine_CheckedChanged(object sender, EventArgs e)
        {
            foreach (Binding b in (sender as CheckBox).DataBindings) b.WriteValue();
        }
        /// <summary>
        /// Restores the state changed by any of the four test handlers: all buttons show the test
        /// text again and all five groups are re-enabled, whichever test was run.
        /// </summary>
        public void UIEndTest()
        {
            btnPosTest.Text = ZjStr.str_Ceshi;
            btnColorTest.Text = ZjStr.str_Ceshi;
            btnGrayTest.Text = ZjStr.str_Ceshi;
            btnLineTest.Text = ZjStr.str_Ceshi;
            grpLn.Enabled = true;
            grpGray.Enabled = true;
            grpPos.Enabled = true;
            grpTm.Enabled = true;
            grpClr.Enabled = true;
        }

        /// <summary>
        /// Toggles the color test. grpClr stays enabled for stopping, and the same FullScreen
        /// choice as the line test sizes the form.
        /// </summary>
        private void btnColorTest_Click(object sender, EventArgs e)
        {
            if (txtest.Testing == true)
            {
                txtest.Close();
            }
            else
            {
                (sender as Button).Text = ZjStr.str_Tingzhi;
                grpLn.Enabled = false;
                grpGray.Enabled = false;
                grpPos.Enabled = false;
                grpTm.Enabled = false;
                if (txtest.FullScreen)
                {
                    int left = Screen.AllScreens[txtest.iMonitor - 1].Bounds.Left;
                    int top = Screen.AllScreens[txtest.iMonitor - 1].Bounds.Top;
                    int width = Screen.AllScreens[txtest.iMonitor - 1].Bounds.Width;
                    int height = Screen.AllScreens[txtest.iMonitor - 1].Bounds.Height;
                    txtest.SetTestForm(left, top, width, height);
                }
                else
                {
                    txtest.SetTestForm(_led.GetPlayer().Left, _led.GetPlayer().Top, _led.GetPlayer().Width, _led.GetPlayer().Height);
                }
                txtest.RunTest(TxTest.TestType.ttColor);
            }
        }

        private void 测试工具ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.BeginTest();
        }

        #endregion

        #region 显示比属性

        /// <summary>
        /// Opens the property dialog after five clicks within one timing window. The first click
        /// stores GetTickCount in tProp. Any later click more than 5000 units after tProp zeroes
        /// both counters, and that click then counts as 1, so the next click starts a fresh window.
        /// Example: clicks at tProp, +1000, +2000, +3000 and +4000 bring iPropTick to 5 and open
        /// the dialog. iPropTick is not reset after the dialog, so further clicks inside the same
        /// window open it again.
        /// </summary>
        private void lblDisplay_Click(object sender, EventArgs e)
        {
            if (tProp == 0)
            {
                tProp = GetTickCount();
            }
            else
            {
                if ((GetTickCount() - tProp) > 5000)
                {
                    iPropTick = 0;
                    tProp = 0;
                }
            }
            iPropTick++;
            if (iPropTick >= 5)
            {

                txProp f = new txProp();
                bool enable;
                DateTime dtProp;
                // The return value of ReadTxProp is ignored. When the values are missing, the
                // dialog starts unchecked with the current date.
                this.ReadTxProp(out enable, out dtProp);
                f.chkEnableProp.Checked = enable;
                f.dtpProp.Value = dtProp;
                if (f.ShowDialog() == DialogResult.OK)
                {
                    // After OK the choice is written back. Turning the property off also sends
                    // clear-off over the network object and, when TxcComm is set, as the "-clr
                    // off" command.
                    this.WriteTxProp(f.chkEnableProp.Checked, f.dtpProp.Value);

                    if (!f.chkEnableProp.Checked)
                    {
                        if (net != null) net.LedClr(false);
                        if (TxcComm) TxSetLed("-clr off");
                    }

                }
                // The dialog was shown with ShowDialog, which does not dispose the form on close,
                // so it is disposed here.
                f.Dispose();
            }
        }

        /// <summary>
        /// Stores the flag as "1" or "0" and the date under LocalMachine
        /// SOFTWARE\Microsoft\Windows\Help, opened writable. If the Help key is missing, nothing is
        /// written.
        /// </summary>
        private void WriteTxProp(bool enable, DateTime dtProp)
        {
            RegistryKey line = Registry.LocalMachine.OpenSubKey("SOFTWARE", true).OpenSubKey("Microsoft", true).OpenSubKey("Windows", true).OpenSubKey("Help", true);
            if (line != null)
            {
                string sT = enable ? "1" : "0";
                line.SetValue("txProp", sT);

                // ToShortDateString drops the time of day and follows the current culture.
                // ReadTxProp reads it back with DateTime.Parse in the same culture.
                line.SetValue("date", dtProp.ToShortDateString());

            }
        }
        /// <summary>
        /// Returns true only when the key and both values are present. The outputs start as false
        /// and DateTime.Now, and a missing value leaves its default in place. enable is true only
        /// for the exact string "1", so any other stored text reads as off.
        /// </summary>
        private bool ReadTxProp(out bool enable, out DateTime dtProp)
        {
            bool res = true;
            enable = false;
            dtProp = DateTime.Now;

            RegistryKey line = Registry.LocalMachine.OpenSubKey("SOFTWARE", false).OpenSubKey("Microsoft", false).OpenSubKey("Windows", false).OpenSubKey("Help", false);
            if (line != null)
            {
                string sT = (string)line.GetValue("txProp");
                if (sT != null)
                {
                    enable = sT == "1" ? true : false;
                }
                else
                {
                    res = false;
                }
                sT = (string)line.GetValue("date");
                if (sT != null)
                {
                    dtProp = DateTime.Parse(sT);
                }
                else
                {
                    res = false;
                }
            }
            else
            {
                res = false;
            }

            return res;
        }
        /// <summary>
        /// A second way into the same dialog. A double click opens it only while nud_Speed holds
        /// 880, and from there the flow matches the five-click path.
        /// </summary>
        private void lblDisplay_DoubleClick(object sender, EventArgs e)
        {
            if (nud_Speed.Value == 880)
            {
                txProp f = new txProp();
                bool enable;
                DateTime dtProp;
                this.ReadTxProp(out enable, out dtProp);
                f.chkEnableProp.Checked = enable;
                f.dtpProp.Value = dtProp;
                if (f.ShowDialog() == DialogResult.OK)
                {
                    this.WriteTxProp(f.chkEnableProp.Checked, f.dtpProp.Value);
                    if (!f.chkEnableProp.Checked)
                    {
                        if (net != null) net.LedClr(false);
                        if (TxcComm) TxSetLed("-clr off");
                    }
                }
                f.Dispose();
            }
        }

        #endregion

        #region 录像播


        /// <summary>
        /// 开始硬件录像过程
        /// </summary>
        /// <param name="mode">录像类型</param>
        /// <param name="wait">响应等待时间(秒)</param>
        /// <returns></returns>
        public bool StartHubRec(int mode, int wait)
        {
            // The command carries the record mode and the hub's width and height, for example
            // "-recs 19 256 128".
            TxSetLed(string.Format("-recs {0} {1} {2}", mode, this.net.HubWidth, this.net.HubHeight));
            // bHubRecEn is cleared after the send, so only a status reported during the loop below
            // can end it early.
            bHubRecEn = false;
            System.TimeSpan ts = new TimeSpan(0, 0, 0, wait);
            DateTime dt = DateTime.Now + ts;
            // Busy-waits while pumping messages until the hub confirms, reports bHubErr, or wait
            // seconds pass, for example 25 seconds after the send. The method returns bHubRecEn,
            // so an error or a timeout gives false. Sleep(0) only yields the rest of the time
            // slice.
            while (!bHubRecEn)
            {
                CheckTxcStatus();
                Application.DoEvents();
                System.Threading.Thread.Sleep(0);
                if (bHubErr || DateTime.Now >= dt) break;
            }
            return bHubRecEn;
        }

        /// <summary>
        /// 转换成视频文件
        /// </summary>
        /// <returns></returns>
        public bool EncodeVidFile()
        {
            bool res = true;
            // The video goes to VRPath with VRFileName's extension replaced; a VRFileName of
            // "show.avi" becomes VRPath\show.mp4.
            string sFile = lspcfg.VRPath + "\\" + Path.GetFileNameWithoutExtension(lspcfg.VRFileName) + ".mp4";
            // -y overwrites an existing output. The image2 pattern lsprec%05d.png matches the
            // frame names saved by the tick handlers, such as lsprec00001.png. The frame size
            // comes from _led, the frame rate is 25 and the bitrate is 5000k.
            string sArgs = string.Format("-y -f image2 -i \"{0}\\lsprec%05d.png\" -c mpeg4 -s {1}x{2} -r 25 -b 5000k \"{3}\"",
                                this.sTempPath,
                                _led.Width,
                                _led.Height,                               
                                sFile);
            System.Diagnostics.Process p = new System.Diagnostics.Process();
            try
            {
                
                p.StartInfo.FileName = Application.StartupPath+"\\ffmpeg.exe";
                p.StartInfo.Arguments = sArgs; 

                p.StartInfo.UseShellExecute = false;
                p.StartInfo.CreateNoWindow = true;
                p.Start();
                // Waits for ffmpeg by pumping messages so the form stays responsive. The exit code
                // is not read, so the result is true whenever the process starts and exits without
                // throwing.
                while (!p.HasExited)
                {
                    Application.DoEvents();
                }
                p = null;
            }
            catch
            {
                // Reached when starting or waiting throws, for example if ffmpeg.exe cannot be
                // started. The process is killed if still running, with any error from that
                // swallowed, and false is returned.
                try { if (!p.HasExited) p.Kill(); } catch { }
                res = false;
            }
            finally
            {
                if (p != null)
                {
                    p.Dispose();
                    p = null;
                }
            }
            return res;
        }
        /// <summary>
        /// Steps one frame of a recording. The timer is disabled on entry and re-enabled at the end
        /// only while bRecing is set, so ticks never overlap. Once bRecing is false the next tick
        /// calls StopRec instead.
        /// </summary>
        private void tmrRec_Tick(object sender, EventArgs e)
        {
            tmrRec.Enabled = false;
            lFrameNum++;
            if (bRecing)
            {
                if (lspcfg.EnableNetSend && lspcfg.HubRecEnabled)
                {
                    /* 信息交换节点录像 */
                    if (stopwatch == null)
                    {
                        stopwatch = new System.Diagnostics.Stopwatch();
                    }
                    if (!stopwatch.IsRunning)
                    {
                        stopwatch.Start();
                        lSumMsPFrm = 0;
                    }

                    foreach (LEDWindow w in LEDs)
                    {
                        w.GetLED().Tick();
                    }

                    // Frames are counted at 20 per second; 1300 frames give 65 seconds, shown as 1
                    // minute 5 seconds.
                    int sec = (int)(lFrameNum / 20);
                    int min = sec / 60;
                    sec = sec - min * 60;
                    lblRecTime.Text = string.Format(ZjStr.str_RecordTime2, min, sec);
                    lblRecProg.Text = string.Format("{0:P}", ((float)lFrameNum / (float)_lRecFrames));
                    prgbRec.Value = (int)((float)lFrameNum / (float)_lRecFrames * 100);
                    GDIDC dc = _led.GetPlayer().gdi_dc;
                    int ms = 25;

                    // A hub of 32768 pixels or more, such as 256 by 128, uses 40 instead of 25 as
                    // the second Send argument.
                    if (this.net.HubWidth * this.net.HubHeight >= 32768)
                    {
                        ms = 40;
                    }
                    
                    dc.Send(this.net, 0, 10);
                    dc.Send(this.net, 0, ms);
                    stopwatch.Stop();
                    // The stopwatch was restarted at the end of the previous tick, so this elapsed
                    // time covers the timer wait plus this tick's work. Each value is added to
                    // lSumMsPFrm.
                    long ms1 = stopwatch.ElapsedMilliseconds;
                    lSumMsPFrm += ms1;
                    // Aims at 50 ms per frame, matching 20 frames per second: 32 ms elapsed sets
                    // an interval of 18, and 50 or more sets the minimum of 1.
                    if (ms1 < 50)
                    {
                        tmrRec.Interval = (50 - (int)ms1);
                    }
                    else
                    {
                        tmrRec.Interval = 1;
                    }
                    stopwatch.Reset();
                    stopwatch.Start();
                }
                else
                {
                    /* 记录为文件文件 */
                    _led.GetLED().Draw(recGdiDc);
                    // The LED is drawn into recGdiDc, copied onto recBmp through the Graphics HDC,
                    // and saved as lsprec plus the five-digit frame number. The HDC is released
                    // before the Graphics is disposed.
                    System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(recBmp);
                    recGdiDc.Draw(g.GetHdc(), 0, 0, 0, 0);
                    recBmp.Save(Path.Combine(sTempPath, string.Format("lsprec{0:d5}.png", lFrameNum)), System.Drawing.Imaging.ImageFormat.Png);
                    g.ReleaseHdc();
                    g.Dispose();

                }
                tmrRec.Enabled = true;
            }
            else
            {
                StopRec();
            }
        }
        /// <summary>
        /// 开始录像
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsbVRRec_Click(object sender, EventArgs e)
        {
            // Starts a recording in one of three modes, but does nothing without an LED window or
            // when it has no pages. With VREnabled, frames are captured to PNG for EncodeVidFile.
            // Otherwise, with HubRecEnabled, the hub records either frames fed over the network or
            // on its own while the clock is timed.
            if (_led == null || _led.GetLED().Pages.Count < 1)
            {
                return;
            }
            if (lspcfg.VREnabled)
            {
                if (this.tmrRecord == null)
                {
                    // The timer is created on demand and disposed at the end of tsbVRStop_Click,
                    // so each recording gets a fresh timer set up for its mode. Here the period is
                    // 40 ms, which matches the 25 frames per second passed to ffmpeg.
                    this.tmrRecord = new Multimedia.Timer();
                    tmrRecord.Period = 40;
                    pauseTime = 400000;
                    // Effect.Ticknum follows the recording timer's period. The network hub stop
                    // path restores it from EffectTimer.Interval.
                    Effect.Ticknum = tmrRecord.Period;
                    tmrRecord.Resolution = 1;
                    tmrRecord.Mode = Multimedia.TimerMode.Periodic;
                    tmrRecord.SynchronizingObject = this;
                    tmrRecord.Tick += new EventHandler(this.tmrRecord_Tick);
                }
                // Emptying the folder keeps leftover lsprec files from an earlier run out of the
                // ffmpeg pattern in EncodeVidFile.
                if (!Directory.Exists(sTempPath))
                    Directory.CreateDirectory(sTempPath);
                else
                    jcHubRec.EmptyDir(sTempPath);

                recGdiDc = new GDIDC();
                // The bitmap and the capture DC use the LED size, the same size EncodeVidFile
                // passes to ffmpeg with -s.
                recBmp = new Bitmap(_led.Width, _led.Height);
                recGdiDc.CreateBitmap(_led.Width, _led.Height);

                lFrameNum = 0;
                pnlRecFile.BringToFront();
                pnlRecord.Top = BackImage.Top;
                pnlRecord.Left = BackImage.Left;
                pnlRecord.BringToFront();
                pnlRecord.Visible = true;
                Refresh();
                Application.DoEvents();

                bRecing = true;
                if (!_led.Playing)
                    this.PlayMenu_Click(null, null);
                tmrRecord.Start();
                tsbVRRec.Enabled = false;
                tsbVRStop.Enabled = true;
            }
            else
                if (lspcfg.HubRecEnabled)
            {
                pnlRecHub.BringToFront();
                const int HubMem = 16;
                // The hub's frame capacity is shown as a time at 20 frames per second; 2400 frames
                // give 120 seconds, shown as 2 minutes 0 seconds.
                _lRecFrames = GetHubRecFrames();
                long lTime = _lRecFrames / 20;
                int mi = (int)(lTime / 60);
                int sec = (int)(lTime - mi * 60);
                lblRecMaxTime.Text = string.Format(ZjStr.str_RecordTime2, mi, sec);
                lblRecStatus.Text = ZjStr.str_ClearHubData;
                lblRecTime.Text = "0 " + ZjStr.str_djs_Miao;
                lblRecProg.Text = "0%";
                prgbRec.Value = 0;
                // The progress label and bar stay hidden unless the network path below turns them
                // on.
                label75.Visible = false;
                lblRecProg.Visible = false;
                prgbRec.Visible = false;
                pnlRecord.Top = BackImage.Top;
                pnlRecord.Left = BackImage.Left;
                pnlRecord.BringToFront();
                pnlRecord.Visible = true;
                Refresh();
                Application.DoEvents();
                
                if (lspcfg.EnableNetSend)
                {
                    /* 印象机内存录像,通过网络进行 */
                    if (this.tmrRecord == null)
                    {
                        this.tmrRecord = new Multimedia.Timer();
                        // The network hub path ticks every 50 ms, which is 20 frames per second
                        // and matches the time display.
                        tmrRecord.Period = 50;
                        pauseTime = 500000;
                        tmrRecord.Resolution = 5;
                        tmrRecord.Mode = Multimedia.TimerMode.Periodic;
                        tmrRecord.SynchronizingObject = this;
                        tmrRecord.Tick += new EventHandler(this.tmrRecord_Tick);
                    }
                    // PlayFormSend(false) is called before the hub is asked to record. Both the
                    // failure branch below and tsbVRStop_Click call PlayFormSend(true) again.
                    PlayFormSend(false);
                    label75.Visible = true;
                    lblRecProg.Visible = true;
                    prgbRec.Visible = true;
                    // Asks for mode HubMem + 3, which is 19, and waits up to 25 seconds for
                    // confirmation.
                    if (StartHubRec(HubMem + 3,25))
                    {
                        this.lblRecStatus.Text = ZjStr.str_Recording;
                        lFrameNum = 0;
                        // Resets the frame counter kept by the player, which tmrRecord_Tick reads
                        // as the recorded frame count.
                        _led.GetPlayer().nRecFrmNum = 0;
                        nTick = 0;
                        Effect.Ticknum = tmrRecord.Period;
                        bRecing = true;
                        // EffectTimer is stopped while tmrRecord drives the LED. It is restarted
                        // on failure here or at stop.
                        this.EffectTimer.Stop();
                        if (_led.GetCurrentPage() != null)
                            _led.GetCurrentPage().Close();
                        _led.Play();
                        lSumMsPFrm = 0;
                        tmrRecord.Start();
                        tsbVRRec.Enabled = false;
                        tsbVRStop.Enabled = true;
                    }
                    else
                    {
                        // On failure the form returns to its normal view, sending and EffectTimer
                        // resume, and the record button is enabled again.
                        BackImage.BringToFront();
                        PlayFormSend(true);
                        tsbVRRec.Enabled = true;
                        tsbVRStop.Enabled = false;
                        bRecing = false;
                        Refresh();
                        EffectTimer.Start();
                    }

                }
                else
                {
                    // Without network sending the hub records by itself with mode HubMem + 1,
                    // which is 17, after waiting up to 15 seconds. Only the start time is kept,
                    // for the stop command.
                    if (this.StartHubRec(HubMem + 1, 15))
                    {
                        this.lblRecStatus.Text = ZjStr.str_Recording;
                        bRecing = true;
                        if (!_led.Playing)
                            this.PlayMenu_Click(null, null);
                        tRecStart = DateTime.Now;
                        tsbVRRec.Enabled = false;
                        tsbVRStop.Enabled = true;
                    }
                }
            }
        }
        /// <summary>
        /// Steps one frame of a tmrRecord recording. The timer and swTest are stopped on entry and
        /// restarted at the end only while bRecing stays set, so ticks never overlap.
        /// </summary>
        private void tmrRecord_Tick(object sender, EventArgs e)
        {
            tmrRecord.Stop();
            swTest.Stop();
            long tele_ms = swTest.ElapsedMilliseconds;
            nTick++;
            if (bRecing)
            {
                
                if (lspcfg.EnableNetSend && lspcfg.HubRecEnabled)
                {
                    /* 信息交换节点录像 */
                    lFrameNum = _led.GetPlayer().nRecFrmNum;
                    // Recording stops once it comes within 20 frames of capacity; with _lRecFrames
                    // of 2400 it stops when lFrameNum reaches 2380. Clearing bRecing here means
                    // the timer is not restarted below.
                    if (lFrameNum + 20 >= _lRecFrames)
                    {
                        bRecing = false;
                    }

                    _led.GetLED().Tick();

                    int sec = (int)(lFrameNum / 20);
                    int min = sec / 60;
                    sec = sec - min * 60;
                    lblRecTime.Text = string.Format(ZjStr.str_RecordTime2, min, sec);
                    lblRecProg.Text = string.Format("{0:P}", ((float)lFrameNum / (float)_lRecFrames));
                    try
                    {
                        // ProgressBar.Value throws when the value lies outside Minimum to Maximum,
                        // and the empty catch keeps that from ending the tick.
                        prgbRec.Value = (int)((float)lFrameNum / (float)_lRecFrames * 100);
                    }

                    catch
                    {
                    }
                }
                else
                {
                    // In file mode each tick saves one numbered PNG, starting at lsprec00001.png.
                    // Pause is called before drawing and again afterwards while recording
                    // continues.
                    lFrameNum++;
                    _led.Pause();
                    /* 记录为文件文件 */
                    _led.GetLED().Draw(recGdiDc);
                    System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(recBmp);
                    recGdiDc.Draw(g.GetHdc(), 0, 0, 0, 0);
                    recBmp.Save(Path.Combine(sTempPath, string.Format("lsprec{0:d5}.png", lFrameNum)), System.Drawing.Imaging.ImageFormat.Png);
                    g.ReleaseHdc();
                    g.Dispose();
                    if (bRecing) _led.Pause();
                }
                if (bRecing) 
                {
                    swTest.Reset();
                    swTest.Start();
                    tmrRecord.Start();
                }
            }
            else
            {
                StopRec();
            }

            
        }
        /// <summary>
        /// A public way to stop, running the same code as the stop button.
        /// </summary>
        public void StopRec()
        {
            tsbVRStop_Click(null, null);
        }
        /// <summary>
        /// 结束录像
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsbVRStop_Click(object sender, EventArgs e)
        {

            // Ends the recording in the branch matching how it was started, then disposes
            // tmrRecord. The network hub branch sends "-rece" with the recorded frame count and
            // waits up to 25 seconds for the hub, using the same polling as StartHubRec. It then
            // stops the LED and restores the display and EffectTimer.
            if (lspcfg.HubRecEnabled)
            {
                if (lspcfg.EnableNetSend)
                {
                    bRecing = false;
                    tmrRecord.Stop();
                    bRecing = false;
                    // For example, 1200 frames on a 256 by 128 hub sends "-rece 1200 3 256 128".
                    TxSetLed(string.Format("-rece {0} {1} {2} {3}",
                                                    lFrameNum,
                                                    3,
                                                    this.net.HubWidth,
                                                    this.net.HubHeight));
                    PlayFormSend(true);
                    bHubRecEn = false;
                    System.TimeSpan ts = new TimeSpan(0, 0, 0, 25);
                    DateTime dt = DateTime.Now + ts;
                    while (!bHubRecEn)
                    {
                        CheckTxcStatus();
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(0);
                        if (bHubErr || DateTime.Now >= dt) break;
                    }
                    _led.Stop();
                    tsbVRStop.Enabled = false;
                    tsbVRRec.Enabled = true;
                    pnlRecord.SendToBack();
                    pnlRecord.Visible = false;
                    BackImage.BringToFront();
                    Effect.Ticknum = EffectTimer.Interval;
                    EffectTimer.Start();
                }
                else
                {
                    TimeSpan ts = DateTime.Now - tRecStart;
                    // Elapsed time in whole seconds; 1 hour 2 minutes 5 seconds gives 3725. This
                    // value, rather than a frame count, goes into the stop command.
                    int sec = ts.Hours * 3600 + ts.Minutes * 60 + ts.Seconds;
                    TxSetLed(string.Format("-rece {0} {1} {2} {3}",
                                                    sec, 5,
                                                    this.net.HubWidth,
                                                    this.net.HubHeight));
                    tsbVRStop.Enabled = false;
                    tsbVRRec.Enabled = true;
                    bRecing = false;
                    pnlRecord.SendToBack();
                    pnlRecord.Visible = false;
                    BackImage.BringToFront();
                    System.Windows.Forms.Application.DoEvents();
                    // After the stop command is sent, the form waits one second before telling the
                    // user the hub recording has ended.
                    System.Threading.Thread.Sleep(1000);
                    MessageBox.Show(ZjStr.str_HubRecEnd);

                }
            }
            else
            {
                // File mode: the timer and playback stop first, so no frame is written while
                // ffmpeg reads the folder. The message shown depends on EncodeVidFile's result.
                tmrRecord.Stop();
                this.StopMenu_Click(null, null);
                bRecing = false;
                if (this.EncodeVidFile())
                    MessageBox.Show(ZjStr.str_HubRecEnd);
                else
                    MessageBox.Show(ZjStr.str_RecordFails);
                tsbVRStop.Enabled = false;
                tsbVRRec.Enabled = true;
                pnlRecord.SendToBack();
                pnlRecord.Visible = false;
                BackImage.BringToFront();
                System.Windows.Forms.Application.DoEvents();
            }
            // Disposing and clearing the timer makes the next tsbVRRec_Click build a new one with
            // the period of its own mode.
            if (tmrRecord != null)
            {
                tmrRecord.Dispose();
                tmrRecord = null;
            }
        }
        #endregion


        #region 系统设置


        /// <summary>
        /// The network connection is closed before the "-on" command is sent. The hub data is then
        /// fetched again and the connection reopened on the configured NetDevice. The power-off
        /// handler follows the same order.
        /// </summary>
        private void 开启电源ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //关闭网络 
            if (this.net != null) this.net.close();
            TxSetLed("-on");
            if (this.net != null)
            {
                this.net.GetTXHubData();
                this.net.open(lspcfg.NetDevice);
            }
        }

        private void 关闭电源ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //关闭网络 
            if (this.net != null) this.net.close();
            TxSetLed("-off");
            if (this.net != null)
            {
                this.net.GetTXHubData();
                this.net.open(lspcfg.NetDevice);
            }
        }
        /// <summary>
        /// Sets the two fan menu checks from LocalMachine SOFTWARE\TXLED\TXC. A value of "1" means
        /// checked, and any other value or a missing value means unchecked. If the TXC key is
        /// missing, the checks are left as they are.
        /// </summary>
        private void CheckFanStatus()
        {

            RegistryKey line = Registry.LocalMachine.OpenSubKey("SOFTWARE", false).OpenSubKey("TXLED", false).OpenSubKey("TXC", false);
            if (line != null)
            {
                string sT = (string)line.GetValue("LedFan1");
                if (sT != null)
                {
                    风扇1ToolStripMenuItem.Checked = sT == "1" ? true : false;
                }
                else
                {
                    风扇1ToolStripMenuItem.Checked = false;
                }
                sT = (string)line.GetValue("LedFan2");
                if (sT != null)
                {
                    风扇2ToolStripMenuItem.Checked = sT == "1" ? true : false;
                }
                else
                {
                    风扇2ToolStripMenuItem.Checked = false;
                }
                line.Close();
            }
        }
        /// <summary>
        /// Toggles a fan using the fan number held in the sender's Tag, so any menu item with a
        /// numeric Tag can share this handler. Example: Tag "2" on an unchecked item checks it and
        /// sends "-fan 2 on". A Tag that does not parse throws before the toggle, and the empty
        /// catch leaves the item unchanged.
        /// </summary>
        private void 风扇1ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem mi = sender as ToolStripMenuItem;
            if (mi == null) return;
            try
            {
                int Id = int.Parse((string)mi.Tag);
                mi.Checked = !mi.Checked;
                bool bfanon = mi.Checked;

                if (this.net != null) this.net.close();
                TxSetLed(string.Format("-fan {0} {1}", Id, bfanon ? "on" : "off"));
                if (this.net != null)
                {
                    this.net.GetTXHubData();
                    this.net.open(lspcfg.NetDevice);
                }
            }
            catch
            { }
        }

        #endregion


        #region 稻草人
        /// <summary>
        /// Moves the selected item one place up, both in the model, by calling Up on whichever of
        /// SLTextItem, TextItem or TableItem Selected is, and in TextList. Example: index 3 is
        /// removed and reinserted at 2, and 2 becomes selected.
        /// </summary>
        private void btnTextUp_Click(object sender, EventArgs e)
        {
            int index = TextList.SelectedIndex;
            if (index > 0)
            {
                SLTextItem sl = Selected as SLTextItem;
                if (sl != null)
                {
                    sl.Up();
                }
                else
                {
                    TextItem ti = Selected as TextItem;
                    if (ti != null)
                    {
                        ti.Up();
                    }
                    else
                    {
                        TableItem tai = Selected as TableItem;
                        if (tai != null)
                        {
                            tai.Up();
                        }
                    }
                }
                string item = (string)TextList.Items[index];
                TextList.Items.RemoveAt(index);
                TextList.Items.Insert(index - 1, item);
                index -= 1;
                if (index < 0) index = 0;
                // bIsUpDown is set before SelectedIndex changes, so it is already true when the
                // list raises its selection change.
                bIsUpDown = true;
                TextList.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Mirrors btnTextUp_Click downwards. It runs only when an item is selected and it is not
        /// the last one.
        /// </summary>
        private void btnTextDown_Click(object sender, EventArgs e)
        {
            int index = TextList.SelectedIndex;
            if (index >= 0 && index < TextList.Items.Count - 1)
            {

                SLTextItem sl = Selected as SLTextItem;
                if (sl != null)
                {
                    sl.Down();
                }
                else
                {
                    TextItem ti = Selected as TextItem;
                    if (ti != null)
                    {
                        ti.Down();
                    }
                    else
                    {
                        TableItem tai = Selected as TableItem;
                        if (tai != null)
                        {
                            tai.Down();
                        }
                    }
                }
                string item = (string)TextList.Items[index];
                TextList.Items.RemoveAt(index);
                TextList.Items.Insert(index + 1, item);
                index += 1;
                if (index > TextList.Items.Count - 1) index = TextList.Items.Count - 1;
                bIsUpDown = true;
                TextList.SelectedIndex = index;
            }

        }

        #endregion
        /// <summary>
        /// Estimates hub frame capacity from the hub size in 16-pixel units. Example: 256 by 128
        /// gives 16 times 8, which is 128 units; 128 divided by 11 is about 11.64, which rounds up
        /// to 12, and 255872 divided by 12 truncates to 21322 frames. The unit product uses integer
        /// math before the float division.
        /// </summary>
        private long GetHubRecFrames()
        {
            long lW = 0;
            int am = this.net.HubWidth / 16;
            int am1 = this.net.HubHeight / 16;
            lW = (long)(255872 / System.Math.Ceiling((double)(am * am1 / 11f)));

            return lW;
        }
        /// <summary>
        /// Opens the hub recording tool. It runs only when an LED window and the network object
        /// exist and ffmpeg.exe sits beside the executable. A modeless view is placed over the LED.
        /// The modal jcHubRec is then given that view, this form, the frame capacity and a RAM size
        /// of 16. Both forms share one myFile object, and both are closed however the dialog ends.
        /// </summary>
        private void miHubRec_Click(object sender, EventArgs e)
        {
            if (_led == null) return;
            if (this.net == null) return;
            long lW = this.GetHubRecFrames();
            const int HubMem = 16;
            string appPath = Path.GetDirectoryName(Application.ExecutablePath) + "\\";
            if (!File.Exists(appPath + "ffmpeg.exe")) return;
            jcHubRecView f = new jcHubRecView();
            jcHubRec f1 = new jcHubRec();
            try
            {
                f.Show();
                f.Width = _led.Width;
                f.Height = _led.Height;
                f.Left = _led.Left;
                f.Top = _led.Top;
                f1.frmView = f;
                f1.mainform = this;
                f1.myFile.Left = 0;
                f1.myFile.Top = 0;
                f1.myFile.Width = f.Width;
                f1.myFile.Height = f.Height;
                f1.nMaxFrames = lW;
                f1.RamSize = HubMem;
                f1.myFile.PlayFrm = lW.ToString();
                f.myFile = f1.myFile;
                f1.ShowDialog();
            }
            finally
            {
                f.Close();
                f1.Close();
            }
        }

        /// <summary>
        /// Refills the city combo from the selected MyWeather item. It selects the saved city when
        /// that city is in the list and the first city otherwise. Nothing is selected when the list
        /// is empty.
        /// </summary>
        private void cbb_sRegion_SelectedValueChanged(object sender, EventArgs e)
        {

            MyWeather mw = Selected as MyWeather;
            if (mw != null)
            {
                this.cbb_sCity.Items.Clear();
                if (mw.lstCity != null && mw.lstCity.Count != 0)
                {
                    foreach (string s in mw.lstCity)
                    {
                        this.cbb_sCity.Items.Add(s);
                    }
                }
                if (cbb_sCity.Items.Count != 0)
                {
                    if (mw.sCity != "" && this.cbb_sCity.Items.IndexOf(mw.sCity) >= 0)
                    {
                        cbb_sCity.SelectedIndex = this.cbb_sCity.Items.IndexOf(mw.sCity);
                    }
                    else
                    {
                        cbb_sCity.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Refills the region combo from the selected MyWeather item. A saved region that is not in
        /// the list makes IndexOf return -1, which leaves no region selected. An empty saved region
        /// selects the first entry.
        /// </summary>
        private void chk_bWebWeather_CheckStateChanged(object sender, EventArgs e)
        {
            MyWeather mw = Selected as MyWeather;
            if (mw != null)
            {
                this.cbb_sRegion.Items.Clear();
                if (mw.lstRegion != null && mw.lstRegion.Count != 0)
                {
                    foreach (string s in mw.lstRegion)
                    {
                        this.cbb_sRegion.Items.Add(s);
                    }
                }
                if (cbb_sRegion.Items.Count != 0)
                {
                    if (mw.sRegion != "")
                    {
                        cbb_sRegion.SelectedIndex = this.cbb_sRegion.Items.IndexOf(mw.sRegion);
                    }
                    else
                    {
                        cbb_sRegion.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Toggles the menu check and sends the new clear state on both channels on their own: to
        /// the network object when it exists, and as a "-clr" command when TxcComm is set.
        /// </summary>
        private void miTXClr_Click(object sender, EventArgs e)
        {
            this.miTXClr.Checked = !this.miTXClr.Checked;
            bool bclron = miTXClr.Checked;
            if (net != null)
            {
                net.LedClr(bclron);
            }
            if (TxcComm)
            {
                TxSetLed(string.Format("-clr {0} ", bclron ? "on" : "off"));
            }
        }

        /// <summary>
        /// Works like miTXClr_Click but for the lock state and the "-lock" command.
        /// </summary>
        private void miTXLock_Click(object sender, EventArgs e)
        {
            this.miTXLock.Checked = !this.miTXLock.Checked;
            bool bclron = miTXLock.Checked;
            if (net != null)
            {
                net.LedLock(bclron);
            }
            if (TxcComm)
            {
                TxSetLed(string.Format("-lock {0} ", bclron ? "on" : "off"));
            }
        }

    }
}
