/*
 * Edits a lspcfgfile settings object and the main form's list of LED windows through a tabbed
 * modal dialog. The caller must assign lspcfg and mainform before the form loads, because
 * LspConfig_Load copies every setting into the controls from them and builds one tab per existing
 * LED window. Some check boxes and the device combo write into lspcfg as soon as they change, so
 * those values stand even if the dialog is cancelled. The OK handler copies the remaining controls
 * back and adds or removes the program's Run entry in the machine registry. Changing the LED count
 * adds or closes windows on mainform immediately, and closing the form calls Unbind on every
 * window still listed.
 */
namespace CallaFen
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Security;
    using System.Windows.Forms;
    using Microsoft.Win32;

    public class LspConfig : Form
    {
        public int NetDeviceIndex;
        public bool NetSendEnabled;
        public bool NoNetDisp;
        public bool bAutoRun;
        public bool bAutoLoad;
        public bool bAutoPlay_Auto;
        public bool bAutoPlay_Norm;
        private bool bIPErr1;
        private bool bIPErr2;
        private IContainer components = null;
        private Button btnSetLEDNum;
        private Button button2;
        private Button button3;
        private CheckBox chkAuto_Play_Auto;
        private CheckBox chkAuto_Play_Normal;
        private CheckBox chkAuto_Run;
        private CheckBox chkNetNoDisplay;
        private CheckBox chkNetSend;
        private CheckBox chkNoSaveNotify;
        private CheckBox chkReboot;
        private CheckBox chkRestartDay;
        private CheckBox chkShowCtrlDot;
        /// <summary>
        /// Settings object that LspConfig_Load reads and that the change handlers and button2_Click
        /// write; it must be set before the form is shown.
        /// </summary>
        public lspcfgfile lspcfg;
        public List<string> lstAudioDevs = new List<string>();
        /// <summary>
        /// Owner of the LEDs list and of net.devices; LspConfig_Load, btnSetLEDNum_Click and
        /// LspConfig_FormClosing all dereference it, so it must be set before the form is shown.
        /// </summary>
        public MainForm mainform;
        private NumericUpDown numLED;

        public LspConfig()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Grows or shrinks mainform.LEDs to the value in numLED and keeps tabLED's pages in the
        /// same order and at the same indexes as the windows. Example: with 3 windows and a value
        /// of 5, AddLEDWindow runs twice and the windows at indexes 3 and 4 get tabs; with a value
        /// of 1, indexes 2 and then 1 are removed.
        /// </summary>
        private void btnSetLEDNum_Click(object sender, EventArgs e)
        {
            int num3;
            int count = this.mainform.LEDs.Count;
            int num2 = (int)this.numLED.Value;
            if (num2 > count)
            {
                // num3 counts from one here, so after each AddLEDWindow call the window is read
                // back at num3 - 1.
                for (num3 = count + 1; num3 <= num2; num3++)
                {
                    this.mainform.AddLEDWindow();
                    LEDWindow window = this.mainform.LEDs[num3 - 1];
                    TabPage page = new TabPage(window.Name);
                    // The settings panel for the window fills the new tab page, as in
                    // LspConfig_Load.
                    fraLEDSet set = new fraLEDSet(window);
                    set.Parent = page;
                    set.Dock = DockStyle.Fill;
                    set.Show();
                    this.tabLED.TabPages.Add(page);
                }
            }
            else if (num2 < count)
            {
                // Counting down from the last index keeps the lower indexes valid while entries
                // leave both lists. num2 is at least 1 because numLED's minimum is 1, so at least
                // one window remains.
                for (num3 = count - 1; num3 >= num2; num3--)
                {
                    LEDWindow window2 = this.mainform.LEDs[num3];
                    // The window is closed and taken out of LEDs before Unbind, and the tab page
                    // at the same index goes last, so tabLED matches LEDs again at the end of each
                    // pass.
                    window2.Close();
                    this.mainform.LEDs.Remove(window2);
                    this.mainform.RemoveLEDTab(num3);
                    window2.Unbind();
                    this.tabLED.TabPages.RemoveAt(num3);
                }
            }
        }

        /// <summary>
        /// OK handler: button2 carries DialogResult.OK, so the form closes after this returns
        /// unless DialogResult is set to None.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if ((this.chkEnRemoteSvr.Checked && this.bIPErr1) || (this.chkRemoteFtp.Checked && this.bIPErr2))
            {
                MessageBox.Show(ZjStr.str_ChekIPStrErr, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                base.DialogResult = DialogResult.None;
            }
            this.lspcfg.AutoReboot = this.chkReboot.Checked;
            this.lspcfg.RestartDay = this.chkRestartDay.Checked;
            this.lspcfg.RestartOnTime = this.chkRestartTime.Checked;
            // Times are stored as H:mm:ss strings, the pattern LspConfig_Load parses with
            // ParseExact, so the two must stay in step; for example, 7:05 pm is stored as
            // 19:05:00.
            this.lspcfg.RebootTime = this.dtpReboot.Value.ToString("H:mm:ss");
            this.lspcfg.RestartTime = this.dtpRestart.Value.ToString("H:mm:ss");
            this.lspcfg.RestartMin = (int)this.nudMin.Value;
            try
            {
                RegistryKey key;
                // EnableAutoRun was already set by chkAuto_Run_CheckedChanged, so this branch
                // follows the box's current state. Writing under LocalMachine can fail without
                // sufficient rights; the two catch blocks report that and let the settings below
                // still be saved.
                if (this.lspcfg.EnableAutoRun)
                {
                    key = Registry.LocalMachine.OpenSubKey("SOFTWARE", true).OpenSubKey("Microsoft", true).OpenSubKey(@"Windows\CurrentVersion\Run", true);
                    if (key != null)
                    {
                        // The value is named Lsppro and holds the running executable's path. The
                        // else branch deletes that name only when it exists, because DeleteValue
                        // without the throw flag raises an exception for a missing value.
                        key.SetValue("Lsppro", Application.ExecutablePath);
                    }
                }
                else
                {
                    RegistryKey key2 = Registry.LocalMachine.OpenSubKey("SOFTWARE", true).OpenSubKey("Microsoft", true).OpenSubKey(@"Windows\CurrentVersion\Run", true);
                    if ((key2 != null) && (key2.GetValue("Lsppro") != null))
                    {
                        key2.DeleteValue("Lsppro");
                    }
                }
            }
            catch (UnauthorizedAccessException exception)
            {
                MessageBox.Show(ZjStr.strErr_WriteReg + "(" + exception.Message + ")", ZjStr.strErr, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (SecurityException exception2)
            {
                MessageBox.Show(ZjStr.strErr_WriteReg + "(" + exception2.Message + ")", ZjStr.strErr, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            this.lspcfg.EnableRemoteCtrl = this.chkEnRemoteSvr.Checked;
            this.lspcfg.ServerIP = this.edtSvrIp.Text;
            this.lspcfg.ServerPort = this.edtTcpPort.Text;
            this.lspcfg.EnableFtp = this.chkRemoteFtp.Checked;
            this.lspcfg.LedName = this.edtName.Text;
            this.lspcfg.LedGroup = this.edtGroup.Text;
            this.lspcfg.FtpRefreshMin = (int)this.nudFtpRefresh.Value;
            this.lspcfg.TopMostPlayWnd = this.chkTopMost.Checked;
            this.lspcfg.VREnabled = this.chkEnVR.Checked;
            // The path and file name are read back only while video recording is on; otherwise the
            // values loaded earlier stay. A blank path falls back to a data folder under the
            // startup path, and a blank name falls back to LspRec.
            if (this.lspcfg.VREnabled)
            {
                this.lspcfg.VRPath = this.edtVRPath.Text.Trim();
                this.lspcfg.VRFileName = this.edtVRFileName.Text.Trim();
                if (this.lspcfg.VRPath.Equals(string.Empty))
                {
                    this.lspcfg.VRPath = Application.StartupPath + @"\data";
                }
                if (this.lspcfg.VRFileName.Equals(string.Empty))
                {
                    this.lspcfg.VRFileName = @"LspRec";
                }
                this.lspcfg.VRSamePrgName = this.chkVRSamePrgName.Checked;
                this.lspcfg.VRAudioCapture = this.chkVRAudioCapture.Checked;
            }
            this.lspcfg.NoSaveNotify = this.chkNoSaveNotify.Checked;
            this.lspcfg.ShowCtrlDot = this.chkShowCtrlDot.Checked;
            this.lspcfg.HideMouse = this.chkHideMouse.Checked;
            this.lspcfg.ShowBackImg = this.chkShowBackImg.Checked;
            this.lspcfg.AutoAdjLedWindow = this.chkAutoAdjLedWindow.Checked;
        }

        /// <summary>
        /// Starts the folder dialog at the current path only when that path is an existing
        /// directory, and writes the result back only on OK, so cancelling leaves the text as it
        /// was.
        /// </summary>
        private void btnVRBrowsPath_Click(object sender, EventArgs e)
        {
            if (!this.edtVRPath.Text.Equals(string.Empty) && Directory.Exists(this.edtVRPath.Text))
            {
                this.folderBrowserDialog1.SelectedPath = this.edtVRPath.Text;
            }
            if (this.folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                this.edtVRPath.Text = this.folderBrowserDialog1.SelectedPath;
            }
        }

        /// <summary>
        /// Stores the visible description text, not the device Name; LspConfig_Load looks for
        /// either form when it restores the selection.
        /// </summary>
        private void cbbNetDevice_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.lspcfg.NetDevice = this.cbbNetDevice.Text.Trim();
        }

        private void chkAuto_Load_CheckedChanged(object sender, EventArgs e)
        {
            this.lspcfg.EnableAutoLoad = this.chkAuto_Load.Checked;
        }

        private void chkAuto_Play_Auto_CheckedChanged(object sender, EventArgs e)
        {
            this.lspcfg.EnableAutoPlay_Auto = this.chkAuto_Play_Auto.Checked;
        }

        private void chkAuto_Play_Normal_CheckedChanged(object sender, EventArgs e)
        {
            this.lspcfg.EnableAutoPlay_Normal = this.chkAuto_Play_Normal.Checked;
        }

        /// <summary>
        /// Only the flag changes here; the registry Run entry is written or removed when OK is
        /// pressed.
        /// </summary>
        private void chkAuto_Run_CheckedChanged(object sender, EventArgs e)
        {
            this.lspcfg.EnableAutoRun = this.chkAuto_Run.Checked;
        }

        /// <summary>
        /// Enables or disables the remote server fields and their labels, the same set that
        /// LspConfig_Load sets on opening.
        /// </summary>
        private void chkEnRemoteSvr_CheckedChanged(object sender, EventArgs e)
        {
            this.edtName.Enabled = this.chkEnRemoteSvr.Checked;
            this.edtGroup.Enabled = this.chkEnRemoteSvr.Checked;
            this.edtSvrIp.Enabled = this.chkEnRemoteSvr.Checked;
            this.edtTcpPort.Enabled = this.chkEnRemoteSvr.Checked;
            this.label10.Enabled = this.chkEnRemoteSvr.Checked;
            this.label6.Enabled = this.chkEnRemoteSvr.Checked;
            this.label2.Enabled = this.chkEnRemoteSvr.Checked;
            this.label3.Enabled = this.chkEnRemoteSvr.Checked;
        }

        /// <summary>
        /// Hub recording and video recording exclude each other. Turning hub recording on clears
        /// chkEnVR, which, if it was checked, also runs chkEnVR_CheckedChanged, and this handler
        /// then disables the video recording inputs.
        /// </summary>
        private void chkEnVideoRecord_CheckedChanged(object sender, EventArgs e)
        {
            if (this.chkEnHubRecord.Checked)
            {
                this.chkEnVR.Checked = false;
                this.edtVRFileName.Enabled = this.chkEnVR.Checked;
                this.edtVRPath.Enabled = this.chkEnVR.Checked;
                this.btnVRBrowsPath.Enabled = this.chkEnVR.Checked;
                this.chkVRAudioCapture.Enabled = this.chkEnVR.Checked;
                this.chkVRSamePrgName.Enabled = this.chkEnVR.Checked;
            }
            this.lspcfg.HubRecEnabled = this.chkEnHubRecord.Checked;
        }

        /// <summary>
        /// The counterpart of chkEnVideoRecord_CheckedChanged: checking video recording clears hub
        /// recording and its stored flag. The inputs below follow this box in either state.
        /// </summary>
        private void chkEnVR_CheckedChanged(object sender, EventArgs e)
        {
            if (this.chkEnVR.Checked)
            {
                this.chkEnHubRecord.Checked = false;
                this.lspcfg.HubRecEnabled = this.chkEnHubRecord.Checked;
            }
            this.edtVRFileName.Enabled = this.chkEnVR.Checked;
            this.edtVRPath.Enabled = this.chkEnVR.Checked;
            this.btnVRBrowsPath.Enabled = this.chkEnVR.Checked;
            this.chkVRAudioCapture.Enabled = this.chkEnVR.Checked;
            this.chkVRSamePrgName.Enabled = this.chkEnVR.Checked;
        }

        private void chkNetNoDisplay_CheckedChanged(object sender, EventArgs e)
        {
            this.lspcfg.NoDisplayOnNetSend = this.chkNetNoDisplay.Checked;
        }

        /// <summary>
        /// Turning net send off disables the device combo and the no-display box and unchecks that
        /// box; through its handler this sets NoDisplayOnNetSend to false when the box was checked.
        /// </summary>
        private void chkNetSend_CheckedChanged(object sender, EventArgs e)
        {
            this.lspcfg.EnableNetSend = this.chkNetSend.Checked;
            this.lblNetSend.Enabled = this.chkNetSend.Checked;
            this.cbbNetDevice.Enabled = this.chkNetSend.Checked;
            this.chkNetNoDisplay.Enabled = this.chkNetSend.Checked;
            if (!this.chkNetNoDisplay.Enabled)
            {
                this.chkNetNoDisplay.Checked = false;
            }
        }

        private void chkRemoteFtp_CheckedChanged(object sender, EventArgs e)
        {
            this.nudFtpRefresh.Enabled = this.chkRemoteFtp.Checked;
            this.label4.Enabled = this.chkRemoteFtp.Checked;
        }

        private void chkReboot_CheckedChanged(object sender, EventArgs e)
        {
            this.dtpReboot.Enabled = this.chkReboot.Checked;
        }

        private void chkRestartDay_CheckedChanged(object sender, EventArgs e)
        {
            this.dtpRestart.Enabled = this.chkRestartDay.Checked;
        }

        private void chkRestartTime_CheckedChanged(object sender, EventArgs e)
        {
            this.nudMin.Enabled = this.chkRestartTime.Checked;
            this.lblMg.Enabled = this.chkRestartTime.Checked;
            this.lblFz.Enabled = this.chkRestartTime.Checked;
        }

        /// <summary>
        /// When the recording takes the program's name, the file name box is disabled, but its text
        /// is still saved on OK.
        /// </summary>
        private void chkVRSamePrgName_CheckedChanged(object sender, EventArgs e)
        {
            if (this.chkVRSamePrgName.Checked)
            {
                this.edtVRFileName.Enabled = false;
            }
            else
            {
                this.edtVRFileName.Enabled = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if ((disposing && (this.components != null)))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lets through only the digits 0 to 9 and backspace; any other typed character is replaced
        /// by the null character.
        /// </summary>
        private void edtTcpPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (((e.KeyChar < '0') || (e.KeyChar > '9')) && (e.KeyChar != '\b'))
            {
                e.KeyChar = '\0';
            }
        }

        /// <summary>
        /// Builds the controls. Text, positions and sizes come from the form's resources through
        /// ApplyResources, and the code sets the ranges and defaults: numLED 1 to 256 starting at
        /// 1, nudFtpRefresh 1 to 1440 starting at 4, nudMin 1 to 1440 starting at 30. It also
        /// connects the event handlers above and makes button2 the OK button and button3 the Cancel
        /// button.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(LspConfig));
            this.tabConfig = new TabControl();
            this.tabPage1 = new TabPage();
            this.chkTopMost = new CheckBox();
            this.tabLED = new TabControl();
            this.btnSetLEDNum = new Button();
            this.numLED = new NumericUpDown();
            this.label1 = new Label();
            this.tabPage2 = new TabPage();
            this.chkAuto_Play_Normal = new CheckBox();
            this.chkAuto_Play_Auto = new CheckBox();
            this.chkAuto_Load = new CheckBox();
            this.chkAuto_Run = new CheckBox();
            this.tabPage3 = new TabPage();
            this.groupBox2 = new GroupBox();
            this.chkNetNoDisplay = new CheckBox();
            this.cbbNetDevice = new ComboBox();
            this.lblNetSend = new Label();
            this.chkNetSend = new CheckBox();
            this.groupBox1 = new GroupBox();
            this.edtSvrIp = new TextBox();
            this.label10 = new Label();
            this.edtTcpPort = new TextBox();
            this.edtGroup = new TextBox();
            this.label6 = new Label();
            this.edtName = new TextBox();
            this.chkEnRemoteSvr = new CheckBox();
            this.label2 = new Label();
            this.label3 = new Label();
            this.groupBox3 = new GroupBox();
            this.nudFtpRefresh = new NumericUpDown();
            this.label4 = new Label();
            this.chkRemoteFtp = new CheckBox();
            this.tabPageVr = new TabPage();
            this.grpVR = new GroupBox();
            this.chkVRAudioCapture = new CheckBox();
            this.chkVRSamePrgName = new CheckBox();
            this.label13 = new Label();
            this.edtVRFileName = new TextBox();
            this.btnVRBrowsPath = new Button();
            this.chkEnVR = new CheckBox();
            this.edtVRPath = new TextBox();
            this.label12 = new Label();
            this.label11 = new Label();
            this.groupBox4 = new GroupBox();
            this.chkEnHubRecord = new CheckBox();
            this.tabPage4 = new TabPage();
            this.chkAutoAdjLedWindow = new CheckBox();
            this.chkShowBackImg = new CheckBox();
            this.chkHideMouse = new CheckBox();
            this.chkShowCtrlDot = new CheckBox();
            this.chkNoSaveNotify = new CheckBox();
            this.lblFz = new Label();
            this.lblMg = new Label();
            this.nudMin = new NumericUpDown();
            this.dtpRestart = new DateTimePicker();
            this.dtpReboot = new DateTimePicker();
            this.chkRestartTime = new CheckBox();
            this.chkRestartDay = new CheckBox();
            this.chkReboot = new CheckBox();
            this.button2 = new Button();
            this.button3 = new Button();
            this.folderBrowserDialog1 = new FolderBrowserDialog();
            this.tabConfig.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.numLED.BeginInit();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.nudFtpRefresh.BeginInit();
            this.tabPageVr.SuspendLayout();
            this.grpVR.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.nudMin.BeginInit();
            base.SuspendLayout();
            manager.ApplyResources(this.tabConfig, "tabConfig");
            this.tabConfig.BackgroundImage = null;
            this.tabConfig.Controls.Add(this.tabPage1);
            this.tabConfig.Controls.Add(this.tabPage2);
            this.tabConfig.Controls.Add(this.tabPage3);
            this.tabConfig.Controls.Add(this.tabPageVr);
            this.tabConfig.Controls.Add(this.tabPage4);
            this.tabConfig.Font = null;
            this.tabConfig.Name = "tabConfig";
            this.tabConfig.SelectedIndex = 0;
            manager.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.BackgroundImage = null;
            this.tabPage1.Controls.Add(this.chkTopMost);
            this.tabPage1.Controls.Add(this.tabLED);
            this.tabPage1.Controls.Add(this.btnSetLEDNum);
            this.tabPage1.Controls.Add(this.numLED);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Font = null;
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            manager.ApplyResources(this.chkTopMost, "chkTopMost");
            this.chkTopMost.BackgroundImage = null;
            this.chkTopMost.Font = null;
            this.chkTopMost.Name = "chkTopMost";
            this.chkTopMost.UseVisualStyleBackColor = true;
            manager.ApplyResources(this.tabLED, "tabLED");
            this.tabLED.BackgroundImage = null;
            this.tabLED.Font = null;
            this.tabLED.Name = "tabLED";
            this.tabLED.SelectedIndex = 0;
            manager.ApplyResources(this.btnSetLEDNum, "btnSetLEDNum");
            this.btnSetLEDNum.BackgroundImage = null;
            this.btnSetLEDNum.Font = null;
            this.btnSetLEDNum.Name = "btnSetLEDNum";
            this.btnSetLEDNum.UseVisualStyleBackColor = true;
            this.btnSetLEDNum.Click += new EventHandler(this.btnSetLEDNum_Click);
            manager.ApplyResources(this.numLED, "numLED");
            this.numLED.Font = null;
            this.numLED.Maximum = new decimal(new int[] { 0x100, 0, 0, 0 });
            this.numLED.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numLED.Name = "numLED";
            this.numLED.Value = new decimal(new int[] { 1, 0, 0, 0 });
            manager.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            manager.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.BackgroundImage = null;
            this.tabPage2.Controls.Add(this.chkAuto_Play_Normal);
            this.tabPage2.Controls.Add(this.chkAuto_Play_Auto);
            this.tabPage2.Controls.Add(this.chkAuto_Load);
            this.tabPage2.Controls.Add(this.chkAuto_Run);
            this.tabPage2.Font = null;
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            manager.ApplyResources(this.chkAuto_Play_Normal, "chkAuto_Play_Normal");
            this.chkAuto_Play_Normal.BackgroundImage = null;
            this.chkAuto_Play_Normal.Font = null;
            this.chkAuto_Play_Normal.Name = "chkAuto_Play_Normal";
            this.chkAuto_Play_Normal.UseVisualStyleBackColor = true;
            this.chkAuto_Play_Normal.CheckedChanged += new EventHandler(this.chkAuto_Play_Normal_CheckedChanged);
            manager.ApplyResources(this.chkAuto_Play_Auto, "chkAuto_Play_Auto");
            this.chkAuto_Play_Auto.BackgroundImage = null;
            this.chkAuto_Play_Auto.Font = null;
            this.chkAuto_Play_Auto.Name = "chkAuto_Play_Auto";
            this.chkAuto_Play_Auto.UseVisualStyleBackColor = true;
            this.chkAuto_Play_Auto.CheckedChanged += new EventHandler(this.chkAuto_Play_Auto_CheckedChanged);
            manager.ApplyResources(this.chkAuto_Load, "chkAuto_Load");
            this.chkAuto_Load.BackgroundImage = null;
            this.chkAuto_Load.Font = null;
            this.chkAuto_Load.Name = "chkAuto_Load";
            this.chkAuto_Load.UseVisualStyleBackColor = true;
            this.chkAuto_Load.CheckedChanged += new EventHandler(this.chkAuto_Load_CheckedChanged);
            manager.ApplyResources(this.chkAuto_Run, "chkAuto_Run");
            this.chkAuto_Run.BackgroundImage = null;
            this.chkAuto_Run.Font = null;
            this.chkAuto_Run.Name = "chkAuto_Run";
            this.chkAuto_Run.UseVisualStyleBackColor = true;
            this.chkAuto_Run.CheckedChanged += new EventHandler(this.chkAuto_Run_CheckedChanged);
            manager.ApplyResources(this.tabPage3, "tabPage3");
            this.tabPage3.BackgroundImage = null;
            this.tabPage3.Controls.Add(this.groupBox2);
            this.tabPage3.Controls.Add(this.groupBox1);
            this.tabPage3.Controls.Add(this.groupBox3);
            this.tabPage3.Font = null;
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.UseVisualStyleBackColor = true;
            manager.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.BackgroundImage = null;
            this.groupBox2.Controls.Add(this.chkNetNoDisplay);
            this.groupBox2.Controls.Add(this.cbbNetDevice);
            this.groupBox2.Controls.Add(this.lblNetSend);
            this.groupBox2.Controls.Add(this.chkNetSend);
            this.groupBox2.Font = null;
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            manager.ApplyResources(this.chkNetNoDisplay, "chkNetNoDisplay");
            this.chkNetNoDisplay.BackgroundImage = null;
            this.chkNetNoDisplay.Font = null;
            this.chkNetNoDisplay.Name = "chkNetNoDisplay";
            this.chkNetNoDisplay.UseVisualStyleBackColor = true;
            this.chkNetNoDisplay.CheckedChanged += new EventHandler(this.chkNetNoDisplay_CheckedChanged);
            manager.ApplyResources(this.cbbNetDevice, "cbbNetDevice");
            this.cbbNetDevice.BackgroundImage = null;
            this.cbbNetDevice.Font = null;
            this.cbbNetDevice.FormattingEnabled = true;
            this.cbbNetDevice.Name = "cbbNetDevice";
            this.cbbNetDevice.SelectedIndexChanged += new EventHandler(this.cbbNetDevice_SelectedIndexChanged);
            manager.ApplyResources(this.lblNetSend, "lblNetSend");
            this.lblNetSend.Font = null;
            this.lblNetSend.Name = "lblNetSend";
            manager.ApplyResources(this.chkNetSend, "chkNetSend");
            this.chkNetSend.BackgroundImage = null;
            this.chkNetSend.Font = null;
            this.chkNetSend.Name = "chkNetSend";
            this.chkNetSend.UseVisualStyleBackColor = true;
            this.chkNetSend.CheckedChanged += new EventHandler(this.chkNetSend_CheckedChanged);
            manager.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BackgroundImage = null;
            this.groupBox1.Controls.Add(this.edtSvrIp);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.edtTcpPort);
            this.groupBox1.Controls.Add(this.edtGroup);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.edtName);
            this.groupBox1.Controls.Add(this.chkEnRemoteSvr);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Font = null;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            manager.ApplyResources(this.edtSvrIp, "edtSvrIp");
            this.edtSvrIp.BackgroundImage = null;
            this.edtSvrIp.Font = null;
            this.edtSvrIp.Name = "edtSvrIp";
            this.edtSvrIp.Leave += new EventHandler(this.textBox4_Leave);
            manager.ApplyResources(this.label10, "label10");
            this.label10.Font = null;
            this.label10.Name = "label10";
            manager.ApplyResources(this.edtTcpPort, "edtTcpPort");
            this.edtTcpPort.BackgroundImage = null;
            this.edtTcpPort.Font = null;
            this.edtTcpPort.Name = "edtTcpPort";
            this.edtTcpPort.KeyPress += new KeyPressEventHandler(this.edtTcpPort_KeyPress);
            manager.ApplyResources(this.edtGroup, "edtGroup");
            this.edtGroup.BackgroundImage = null;
            this.edtGroup.Font = null;
            this.edtGroup.Name = "edtGroup";
            manager.ApplyResources(this.label6, "label6");
            this.label6.Font = null;
            this.label6.Name = "label6";
            manager.ApplyResources(this.edtName, "edtName");
            this.edtName.BackgroundImage = null;
            this.edtName.Font = null;
            this.edtName.Name = "edtName";
            manager.ApplyResources(this.chkEnRemoteSvr, "chkEnRemoteSvr");
            this.chkEnRemoteSvr.BackgroundImage = null;
            this.chkEnRemoteSvr.Font = null;
            this.chkEnRemoteSvr.Name = "chkEnRemoteSvr";
            this.chkEnRemoteSvr.UseVisualStyleBackColor = true;
            this.chkEnRemoteSvr.CheckedChanged += new EventHandler(this.chkEnRemoteSvr_CheckedChanged);
            manager.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
            manager.ApplyResources(this.label3, "label3");
            this.label3.Font = null;
            this.label3.Name = "label3";
            manager.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.BackgroundImage = null;
            this.groupBox3.Controls.Add(this.nudFtpRefresh);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.chkRemoteFtp);
            this.groupBox3.Font = null;
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            manager.ApplyResources(this.nudFtpRefresh, "nudFtpRefresh");
            this.nudFtpRefresh.Font = null;
            this.nudFtpRefresh.Maximum = new decimal(new int[] { 0x5a0, 0, 0, 0 });
            this.nudFtpRefresh.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudFtpRefresh.Name = "nudFtpRefresh";
            this.nudFtpRefresh.Value = new decimal(new int[] { 4, 0, 0, 0 });
            manager.ApplyResources(this.label4, "label4");
            this.label4.Font = null;
            this.label4.Name = "label4";
            manager.ApplyResources(this.chkRemoteFtp, "chkRemoteFtp");
            this.chkRemoteFtp.BackgroundImage = null;
            this.chkRemoteFtp.Font = null;
            this.chkRemoteFtp.Name = "chkRemoteFtp";
            this.chkRemoteFtp.UseVisualStyleBackColor = true;
            this.chkRemoteFtp.CheckedChanged += new EventHandler(this.chkRemoteFtp_CheckedChanged);
            manager.ApplyResources(this.tabPageVr, "tabPageVr");
            this.tabPageVr.BackgroundImage = null;
            this.tabPageVr.Controls.Add(this.grpVR);
            this.tabPageVr.Controls.Add(this.groupBox4);
            this.tabPageVr.Font = null;
            this.tabPageVr.Name = "tabPageVr";
            this.tabPageVr.UseVisualStyleBackColor = true;
            manager.ApplyResources(this.grpVR, "grpVR");
            this.grpVR.BackgroundImage = null;
            this.grpVR.Controls.Add(this.chkVRAudioCapture);
            this.grpVR.Controls.Add(this.chkVRSamePrgName);
            this.grpVR.Controls.Add(this.label13);
            this.grpVR.Controls.Add(this.edtVRFileName);
            this.grpVR.Controls.Add(this.btnVRBrowsPath);
            this.grpVR.Controls.Add(this.chkEnVR);
            this.grpVR.Controls.Add(this.edtVRPath);
            this.grpVR.Controls.Add(this.label12);
            this.grpVR.Controls.Add(this.label11);
            this.grpVR.Font = null;
            this.grpVR.Name = "grpVR";
            this.grpVR.TabStop = false;
            manager.ApplyResources(this.chkVRAudioCapture, "chkVRAudioCapture");
            this.chkVRAudioCapture.BackgroundImage = null;
            this.chkVRAudioCapture.Font = null;
            this.chkVRAudioCapture.Name = "chkVRAudioCapture";
            this.chkVRAudioCapture.UseVisualStyleBackColor = true;
            manager.ApplyResources(this.chkVRSamePrgName, "chkVRSamePrgName");
            this.chkVRSamePrgName.BackgroundImage = null;
            this.chkVRSamePrgName.Font = null;
            this.chkVRSamePrgName.Name = "chkVRSamePrgName";
            this.chkVRSamePrgName.UseVisualStyleBackColor = true;
            this.chkVRSamePrgName.CheckedChanged += new EventHandler(this.chkVRSamePrgName_CheckedChanged);
            manager.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            manager.ApplyResources(this.edtVRFileName, "edtVRFileName");
            this.edtVRFileName.BackgroundImage = null;
            this.edtVRFileName.Font = null;
            this.edtVRFileName.Name = "edtVRFileName";
            manager.ApplyResources(this.btnVRBrowsPath, "btnVRBrowsPath");
            this.btnVRBrowsPath.BackgroundImage = null;
            this.btnVRBrowsPath.Font = null;
            this.btnVRBrowsPath.Name = "btnVRBrowsPath";
            this.btnVRBrowsPath.UseVisualStyleBackColor = true;
            this.btnVRBrowsPath.Click += new EventHandler(this.btnVRBrowsPath_Click);
            manager.ApplyResources(this.chkEnVR, "chkEnVR");
            this.chkEnVR.BackgroundImage = null;
            this.chkEnVR.Font = null;
            this.chkEnVR.Name = "chkEnVR";
            this.chkEnVR.UseVisualStyleBackColor = true;
            this.chkEnVR.CheckedChanged += new EventHandler(this.chkEnVR_CheckedChanged);
            manager.ApplyResources(this.edtVRPath, "edtVRPath");
            this.edtVRPath.BackgroundImage = null;
            this.edtVRPath.Font = null;
            this.edtVRPath.Name = "edtVRPath";
            manager.ApplyResources(this.label12, "label12");
            this.label12.Font = null;
            this.label12.Name = "label12";
            manager.ApplyResources(this.label11, "label11");
            this.label11.Font = null;
            this.label11.Name = "label11";
            manager.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.BackgroundImage = null;
            this.groupBox4.Controls.Add(this.chkEnHubRecord);
            this.groupBox4.Font = null;
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            manager.ApplyResources(this.chkEnHubRecord, "chkEnHubRecord");
            this.chkEnHubRecord.BackgroundImage = null;
            this.chkEnHubRecord.Font = null;
            this.chkEnHubRecord.Name = "chkEnHubRecord";
            this.chkEnHubRecord.UseVisualStyleBackColor = true;
            this.chkEnHubRecord.CheckedChanged += new EventHandler(this.chkEnVideoRecord_CheckedChanged);
            manager.ApplyResources(this.tabPage4, "tabPage4");
            this.tabPage4.BackgroundImage = null;
            this.tabPage4.Controls.Add(this.chkAutoAdjLedWindow);
            this.tabPage4.Controls.Add(this.chkShowBackImg);
            this.tabPage4.Controls.Add(this.chkHideMouse);
            this.tabPage4.Controls.Add(this.chkShowCtrlDot);
            this.tabPage4.Controls.Add(this.chkNoSaveNotify);
            this.tabPage4.Controls.Add(this.lblFz);
            this.tabPage4.Controls.Add(this.lblMg);
            this.tabPage4.Controls.Add(this.nudMin);
            this.tabPage4.Controls.Add(this.dtpRestart);
            this.tabPage4.Controls.Add(this.dtpReboot);
            this.tabPage4.Controls.Add(this.chkRestartTime);
            this.tabPage4.Controls.Add(this.chkRestartDay);
            this.tabPage4.Controls.Add(this.chkReboot);
            this.tabPage4.Font = null;
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.UseVisualStyleBackColor = true;
            manager.ApplyResources(this.chkAutoAdjLedWindow, "chkAutoAdjLedWindow");
            this.chkAutoAdjLedWindow.BackgroundImage = null;
            this.chkAutoAdjLedWindow.Name = "chkAutoAdjLedWindow";
            this.chkAutoAdjLedWindow.UseVisualStyleBackColor = true;
            manager.ApplyResources(this.chkShowBackImg, "chkShowBackImg");
            this.chkShowBackImg.BackgroundImage = null;
            this.chkShowBackImg.Font = null;
            this.chkShowBackImg.Name = "chkShowBackImg";
            this.chkShowBackImg.UseVisualStyleBackColor = true;
            manager.ApplyResources(this.chkHideMouse, "chkHideMouse");
            this.chkHideMouse.BackgroundImage = null;
            this.chkHideMouse.Font = null;
            this.chkHideMouse.Name = "chkHideMouse";
            this.chkHideMouse.UseVisualStyleBackColor = true;
            manager.ApplyResources(this.chkShowCtrlDot, "chkShowCtrlDot");
            this.chkShowCtrlDot.BackgroundImage = null;
            this.chkShowCtrlDot.Checked = true;
            this.chkShowCtrlDot.CheckState = CheckState.Checked;
            this.chkShowCtrlDot.Font = null;
            this.chkShowCtrlDot.Name = "chkShowCtrlDot";
            this.chkShowCtrlDot.UseVisualStyleBackColor = true;
            manager.ApplyResources(this.chkNoSaveNotify, "chkNoSaveNotify");
            this.chkNoSaveNotify.BackgroundImage = null;
            this.chkNoSaveNotify.Font = null;
            this.chkNoSaveNotify.Name = "chkNoSaveNotify";
            this.chkNoSaveNotify.UseVisualStyleBackColor = true;
            manager.ApplyResources(this.lblFz, "lblFz");
            this.lblFz.Font = null;
            this.lblFz.Name = "lblFz";
            manager.ApplyResources(this.lblMg, "lblMg");
            this.lblMg.Font = null;
            this.lblMg.Name = "lblMg";
            manager.ApplyResources(this.nudMin, "nudMin");
            this.nudMin.Font = null;
            this.nudMin.Maximum = new decimal(new int[] { 0x5a0, 0, 0, 0 });
            this.nudMin.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudMin.Name = "nudMin";
            this.nudMin.Value = new decimal(new int[] { 30, 0, 0, 0 });
            manager.ApplyResources(this.dtpRestart, "dtpRestart");
            this.dtpRestart.BackgroundImage = null;
            this.dtpRestart.CalendarFont = null;
            this.dtpRestart.CustomFormat = null;
            this.dtpRestart.Font = null;
            this.dtpRestart.Format = DateTimePickerFormat.Time;
            this.dtpRestart.Name = "dtpRestart";
            this.dtpRestart.ShowUpDown = true;
            this.dtpRestart.Value = new DateTime(0x7da, 1, 0x19, 0, 0, 0, 0);
            manager.ApplyResources(this.dtpReboot, "dtpReboot");
            this.dtpReboot.BackgroundImage = null;
            this.dtpReboot.CalendarFont = null;
            this.dtpReboot.CustomFormat = null;
            this.dtpReboot.Font = null;
            this.dtpReboot.Format = DateTimePickerFormat.Time;
            this.dtpReboot.Name = "dtpReboot";
            this.dtpReboot.ShowUpDown = true;
            this.dtpReboot.Value = new DateTime(0x7da, 1, 0x19, 0, 0, 0, 0);
            manager.ApplyResources(this.chkRestartTime, "chkRestartTime");
            this.chkRestartTime.BackgroundImage = null;
            this.chkRestartTime.Font = null;
            this.chkRestartTime.Name = "chkRestartTime";
            this.chkRestartTime.UseVisualStyleBackColor = true;
            this.chkRestartTime.CheckedChanged += new EventHandler(this.chkRestartTime_CheckedChanged);
            manager.ApplyResources(this.chkRestartDay, "chkRestartDay");
            this.chkRestartDay.BackgroundImage = null;
            this.chkRestartDay.Font = null;
            this.chkRestartDay.Name = "chkRestartDay";
            this.chkRestartDay.UseVisualStyleBackColor = true;
            this.chkRestartDay.CheckedChanged += new EventHandler(this.chkRestartDay_CheckedChanged);
            manager.ApplyResources(this.chkReboot, "chkReboot");
            this.chkReboot.BackgroundImage = null;
            this.chkReboot.Font = null;
            this.chkReboot.Name = "chkReboot";
            this.chkReboot.UseVisualStyleBackColor = true;
            this.chkReboot.CheckedChanged += new EventHandler(this.chkReboot_CheckedChanged);
            manager.ApplyResources(this.button2, "button2");
            this.button2.BackgroundImage = null;
            this.button2.DialogResult = DialogResult.OK;
            this.button2.Font = null;
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new EventHandler(this.button2_Click);
            manager.ApplyResources(this.button3, "button3");
            this.button3.BackgroundImage = null;
            this.button3.DialogResult = DialogResult.Cancel;
            this.button3.Font = null;
            this.button3.Name = "button3";
            this.button3.UseVisualStyleBackColor = true;
            manager.ApplyResources(this.folderBrowserDialog1, "folderBrowserDialog1");
            this.AutoScaleMode = AutoScaleMode.None;
            manager.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            base.CancelButton = this.button3;
            base.Controls.Add(this.button3);
            base.Controls.Add(this.button2);
            base.Controls.Add(this.tabConfig);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = null;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "LspConfig";
            base.Load += new EventHandler(this.LspConfig_Load);
            base.FormClosing += new FormClosingEventHandler(this.LspConfig_FormClosing);
            this.tabConfig.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.numLED.EndInit();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.nudFtpRefresh.EndInit();
            this.tabPageVr.ResumeLayout(false);
            this.grpVR.ResumeLayout(false);
            this.grpVR.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.nudMin.EndInit();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Runs on any close, OK or Cancel, and unbinds each window still in LEDs. Windows removed
        /// by btnSetLEDNum_Click were already unbound there.
        /// </summary>
        private void LspConfig_FormClosing(object sender, FormClosingEventArgs e)
        {
            foreach (LEDWindow window in this.mainform.LEDs)
            {
                window.Unbind();
            }
        }

        /// <summary>
        /// Copies lspcfg and mainform state into the controls. The order matters where settings
        /// conflict: hub recording is forced off when ffmpeg.exe is not beside the executable, and
        /// video recording is forced off whenever hub recording is on, before chkEnVR is set.
        /// </summary>
        private void LspConfig_Load(object sender, EventArgs e)
        {
            this.chkAuto_Run.Checked = this.lspcfg.EnableAutoRun;
            this.chkAuto_Load.Checked = this.lspcfg.EnableAutoLoad;
            this.chkAuto_Play_Auto.Checked = this.lspcfg.EnableAutoPlay_Auto;
            this.chkAuto_Play_Normal.Checked = this.lspcfg.EnableAutoPlay_Normal;
            // Assigning a value outside numLED's range of 1 to 256 throws, so LEDs must hold that
            // many windows here. Starting at the current count means the set button changes
            // nothing until the value is edited.
            int count = this.mainform.LEDs.Count;
            this.numLED.Value = count;
            foreach (LEDWindow window in this.mainform.LEDs)
            {
                TabPage page = new TabPage(window.Name);
                fraLEDSet set = new fraLEDSet(window);
                set.Parent = page;
                set.Dock = DockStyle.Fill;
                set.Show();
                this.tabLED.TabPages.Add(page);
            }
            this.chkTopMost.Checked = this.lspcfg.TopMostPlayWnd;
            // The hub recording option can be used only when ffmpeg.exe is in the startup folder.
            this.chkEnHubRecord.Enabled = File.Exists(Application.StartupPath + @"\ffmpeg.exe");
            if (this.chkEnHubRecord.Enabled)
            {
                this.chkEnHubRecord.Checked = this.lspcfg.HubRecEnabled;
            }
            else
            {
                this.lspcfg.HubRecEnabled = false;
            }
            if (this.lspcfg.HubRecEnabled)
            {
                this.lspcfg.VREnabled = false;
            }
            this.chkEnVR.Checked = this.lspcfg.VREnabled;
            this.edtVRPath.Text = this.lspcfg.VRPath;
            this.edtVRFileName.Text = this.lspcfg.VRFileName;
            this.chkVRSamePrgName.Checked = this.lspcfg.VRSamePrgName;
            this.chkVRAudioCapture.Checked = this.lspcfg.VRAudioCapture;
            if (this.lspcfg.VREnabled)
            {
                this.edtVRPath.Enabled = true;
                this.edtVRFileName.Enabled = true;
                this.chkVRSamePrgName.Enabled = true;
                this.chkVRAudioCapture.Enabled = true;
            }
            else
            {
                this.edtVRPath.Enabled = false;
                this.edtVRFileName.Enabled = false;
                this.chkVRSamePrgName.Enabled = false;
                this.chkVRAudioCapture.Enabled = false;
            }
            this.chkReboot.Checked = this.lspcfg.AutoReboot;
            this.chkRestartDay.Checked = this.lspcfg.RestartDay;
            this.chkRestartTime.Checked = this.lspcfg.RestartOnTime;
            // Stored times must match H:mm:ss, or ParseExact throws. An empty string falls back to
            // midnight, and when the option is off the picker is reset to midnight and disabled.
            if (this.chkReboot.Checked)
            {
                if (this.lspcfg.RebootTime != "")
                {
                    this.dtpReboot.Value = DateTime.ParseExact(this.lspcfg.RebootTime, "H:mm:ss", null);
                }
                else
                {
                    this.dtpReboot.Value = DateTime.ParseExact("0:00:00", "H:mm:ss", null);
                }
                this.dtpReboot.Enabled = true;
            }
            else
            {
                this.dtpReboot.Value = DateTime.ParseExact("0:00:00", "H:mm:ss", null);
                this.dtpReboot.Enabled = false;
            }
            if (this.chkRestartDay.Checked)
            {
                if (this.lspcfg.RestartTime != "")
                {
                    this.dtpRestart.Value = DateTime.ParseExact(this.lspcfg.RestartTime, "H:mm:ss", null);
                }
                else
                {
                    this.dtpRestart.Value = DateTime.ParseExact("0:00:00", "H:mm:ss", null);
                }
                this.dtpRestart.Enabled = true;
            }
            else
            {
                this.dtpRestart.Value = DateTime.ParseExact("0:00:00", "H:mm:ss", null);
                this.dtpRestart.Enabled = false;
            }
            if (this.chkRestartTime.Checked)
            {
                // RestartMin is applied only when the option is on, and it must lie between 1 and
                // 1440 or the assignment throws; otherwise nudMin keeps its default of 30.
                this.nudMin.Value = this.lspcfg.RestartMin;
                this.nudMin.Enabled = true;
                this.lblMg.Enabled = true;
                this.lblFz.Enabled = true;
            }
            else
            {
                this.nudMin.Enabled = false;
                this.lblMg.Enabled = false;
                this.lblFz.Enabled = false;
            }
            this.chkNoSaveNotify.Checked = this.lspcfg.NoSaveNotify;
            this.chkShowCtrlDot.Checked = this.lspcfg.ShowCtrlDot;
            this.chkHideMouse.Checked = this.lspcfg.HideMouse;
            this.chkShowBackImg.Checked = this.lspcfg.ShowBackImg;
            this.chkAutoAdjLedWindow.Checked = this.lspcfg.AutoAdjLedWindow;
            this.edtSvrIp.Text = this.lspcfg.ServerIP;
            this.edtTcpPort.Text = this.lspcfg.ServerPort;
            this.edtName.Text = this.lspcfg.LedName;
            this.edtGroup.Text = this.lspcfg.LedGroup;
            // FtpRefreshMin is assigned even when FTP is off, so it must lie between 1 and 1440 in
            // every case.
            this.nudFtpRefresh.Value = this.lspcfg.FtpRefreshMin;
            this.chkEnRemoteSvr.Checked = this.lspcfg.EnableRemoteCtrl;
            if (this.chkEnRemoteSvr.Checked)
            {
                this.edtName.Enabled = true;
                this.edtGroup.Enabled = true;
                this.edtSvrIp.Enabled = true;
                this.edtTcpPort.Enabled = true;
                this.label10.Enabled = true;
                this.label6.Enabled = true;
                this.label2.Enabled = true;
                this.label3.Enabled = true;
            }
            else
            {
                this.edtName.Enabled = false;
                this.edtGroup.Enabled = false;
                this.edtSvrIp.Enabled = false;
                this.edtTcpPort.Enabled = false;
                this.label10.Enabled = false;
                this.label6.Enabled = false;
                this.label2.Enabled = false;
                this.label3.Enabled = false;
            }
            this.chkRemoteFtp.Checked = this.lspcfg.EnableFtp;
            if (this.chkRemoteFtp.Checked)
            {
                this.nudFtpRefresh.Enabled = true;
                this.label4.Enabled = true;
            }
            else
            {
                this.nudFtpRefresh.Enabled = false;
                this.label4.Enabled = false;
            }
            // The device list is created on first need and stored on mainform.net for later
            // openings. Any failure while creating it leaves it null, and the code below then
            // turns net send off.
            this.cbbNetDevice.Items.Clear();
            if (((this.mainform.net.devices == null) || (this.mainform.net.devices.Count == 0)))
            {
                try
                {
                    this.mainform.net.devices = new SharpPcap.PcapDeviceList();
                }
                catch
                {
                    this.mainform.net.devices = null;
                }
            }
            SharpPcap.PcapDevice device = null;
            if ((this.mainform.net.devices != null) && (this.mainform.net.devices.Count > 0))
            {
                IEnumerator<SharpPcap.PcapDevice> enumerator = this.mainform.net.devices.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    device = enumerator.Current;
                    // A device whose Description is null gets no combo entry.
                    if (device.Description == null)
                    {
                        continue;
                    }
                    this.cbbNetDevice.Items.Add(device.Description);
                }
            }
            if (this.cbbNetDevice.Items.Count > 0)
            {
                try
                {
                    // First looks for the stored value as a description. Failing that, it counts
                    // devices up to the first one whose Name matches and uses that count as the
                    // index; for example, a match on the third device gives 2. With no match the
                    // count reaches the device total, an index past the last item, and the
                    // exception it raises is caught below, which clears the stored device and
                    // turns net send off.
                    int num = this.cbbNetDevice.Items.IndexOf(this.lspcfg.NetDevice);
                    if (num < 0)
                    {
                        num = 0;
                        IEnumerator<SharpPcap.PcapDevice> enumerator2 = this.mainform.net.devices.GetEnumerator();
                        while (enumerator2.MoveNext())
                        {
                            if (enumerator2.Current.Name == this.lspcfg.NetDevice)
                            {
                                break;
                            }
                            num++;
                        }
                    }
                    if (num >= 0)
                    {
                        // Setting SelectedIndex runs cbbNetDevice_SelectedIndexChanged, which
                        // rewrites NetDevice as the chosen description.
                        this.cbbNetDevice.SelectedIndex = num;
                    }
                }
                catch (Exception)
                {
                    this.lspcfg.NetDevice = "";
                    this.lspcfg.EnableNetSend = false;
                }
                // The net send box is set only after the device selection. With no devices it is
                // unchecked and disabled, and the stored device and flag are cleared.
                this.chkNetSend.Enabled = true;
                this.chkNetSend.Checked = this.lspcfg.EnableNetSend;
            }
            else
            {
                this.chkNetSend.Checked = false;
                this.chkNetSend.Enabled = false;
                this.lspcfg.NetDevice = "";
                this.lspcfg.EnableNetSend = false;
            }
        }

        private void textBox4_Leave(object sender, EventArgs e)
        {
        }

        private ComboBox cbbNetDevice;
        private CheckBox chkAuto_Load;
        private CheckBox chkEnHubRecord;
        private CheckBox chkEnRemoteSvr;
        private CheckBox chkEnVR;
        private CheckBox chkHideMouse;
        private CheckBox chkRemoteFtp;
        private CheckBox chkRestartTime;
        private CheckBox chkShowBackImg;
        private CheckBox chkTopMost;
        private CheckBox chkVRAudioCapture;
        private CheckBox chkVRSamePrgName;
        private Button btnVRBrowsPath;
        private DateTimePicker dtpReboot;
        private DateTimePicker dtpRestart;
        private TextBox edtGroup;
        private TextBox edtName;
        private TextBox edtSvrIp;
        private TextBox edtTcpPort;
        private TextBox edtVRFileName;
        private TextBox edtVRPath;
        private FolderBrowserDialog folderBrowserDialog1;
        private GroupBox grpVR;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private GroupBox groupBox3;
        private GroupBox groupBox4;
        private Label label1;
        private Label label10;
        private Label label11;
        private Label label12;
        private Label label13;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label6;
        private Label lblFz;
        private Label lblMg;
        private Label lblNetSend;
        private NumericUpDown nudFtpRefresh;
        private NumericUpDown nudMin;
        private TabControl tabConfig;
        private TabControl tabLED;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private TabPage tabPage3;
        private TabPage tabPage4;
        private TabPage tabPageVr;

        private CheckBox chkAutoAdjLedWindow;
    }
}
