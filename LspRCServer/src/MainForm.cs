using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using NetManager;
using Rebex.Net;

namespace LspRCServer
{
    public partial class MainForm : Form
    {
        private XmlSerializer XML_LED = new XmlSerializer(typeof(List<LED>));
        private XmlSerializer XML_NETCFG = new XmlSerializer(typeof(MyNetConfig));

        private static List<LED> leds;
        private Listener listener;

        private LED _current_led;//当前处于选中状态的LED
        /// <summary>
        /// This flag is set just before AfterCheck changes a parent node, and it tells the handler
        /// to skip that one call.
        /// </summary>
        private bool nodeautocheck = false;
        public MyNetConfig netcfg;
        private DateTime timeRun;
        /// <summary>
        /// This is the listener thread. Closing and switching to FTP mode join it.
        /// </summary>
        private Thread t;
        private long nTranTotal;
        private long nTranValue;
        public int nSendNum;

        private delegate void InvokeDelegate();

        public MainForm()
        {
            InitializeComponent();
        }

        //刷新LED的状态
        public void RefreshLEDList()
        {
            try
            {
                int n = 0;
                foreach (LED led in leds)
                {
                    string status = "disconnect";
                    string strState = "已断开连接";
                    if (led.GetProcessor() != null)
                    {
                        status = led.GetProcessor().state;
                        if (status == "disconnect")
                            strState = "已断开连接";
                        else if (status == "playing")
                            strState = "正在播放";
                        else if (status == "paused")
                            strState = "暂停";
                        else if (status == "stopped")
                            strState = "停止播放";
                        else strState = status;
                        // n counts only LEDs that currently have a processor, which is what the
                        // status bar reports as connected.
                        n++;
                    }
                    string txt = string.Format("{0}[{1}] - {2}", led.name, led.lsp, strState);

                    bool bFind = false;//标记是否已经找到相应的树型节点
                    //更新图形状态
                    foreach (TreeNode tnItem in LEDList.Nodes)
                    {
                        // Nodes are matched by object reference through Tag, so each LED object
                        // gets exactly one node.
                        if (tnItem.Tag == led)
                        {
                            tnItem.Text = txt;
                            bFind = true;
                            break;
                        }
                    }

                    if (!bFind)
                    {
                        TreeNode tn = new TreeNode(txt);
                        tn.Tag = led;
                        LEDList.Nodes.Add(tn);
                    }
                    if (_current_led == led)
                    {
                        // The progress bar is shown only while the status text contains the
                        // transfer marker. For example, 512 of 2048 bytes sent gives 25.
                        if (strState.IndexOf("正在传输") >= 0)
                        {
                            progressBar1.Visible = true;
                            progressBar1.Maximum = 100;
                            progressBar1.Value = (int)(((double)led.GetProcessor().uSendedBytes / (double)led.GetProcessor().uSumSendBytes)*100.0);

                        }
                        else progressBar1.Visible = false;

                        // A status may carry extra fields after '|'. Only the first field decides
                        // the button states, and unknown values leave the buttons unchanged.
                        string[] strsource = status.Split('|');
                        switch (strsource[0])
                        {
                            case "disconnect":
                                btnPlay.Enabled = btnPause.Enabled = btnStop.Enabled = false;
                                break;
                            case "playing":
                                btnPlay.Enabled = false;
                                btnPause.Enabled = btnStop.Enabled = true;
                                break;
                            case "paused":
                                btnPause.Enabled = false;
                                btnPlay.Enabled = btnStop.Enabled = true;
                                break;
                            case "stopped":
                                btnPlay.Enabled = true;
                                btnPause.Enabled = btnStop.Enabled = false;
                                break;
                        }
                    }
                }
                SetStatusMessage(2, "侦听端口:" + netcfg.ServerPort + " (" + n.ToString() + " 台计算机已连接)");
            }
            catch (Exception e) { }
        }

        public void RefreshLSPList()
        {
            LSPList.Items.Clear();
            foreach (KeyValuePair<string, List<FileInfo>> kv in Processor.lsps)
            {
                LSPList.Items.Add(kv.Key);
            }
        }

        public void AddLED(LED led)
        {
            int i = 0;
            for (; i < leds.Count; i++)
            {
                if (leds[i].name == led.name)
                {
                    //如果已经有了一个名字相同的LED，则覆盖他的processor只保留最新的processor，原先的processor对象等待GC回收。
                    led.lsp = leds[i].lsp;
                    // The LED object already in the list is kept and only its processor is
                    // replaced. Tree nodes are matched to LEDs by reference, so the existing node
                    // keeps working.
                    leds[i].SetProcessor(led.GetProcessor());
                    break;
                }
            }
            if (i == leds.Count)
            {
                leds.Add(led);
            }
            // AddLED can be called off the UI thread. The tree refresh is queued onto the UI
            // thread with BeginInvoke.
            BeginInvoke((InvokeDelegate)delegate
            {
                RefreshLEDList();
            });
        }

        //界面关闭的时候保存界面配置
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            PingTimer.Enabled = false;
            InfoTimer.Enabled = false;
            if (listener != null)
            {
                listener.Stop();
                // The listener is stopped before its thread is joined. Otherwise Join could wait
                // forever.
                t.Join();
            }
            if (leds != null)
            {
                foreach (LED led in leds)
                {
                    Processor p = led.GetProcessor();
                    if (p != null)
                        p.Stop();
                }
            }
            //保存系统配置
            FileStream fc = new
            FileStream(Application.StartupPath + "\\servernet.cfg", FileMode.Create,
            FileAccess.Write, FileShare.Read);
            // FileMode.Create truncates, so the whole config is rewritten on every close. The
            // group tree is only saved while in FTP mode.
            XML_NETCFG.Serialize(fc, netcfg);
            fc.Close();
            if (netcfg.ServerMode == 1)
                SerializeTree.TreeViewDataAccess.SaveTreeViewData(tvLEDList, Application.StartupPath + "\\remoteleds.cfg");
        }

        private void Import_Click_1(object sender, EventArgs e)
        {
            //导入一个LSP文件包
            OpenFileDialog openfile = new OpenFileDialog();
            openfile.Filter = "LSP文件(*.lsp)|*.lsp";
            if (openfile.ShowDialog() == DialogResult.OK)
            {
                this.Cursor = Cursors.WaitCursor;
                Processor.LoadLSP(openfile.FileName, true);
                this.RefreshLSPList();
                this.Cursor = Cursors.Arrow;
            }
        }

        private void LSPList_MouseDown(object sender, MouseEventArgs e)
        {
            if (LSPList.SelectedItem != null)
            {
                //拖放节目包
                LSPList.DoDragDrop(LSPList.SelectedItem.ToString(),
                  DragDropEffects.Copy | DragDropEffects.Move);
            }
        }

        private void LEDList_DragEnter(object sender, DragEventArgs e)
        {
            // Only text is accepted. LSPList_MouseDown drags the package name as text.
            if (e.Data.GetDataPresent(DataFormats.Text))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void LEDList_DragDrop(object sender, DragEventArgs e)
        {
            string lsp = e.Data.GetData(DataFormats.Text).ToString();
            Point p = LEDList.PointToClient(new Point(e.X, e.Y));
            TreeNode targetnode = LEDList.GetNodeAt(p);
            if (targetnode != null)
            {
                LED led = targetnode.Tag as LED;
                led.lsp = lsp;
                // This local t is a send thread. It is not the listener thread field that closing
                // and mode switching join.
                Thread t = new Thread(new ThreadStart(led.SendLSP));
                t.Start();
                RefreshLEDList();
            }
        }


        //通过ping播放机来刷新LED的连接状态
        private void PingTimer_Tick(object sender, EventArgs e)
        {
            // The timer stays off while the tick works, which may include a full FTP status fetch.
            // The next interval then counts from the end of this tick.
            PingTimer.Enabled = false;
            if (netcfg.ServerMode == 0)
            {
                try
                {
                    foreach (LED led in leds)
                    {
                        Processor p = led.GetProcessor();
                        if (p != null)
                        {
                            if (!p.State())
                            {
                                // A processor that fails its check is dropped, but the LED stays
                                // in the list. It then shows as disconnected until it reconnects
                                // through AddLED.
                                led.SetProcessor(null);
                            }
                        }
                    }
                    RefreshLEDList();
                }
                catch (Exception ex) { }
            }
            else
                GetFtpLEDStatus();
            PingTimer.Enabled = true;
        }

        private void Play_Click(object sender, EventArgs e)
        {
            if (_current_led != null)
                _current_led.GetProcessor().Write("play|0");
        }

        private void Pause_Click(object sender, EventArgs e)
        {
            if (_current_led != null)
                _current_led.GetProcessor().Write("pause");
        }

        private void Stop_Click(object sender, EventArgs e)
        {
            if (_current_led != null)
                _current_led.GetProcessor().Write("stop");
        }

        private void tvLEDList_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeNode tn = e.Node;
            // Level 0 is the root, level 1 a group and level 2 an LED. The root cannot be given
            // LEDs directly or deleted.
            if (tn.Level == 0)
            {
                btnAddLed.Enabled = false;
                btnDelNode.Enabled = false;
            }
            else
            {
                btnAddLed.Enabled = true;
                btnDelNode.Enabled = true;
            }
            if (tn.Level == 2)
            {
                string statusFile = Application.StartupPath + "\\data\\root\\Status\\"+netcfg.LedOwner+"_" + tn.Parent.Text + "_" + tn.Text + "_Status.txt";
                if (File.Exists(statusFile))
                {
                    this.txtInfo.Text = File.ReadAllText(statusFile);
                }
                else txtInfo.Clear();
            }
            else txtInfo.Clear();
        }

        private bool ShowInput(string caption, string text, out string value)
        {
            frmInput frm = new frmInput();
            frm.Text = caption;
            frm.lblName.Text = text;
            frm.lblName.Left = frm.edtValue.Left - frm.lblName.Width-4;
            // Blank or whitespace-only input counts as cancel. The returned value is trimmed.
            if (frm.ShowDialog() == DialogResult.OK && frm.edtValue.Text.Trim() != "")
            {
                value = frm.edtValue.Text.Trim();
                frm.Dispose();
                return true;
            }
            frm.Dispose();
            value = "";
            return false;
        }

        private void btnAddGrp_Click(object sender, EventArgs e)
        {
            string s;
            if (!ShowInput(btnAddGrp.Text, "组名(路名)", out s))
                return;
            TreeNode tn=tvLEDList.Nodes[0];
            bool bExist = false;
            // Group and LED names become parts of target and status file names, so duplicates
            // under one parent are refused.
            foreach (TreeNode item in tn.Nodes)
            {
                if (item.Text == s)
                {
                    bExist = true;
                    break;
                }
            }
            if (!bExist)
            {
                TreeNode tn2 = tn.Nodes.Add(s);
                tn2.ImageIndex = 4;
                tn2.SelectedImageIndex = 4;
                tn.Expand();
            }
            else MessageBox.Show("存在同名组！", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

        }

        private void btnAddLed_Click(object sender, EventArgs e)
        {
            string s;
            TreeNode tn1 = tvLEDList.SelectedNode;
            if (tn1 != null && tn1.Level > 0 )
            {
                // With an LED selected, the new LED goes into that LED's group.
                if (tn1.Level==2) tn1 = tn1.Parent;
                if (!ShowInput(btnAddLed.Text, "播放机名(信息亭名)", out s))
                    return;
                bool bExist = false;
                foreach (TreeNode item in tn1.Nodes)
                {
                    if (item.Text == s)
                    {
                        bExist = true;
                        break;
                    }
                }
                if (!bExist)
                {
                    TreeNode tn2 = tn1.Nodes.Add(s);
                    tn2.ImageIndex = 3;
                    tn2.SelectedImageIndex = 3;
                    tn1.Expand();
                }
                else MessageBox.Show("存在同名播放点！", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);


            }
        }

        private void tvLEDList_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Setting other nodes' Checked below raises AfterCheck again for them (Mono only on a
            // change). This flag makes those nested calls return at once: this call sets every
            // descendant and every ancestor itself.
            if (nodeautocheck)
            {
                return;
            }
            nodeautocheck = true;
            TreeNode tn = e.Node;
            bool bChecked = tn.Checked;
            List<TreeNode> nodes = new List<TreeNode>(new TreeNode[] { tn });
            for (int i = 0; i < nodes.Count; i++)
            {
                foreach (TreeNode item in nodes[i].Nodes)
                {
                    // The new state cascades down through all levels.
                    item.Checked = bChecked;
                    nodes.Add(item);
                }
            }
            while (tn.Level > 0)
            {
                bool bNeedchk = false;
                tn = tn.Parent;
                // A parent ends up checked only when every child has the same state as the node
                // just changed. Any mismatch unchecks the parent, and so on up to the root.
                foreach (TreeNode item in tn.Nodes)
                {
                    if (item.Checked != bChecked)
                    {
                        bNeedchk = true;
                        break;
                    }
                }
                if (bNeedchk) bChecked = false;
                tn.Checked = bChecked;
            }
            nodeautocheck = false;
        }

        private void btnDelNode_Click(object sender, EventArgs e)
        {
            TreeNode tn = tvLEDList.SelectedNode;
            if (tn == null) return;
            tn.Remove();
        }

        private void btnConfig_Click(object sender, EventArgs e)
        {
            // The timer stays off while the dialog is open. The finally block turns it back on and
            // disposes the form even if a port fails to parse.
            PingTimer.Enabled = false;
            frmNetCfg frm = new frmNetCfg();
            try
            {
                frm.edtSvrPort.Text = netcfg.ServerPort.ToString();
                frm.edtFtpIp.Text = netcfg.FtpIp;
                frm.edtFtpPort.Text = netcfg.FtpPort.ToString();
                frm.edtFtpUser.Text = netcfg.FtpUser;
                frm.edtFtpPwd.Text = netcfg.FtpPwd;
                frm.edtOwner.Text = netcfg.LedOwner;
                frm.nudRereshTime.Value = netcfg.RefreshTime;
                frm.nudBreakTime.Value = netcfg.BreakLinkTime;
                frm.cbbEncoding.SelectedIndex = frm.cbbEncoding.Items.IndexOf(netcfg.FtpEncoding);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // ushort.Parse throws on text that is not a number from 0 to 65535.
                    netcfg.ServerPort = ushort.Parse(frm.edtSvrPort.Text);
                    netcfg.FtpIp = frm.edtFtpIp.Text;
                    netcfg.FtpPort = ushort.Parse(frm.edtFtpPort.Text);
                    netcfg.FtpUser = frm.edtFtpUser.Text;
                    netcfg.FtpPwd = frm.edtFtpPwd.Text;
                    netcfg.LedOwner = frm.edtOwner.Text;
                    Processor.SetOwner(netcfg.LedOwner);
                    netcfg.RefreshTime = (int)frm.nudRereshTime.Value;
                    netcfg.BreakLinkTime = (int)frm.nudBreakTime.Value;
                    netcfg.FtpEncoding = frm.cbbEncoding.Text;
                }
            }
            finally
            {
                if (netcfg.ServerMode == 1)
                {
                    // RefreshTime is in minutes. For example, 5 gives 5 × 60000 = 300000 ms. Live
                    // mode keeps its fixed 1000 ms interval, so the interval is only recalculated
                    // in FTP mode.
                    PingTimer.Interval = netcfg.RefreshTime * 60000;
                }
                PingTimer.Enabled = true;
                frm.Dispose();
            }
        }

        public void SetStatusMessage(int index, string txt)
        {
            switch (index)
            {
                case 1:
                    lblStatus1.Text = txt;
                    break;
                case 2:
                    lblStatus2.Text = txt;
                    break;
                case 3:
                    progressBar1.Text = txt;
                    break;

            }
        }

        private void rbtnSvr_CheckedChanged(object sender, EventArgs e)
        {
            if (rbtnSvr.Checked)
            {
                InfoTimer.Enabled = false;
                netcfg.ServerMode = 0;
                timeRun = DateTime.Now;
                RefreshLSPList();
                // Entering live mode always starts with an empty LED list. Players appear again as
                // they connect.
                leds = new List<LED>();
                LEDList.Nodes.Clear();
                btnPlay.Enabled = btnPause.Enabled = btnStop.Enabled = false;
                listener = new Listener(this);
                t = new Thread(listener.Doing);
                t.Start();
                LEDList.AllowDrop = true;
                //开启定时器
                PingTimer.Enabled = false;
                PingTimer.Interval = 1000;
                PingTimer.Enabled = true;
                //设置播放机连接状态指示
                SetStatusMessage(2, "等待播放计算机连接……");
                //调整显示窗格
                splFtp.Hide();
                splFtp.Dock = DockStyle.None;
                panelSvr.Dock = DockStyle.Fill;
                panelSvr.Show();
                Padding pd=splitContainer1.Panel1.Padding;
                pd.Bottom = statusStrip1.Height + 1;
                splitContainer1.Panel1.Padding = pd;
                splitContainer1.Panel2Collapsed = true;
                this.Height = 311;
                progressBar1.Visible = false;
                InfoTimer.Enabled = true;
            }
        }

        private void rbtnFtp_CheckedChanged(object sender, EventArgs e)
        {
            if (rbtnFtp.Checked)
            {
                InfoTimer.Enabled = false;
                netcfg.ServerMode = 1;
                timeRun = DateTime.Now;
                PingTimer.Enabled = false;
                // RefreshTime is in minutes. For example, 2 gives 120000 ms between status fetches
                // from the FTP relay.
                PingTimer.Interval = netcfg.RefreshTime * 60000;
                PingTimer.Enabled = true; 
                RefreshLSPList();
                if (listener!=null)
                {
                    listener.Stop();
                    // The listener thread must end before the LEDs are stopped and cleared.
                    // listener is set to null so returning to live mode starts a fresh one.
                    t.Join();
                    listener = null;
                    if (leds != null)
                    {
                        foreach (LED led in leds)
                        {
                            Processor p = led.GetProcessor();
                            if (p != null)
                                p.Stop();
                        }
                        leds.Clear();
                        LEDList.Nodes.Clear();
                    }
                }
                panelSvr.Hide();
                panelSvr.Dock = DockStyle.None;
                Padding pd = splitContainer1.Panel1.Padding;
                pd.Bottom = 0;
                splitContainer1.Panel1.Padding = pd;
                pd = splitContainer1.Panel2.Padding;
                pd.Bottom = statusStrip1.Height + 1;
                splitContainer1.Panel2.Padding = pd;
                splitContainer1.Panel2Collapsed = false;
                this.Height = 477;
                splitContainer1.SplitterDistance = 280;

                splFtp.Dock = DockStyle.Fill;
                SetStatusMessage(2, "FTP服务器: " + netcfg.FtpIp);
                progressBar1.Text = "";
                progressBar1.Visible = true;
                splFtp.Show();
                InfoTimer.Enabled = true;
            }
        }

        public void SetProgress(long nTotal, long nValue, string sMsg)
        {
            // "finish" only resets the bar and logs the end. It does not touch the stored totals.
            if (sMsg.Equals("finish"))
            {
                progressBar1.Value = 0;
                lstMessage.Items.Add(LogTime() + "传输结束。");
                return;
            }
            // A total of zero or less, or a negative value, keeps the last known figure.
            // TransferProgress can therefore pass only the byte count. For example, 300 of 1200
            // bytes gives 25.
            if (nTotal > 0) nTranTotal = nTotal;
            if (nValue >= 0) nTranValue = nValue;
            if (nTranTotal != 0 && nTranValue <= nTranTotal)
            {
                progressBar1.Value = (int)(nTranValue * 100 / nTranTotal);
            }
            // Empty messages are not logged, and neither is a message equal to the last list item.
            if (!sMsg.Equals(string.Empty)
                && !lstMessage.Items[lstMessage.Items.Count - 1].Equals(sMsg))
                lstMessage.Items.Add(LogTime() + sMsg);
            lstMessage.SelectedIndex = lstMessage.Items.Count - 1;
            this.Refresh();
        }

        private void TransferProgress(object sender, FtpTransferProgressEventArgs e)
        {
            nTranValue = e.BytesTransfered;
            string strMsg = "";
            SetProgress(nTranTotal, nTranValue, strMsg);
            Thread.Sleep(0);
        }

        private void btnSendFtp_Click(object sender, EventArgs e)
        {
            // Status polling is paused during the send and turned back on at every exit.
            PingTimer.Enabled = false;
            if (LSPList.SelectedItem == null)
            {
                MessageBox.Show("请先选择本地节目文件。", "未选择节目", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                PingTimer.Enabled = true;
                return;
            }
            //登录FTP服务器
            string lsp = LSPList.SelectedItem.ToString();
            // A new Processor is created per click, so the progress handlers are attached to a
            // fresh object each time and never stack up.
            Processor ftp = new Processor(netcfg.FtpIp, netcfg.FtpPort, netcfg.FtpUser, netcfg.FtpPwd,netcfg.FtpEncoding);
            if (!ftp.ftpConnected)
            {
                lstMessage.Items.Add(LogTime() + "连接FTP服务器(" + netcfg.FtpIp + ")失败！");
                lstMessage.SelectedIndex = lstMessage.Items.Count - 1;
                PingTimer.Enabled = true;
                return;
            }
            lstMessage.Items.Add(LogTime() + "已成功连接FTP服务器(" + netcfg.FtpIp + ")！");
            lstMessage.SelectedIndex = lstMessage.Items.Count - 1;
            ftp._ftp.TransferProgress += TransferProgress;
            //判断被选中的LED节点，生成目标文件路径
            List<string> ledlst=new List<string>();
            GetSelectLeds(ledlst, false);
            //lsp发送到FTP
            Processor.SetOwner(netcfg.LedOwner);
            ftp.OnTransfer += SetProgress;
            ftp.FtpSendLSP(lsp,ledlst);
            ftp.Stop();
            PingTimer.Enabled = true;
        }

        private void GetSelectLeds(List<string> ledlst,bool bAllNode)
        {
            ledlst.Clear();
            TreeNode tnRoot = tvLEDList.Nodes[0];
            if (!bAllNode&&tnRoot.Checked)
            {
                // Target names are built as follows. A checked root becomes owner_ALL, a checked
                // group becomes owner_group_ALL, and otherwise each checked LED becomes
                // owner_group_led. For example, owner "A", group "G1" and LED "P1" give "A_G1_P1".
                ledlst.Add(netcfg.LedOwner + "_ALL");
                return;
            }
            // With bAllNode true, checks are ignored and every LED is listed individually.
            foreach (TreeNode tn in tnRoot.Nodes)
            {
                if (!bAllNode&&tn.Checked)
                {
                    ledlst.Add(netcfg.LedOwner + "_" + tn.Text + "_ALL");
                    continue;
                }
                foreach (TreeNode tn2 in tn.Nodes)
                {
                    if (bAllNode||tn2.Checked)
                        ledlst.Add(netcfg.LedOwner + "_" + tn.Text + "_" + tn2.Text);
                }

            }
        }

        private void SetLedsStatus()
        {
            string s;
            string statusRoot=Application.StartupPath + "\\data\\root\\Status\\";
            foreach (TreeNode tn in tvLEDList.Nodes[0].Nodes)
            {
                foreach (TreeNode tn2 in tn.Nodes)
                {
                    // The status file name is the LED target name plus "_Status.txt". A missing or
                    // stale file marks the LED red with image 2.
                    s = netcfg.LedOwner+"_" + tn.Text + "_" + tn2.Text + "_Status.txt";
                    if (File.Exists(statusRoot+ s))
                    {
                        DateTime dtNew = new DateTime();
                        dtNew = DateTime.Now;
                        DateTime dtUTCNew = dtNew.ToUniversalTime();
                        // One tick is 100 ns, so dividing the tick difference by 600,000,000 gives
                        // whole minutes, and integer division truncates. For example, a file
                        // written 90 s ago gives 900,000,000 / 600,000,000 = 1, so it still counts
                        // as online when BreakLinkTime is 1. Both times are UTC, so the local time
                        // zone does not matter.
                        if ((dtUTCNew.Ticks - File.GetLastWriteTimeUtc(statusRoot + s).Ticks)/600000000 <= netcfg.BreakLinkTime)
                        {
                            tn2.ForeColor = System.Drawing.Color.Lime;
                            tn2.ImageIndex = 1;
                            tn2.SelectedImageIndex = 1;
                            continue;
                        }
                    }
                    tn2.ImageIndex = 2;
                    tn2.SelectedImageIndex = 2;
                    tn2.ForeColor = Color.Red;
                }
            }
        }

        private string LogTime()
        {
            return DateTime.Now.ToString("【yyyy-M-d H:mm:ss】- ");
        }

        private void GetFtpLEDStatus()
        {
            //获取FTP上的状态文件
            Processor ftp = new Processor(netcfg.FtpIp, netcfg.FtpPort, netcfg.FtpUser, netcfg.FtpPwd,netcfg.FtpEncoding);
            if (!ftp.ftpConnected)
            {
                lstMessage.Items.Add(LogTime() + "连接FTP服务器(" + netcfg.FtpIp + ")失败！");
                lstMessage.SelectedIndex = lstMessage.Items.Count - 1;
                return;
            }
            lstMessage.Items.Add(LogTime() + "已成功连接FTP服务器(" + netcfg.FtpIp + ")！");
            //跟生成目标文件路径
            List<string> ledlst = new List<string>();
            lstMessage.Items.Add(LogTime() + "获取信息屏状态文件……");
            lstMessage.SelectedIndex = lstMessage.Items.Count - 1;
            GetSelectLeds(ledlst,true);
            //状态文件刷新树形LED视图
            Processor.SetOwner(netcfg.LedOwner);
            ftp.FtpGetLEDState(ledlst);
            ftp.Stop();
            // SetLedsStatus reads the local status files, so it must run after FtpGetLEDState.
            SetLedsStatus();
            lstMessage.Items.Add(LogTime() + "已成功获取所有信息屏状态。");
            lstMessage.SelectedIndex = lstMessage.Items.Count - 1;
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            if (File.Exists(Application.StartupPath + "\\remoteleds.cfg"))
            {
                tvLEDList.Nodes.Clear();
                SerializeTree.TreeViewDataAccess.LoadTreeViewData(tvLEDList, Application.StartupPath + "\\remoteleds.cfg");
            }
            if (File.Exists(Application.StartupPath + "\\servernet.cfg"))
            {
                try
                {
                    FileStream fsNetcfg = new FileStream(Application.StartupPath + "\\servernet.cfg", FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
                    netcfg = XML_NETCFG.Deserialize(fsNetcfg) as MyNetConfig;
                    fsNetcfg.Close();
                }
                catch (Exception ex)
                {
                    netcfg = new MyNetConfig();
                }
            }
            else
            {
                netcfg = new MyNetConfig();
            }
            //数据文件
            string sRoot = Application.StartupPath + "\\data\\root";
            // Status files and packages are kept under data\root, and SetRoot below points
            // Processor there.
            if (!Directory.Exists(sRoot)) Directory.CreateDirectory(sRoot);

            Processor.SetOwner(netcfg.LedOwner);
            Processor.SetRoot(Application.StartupPath + "\\data\\root\\",true);
            RefreshLSPList();
            panelSvr.Hide();
            panelSvr.Dock = DockStyle.None;
            splFtp.Dock = DockStyle.Fill;
            splitContainer1.Panel2Collapsed = false;
            this.Height = 477;
            splitContainer1.SplitterDistance = 280;
            splFtp.Show();
            // netcfg is only loaded above, and both mode handlers read it. The mode switch must
            // therefore stay after loading the config.
            if (netcfg.ServerMode == 0)
            {
                rbtnSvr.Checked = true;
                // rbtnSvr is already checked in the designer, so setting Checked to true changes
                // nothing and raises no CheckedChanged. The handler is therefore called directly.
                // rbtnFtp below does change state, so its handler fires by itself.
                rbtnSvr_CheckedChanged(null, null);
            }
            else
            {
                rbtnFtp.Checked = true;
            }
            PingTimer.Enabled = true;
            lstMessage.Items.Clear();
        }

        private void btnDelFile_Click(object sender, EventArgs e)
        {
            if (LSPList.SelectedItem == null) return;
            string sLsp = LSPList.SelectedItem.ToString();
            // MediaFileUsed runs first. Afterwards, only package files whose full path is not a
            // key in Processor.mediafileuse are deleted.
            Processor.MediaFileUsed(sLsp, false);
            //search media file
            foreach (FileInfo fi in Processor.lsps[sLsp])
            { if (!Processor.mediafileuse.ContainsKey(fi.FullName)) File.Delete(fi.FullName); }
            if (File.Exists(Processor.root + sLsp)) File.Delete(Processor.root + sLsp);
            Processor.lsps.Remove(sLsp);    //否则RefreshLSPList会再列出已删除的节目
            LSPList.Items.Remove(LSPList.SelectedItem);
        }

        private void lstMessage_ControlAdded(object sender, ControlEventArgs e)
        {
            // The message list is kept at 1000 entries by dropping the oldest.
            if (lstMessage.Items.Count > 1000) lstMessage.Items.RemoveAt(0);
            lstMessage.SelectedIndex = lstMessage.Items.Count - 1;
        }

        private void SendOk(object param)
        {
            // Each finished send counts down, and the completion message shows once all checked
            // players are done.
            nSendNum--;
            if (nSendNum <= 0)
                MessageBox.Show("发送完成。");
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            if (LSPList.SelectedItem == null) return;
            string lsp = LSPList.SelectedItem.ToString();
            // The count of checked players is set before any send thread starts. This way an early
            // finishing send cannot bring the counter to zero too soon.
            nSendNum = 0;
            foreach (TreeNode tn in LEDList.Nodes)
            {
                if (tn.Checked) nSendNum++;
            }
            foreach (TreeNode tn in LEDList.Nodes)
            {
                if (tn.Checked)
                {
                    LED led = tn.Tag as LED;
                    led.OnSendOk = SendOk;
                    led.lsp = lsp;
                    Thread t = new Thread(new ThreadStart(led.SendLSP));
                    t.Start();
                    RefreshLEDList();
                }
            }
        }

        private void LEDList_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeNode tn = LEDList.SelectedNode;
            if (tn != null)
            {
                LED led = tn.Tag as LED;
                _current_led = led;
                RefreshLEDList();
            }
            else
            {
                _current_led = null;
                btnPlay.Enabled = btnPause.Enabled = btnStop.Enabled = false;
            }
        }

        private void InfoTimer_Tick(object sender, EventArgs e)
        {
            TimeSpan ts = DateTime.Now.Subtract(timeRun);
            string sTime;
            // Days are shown only from one full day on. For example, 1 day, 2 h, 3 min and 4 s
            // reads "1天2小时3分钟4秒".
            if (ts.Days < 1) sTime = "";else sTime = ts.Days.ToString()+"天";
            sTime+=string.Format("{0}小时{1}分钟{2}秒", ts.Hours, ts.Minutes, ts.Seconds);
            if (netcfg.ServerMode == 0)
                SetStatusMessage(1, "实时模式  已运行: " + sTime);
            else
                SetStatusMessage(1, "中转模式  已运行: " + sTime);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            foreach (TreeNode tn in LEDList.Nodes)
            {
                tn.Checked = true;
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            foreach (TreeNode tn in LEDList.Nodes)
            {
                tn.Checked = false;
            }
        }

    }
}
