using SerializeTree;

namespace LspRCServer
{
    partial class MainForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ListBox LSPList;
        private System.Windows.Forms.TreeView LEDList;
        private System.Windows.Forms.Button btnPlay;
        private System.Windows.Forms.Button btnPause;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.Timer PingTimer;
        private System.Windows.Forms.Button btnSendFtp;
        private System.Windows.Forms.Button btnDelNode;
        private System.Windows.Forms.Button btnAddLed;
        private System.Windows.Forms.Button btnAddGrp;
        private System.Windows.Forms.TreeView tvLEDList;
        private System.Windows.Forms.RadioButton rbtnFtp;
        private System.Windows.Forms.RadioButton rbtnSvr;
        private System.Windows.Forms.Button btnConfig;
        private System.Windows.Forms.Button btnDelFile;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ListBox lstMessage;
        private System.Windows.Forms.TextBox txtInfo;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.SplitContainer splFtp;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.Panel panelSvr;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Button btnSend;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ToolStripStatusLabel lblStatus1;
        private System.Windows.Forms.Timer InfoTimer;
        private System.Windows.Forms.Button btnSelectNone;
        private System.Windows.Forms.Button btnSelectAll;
        private System.Windows.Forms.ToolStripProgressBar progressBar1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ToolStripStatusLabel lblStatus2;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("所有", 0, 0);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.LSPList = new System.Windows.Forms.ListBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.rbtnSvr = new System.Windows.Forms.RadioButton();
            this.rbtnFtp = new System.Windows.Forms.RadioButton();
            this.btnConfig = new System.Windows.Forms.Button();
            this.btnDelFile = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btnImport = new System.Windows.Forms.Button();
            this.LEDList = new System.Windows.Forms.TreeView();
            this.btnPlay = new System.Windows.Forms.Button();
            this.btnPause = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.PingTimer = new System.Windows.Forms.Timer(this.components);
            this.tvLEDList = new System.Windows.Forms.TreeView();
            this.txtInfo = new System.Windows.Forms.TextBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.btnAddGrp = new System.Windows.Forms.Button();
            this.btnSendFtp = new System.Windows.Forms.Button();
            this.btnAddLed = new System.Windows.Forms.Button();
            this.btnDelNode = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.panelSvr = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.panel5 = new System.Windows.Forms.Panel();
            this.btnSelectNone = new System.Windows.Forms.Button();
            this.btnSelectAll = new System.Windows.Forms.Button();
            this.btnSend = new System.Windows.Forms.Button();
            this.splFtp = new System.Windows.Forms.SplitContainer();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lstMessage = new System.Windows.Forms.ListBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lblStatus1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblStatus2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.progressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.InfoTimer = new System.Windows.Forms.Timer(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panelSvr.SuspendLayout();
            this.panel6.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.panel5.SuspendLayout();
            this.splFtp.Panel1.SuspendLayout();
            this.splFtp.Panel2.SuspendLayout();
            this.splFtp.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 98);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 3;
            this.label1.Text = "本地文件";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(185, 280);
            this.panel1.TabIndex = 6;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.LSPList);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 111);
            this.panel3.Name = "panel3";
            this.panel3.Padding = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.panel3.Size = new System.Drawing.Size(185, 169);
            this.panel3.TabIndex = 12;
            // 
            // LSPList
            // 
            this.LSPList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LSPList.FormattingEnabled = true;
            this.LSPList.ItemHeight = 12;
            this.LSPList.Location = new System.Drawing.Point(5, 3);
            this.LSPList.Name = "LSPList";
            this.LSPList.Size = new System.Drawing.Size(175, 160);
            this.LSPList.TabIndex = 4;
            this.LSPList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.LSPList_MouseDown);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.groupBox3);
            this.panel2.Controls.Add(this.btnDelFile);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.btnImport);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(5, 3, 5, 0);
            this.panel2.Size = new System.Drawing.Size(185, 111);
            this.panel2.TabIndex = 11;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.rbtnSvr);
            this.groupBox3.Controls.Add(this.rbtnFtp);
            this.groupBox3.Controls.Add(this.btnConfig);
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox3.Location = new System.Drawing.Point(5, 3);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.groupBox3.Size = new System.Drawing.Size(175, 74);
            this.groupBox3.TabIndex = 11;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "模式";
            // 
            // rbtnSvr
            // 
            this.rbtnSvr.AutoSize = true;
            this.rbtnSvr.Checked = true;
            this.rbtnSvr.Location = new System.Drawing.Point(9, 23);
            this.rbtnSvr.Name = "rbtnSvr";
            this.rbtnSvr.Size = new System.Drawing.Size(95, 16);
            this.rbtnSvr.TabIndex = 7;
            this.rbtnSvr.TabStop = true;
            this.rbtnSvr.Text = "远程实时管理";
            this.rbtnSvr.UseVisualStyleBackColor = true;
            this.rbtnSvr.CheckedChanged += new System.EventHandler(this.rbtnSvr_CheckedChanged);
            // 
            // rbtnFtp
            // 
            this.rbtnFtp.AutoSize = true;
            this.rbtnFtp.Location = new System.Drawing.Point(9, 45);
            this.rbtnFtp.Name = "rbtnFtp";
            this.rbtnFtp.Size = new System.Drawing.Size(95, 16);
            this.rbtnFtp.TabIndex = 8;
            this.rbtnFtp.Text = "远程中转管理";
            this.rbtnFtp.UseVisualStyleBackColor = true;
            this.rbtnFtp.CheckedChanged += new System.EventHandler(this.rbtnFtp_CheckedChanged);
            // 
            // btnConfig
            // 
            this.btnConfig.Location = new System.Drawing.Point(108, 31);
            this.btnConfig.Name = "btnConfig";
            this.btnConfig.Size = new System.Drawing.Size(55, 23);
            this.btnConfig.TabIndex = 9;
            this.btnConfig.Text = "设置";
            this.btnConfig.UseVisualStyleBackColor = true;
            this.btnConfig.Click += new System.EventHandler(this.btnConfig_Click);
            // 
            // btnDelFile
            // 
            this.btnDelFile.Location = new System.Drawing.Point(132, 85);
            this.btnDelFile.Name = "btnDelFile";
            this.btnDelFile.Size = new System.Drawing.Size(47, 23);
            this.btnDelFile.TabIndex = 10;
            this.btnDelFile.Text = "删除";
            this.btnDelFile.UseVisualStyleBackColor = true;
            this.btnDelFile.Click += new System.EventHandler(this.btnDelFile_Click);
            // 
            // btnImport
            // 
            this.btnImport.Location = new System.Drawing.Point(83, 85);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(47, 23);
            this.btnImport.TabIndex = 5;
            this.btnImport.Text = "导入";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.Import_Click_1);
            // 
            // LEDList
            // 
            this.LEDList.CheckBoxes = true;
            this.LEDList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LEDList.Location = new System.Drawing.Point(3, 17);
            this.LEDList.Name = "LEDList";
            this.LEDList.ShowLines = false;
            this.LEDList.Size = new System.Drawing.Size(351, 269);
            this.LEDList.TabIndex = 5;
            this.LEDList.DragDrop += new System.Windows.Forms.DragEventHandler(this.LEDList_DragDrop);
            this.LEDList.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.LEDList_AfterSelect);
            this.LEDList.DragEnter += new System.Windows.Forms.DragEventHandler(this.LEDList_DragEnter);
            // 
            // btnPlay
            // 
            this.btnPlay.Enabled = false;
            this.btnPlay.Location = new System.Drawing.Point(29, 20);
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Size = new System.Drawing.Size(49, 23);
            this.btnPlay.TabIndex = 11;
            this.btnPlay.Text = "播放";
            this.btnPlay.UseVisualStyleBackColor = true;
            this.btnPlay.Click += new System.EventHandler(this.Play_Click);
            // 
            // btnPause
            // 
            this.btnPause.Enabled = false;
            this.btnPause.Location = new System.Drawing.Point(29, 49);
            this.btnPause.Name = "btnPause";
            this.btnPause.Size = new System.Drawing.Size(49, 23);
            this.btnPause.TabIndex = 12;
            this.btnPause.Text = "暂停";
            this.btnPause.UseVisualStyleBackColor = true;
            this.btnPause.Click += new System.EventHandler(this.Pause_Click);
            // 
            // btnStop
            // 
            this.btnStop.Enabled = false;
            this.btnStop.Location = new System.Drawing.Point(29, 78);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(49, 23);
            this.btnStop.TabIndex = 13;
            this.btnStop.Text = "停止";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new System.EventHandler(this.Stop_Click);
            // 
            // PingTimer
            // 
            this.PingTimer.Interval = 1000;
            this.PingTimer.Tick += new System.EventHandler(this.PingTimer_Tick);
            // 
            // tvLEDList
            // 
            this.tvLEDList.CheckBoxes = true;
            this.tvLEDList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvLEDList.ImageIndex = 0;
            this.tvLEDList.ImageList = this.imageList1;
            this.tvLEDList.Location = new System.Drawing.Point(3, 17);
            this.tvLEDList.Name = "tvLEDList";
            treeNode1.ForeColor = System.Drawing.Color.Black;
            treeNode1.ImageIndex = 0;
            treeNode1.Name = "tnAll";
            treeNode1.SelectedImageIndex = 0;
            treeNode1.Text = "所有";
            this.tvLEDList.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1});
            this.tvLEDList.SelectedImageIndex = 0;
            this.tvLEDList.ShowRootLines = false;
            this.tvLEDList.Size = new System.Drawing.Size(286, 254);
            this.tvLEDList.TabIndex = 5;
            this.tvLEDList.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvLEDList_AfterCheck);
            this.tvLEDList.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvLEDList_AfterSelect);
            // 
            // txtInfo
            // 
            this.txtInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtInfo.Location = new System.Drawing.Point(3, 17);
            this.txtInfo.Multiline = true;
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.Size = new System.Drawing.Size(164, 254);
            this.txtInfo.TabIndex = 0;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.btnAddGrp);
            this.panel4.Controls.Add(this.btnSendFtp);
            this.panel4.Controls.Add(this.btnAddLed);
            this.panel4.Controls.Add(this.btnDelNode);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel4.Location = new System.Drawing.Point(289, 17);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(74, 254);
            this.panel4.TabIndex = 19;
            // 
            // btnAddGrp
            // 
            this.btnAddGrp.Location = new System.Drawing.Point(8, 8);
            this.btnAddGrp.Name = "btnAddGrp";
            this.btnAddGrp.Size = new System.Drawing.Size(59, 23);
            this.btnAddGrp.TabIndex = 15;
            this.btnAddGrp.Text = "添加组";
            this.btnAddGrp.UseVisualStyleBackColor = true;
            this.btnAddGrp.Click += new System.EventHandler(this.btnAddGrp_Click);
            // 
            // btnSendFtp
            // 
            this.btnSendFtp.Location = new System.Drawing.Point(8, 95);
            this.btnSendFtp.Name = "btnSendFtp";
            this.btnSendFtp.Size = new System.Drawing.Size(59, 23);
            this.btnSendFtp.TabIndex = 18;
            this.btnSendFtp.Text = "发送";
            this.btnSendFtp.UseVisualStyleBackColor = true;
            this.btnSendFtp.Click += new System.EventHandler(this.btnSendFtp_Click);
            // 
            // btnAddLed
            // 
            this.btnAddLed.Enabled = false;
            this.btnAddLed.Location = new System.Drawing.Point(8, 37);
            this.btnAddLed.Name = "btnAddLed";
            this.btnAddLed.Size = new System.Drawing.Size(59, 23);
            this.btnAddLed.TabIndex = 16;
            this.btnAddLed.Text = "添加点";
            this.btnAddLed.UseVisualStyleBackColor = true;
            this.btnAddLed.Click += new System.EventHandler(this.btnAddLed_Click);
            // 
            // btnDelNode
            // 
            this.btnDelNode.Enabled = false;
            this.btnDelNode.Location = new System.Drawing.Point(8, 66);
            this.btnDelNode.Name = "btnDelNode";
            this.btnDelNode.Size = new System.Drawing.Size(59, 23);
            this.btnDelNode.TabIndex = 17;
            this.btnDelNode.Text = "删除";
            this.btnDelNode.UseVisualStyleBackColor = true;
            this.btnDelNode.Click += new System.EventHandler(this.btnDelNode_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.panelSvr);
            this.splitContainer1.Panel1.Controls.Add(this.splFtp);
            this.splitContainer1.Panel1.Controls.Add(this.panel1);
            this.splitContainer1.Panel1MinSize = 200;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.pictureBox1);
            this.splitContainer1.Panel2.Controls.Add(this.groupBox2);
            this.splitContainer1.Panel2.Padding = new System.Windows.Forms.Padding(3, 3, 3, 22);
            this.splitContainer1.Panel2MinSize = 80;
            this.splitContainer1.Size = new System.Drawing.Size(737, 449);
            this.splitContainer1.SplitterDistance = 280;
            this.splitContainer1.TabIndex = 16;
            // 
            // panelSvr
            // 
            this.panelSvr.Controls.Add(this.panel6);
            this.panelSvr.Controls.Add(this.panel5);
            this.panelSvr.Location = new System.Drawing.Point(205, 18);
            this.panelSvr.Name = "panelSvr";
            this.panelSvr.Size = new System.Drawing.Size(464, 289);
            this.panelSvr.TabIndex = 17;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.groupBox4);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Location = new System.Drawing.Point(0, 0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(357, 289);
            this.panel6.TabIndex = 2;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.LEDList);
            this.groupBox4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox4.Location = new System.Drawing.Point(0, 0);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(357, 289);
            this.groupBox4.TabIndex = 0;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "LED播放计算机";
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.btnSelectNone);
            this.panel5.Controls.Add(this.btnSelectAll);
            this.panel5.Controls.Add(this.btnSend);
            this.panel5.Controls.Add(this.btnStop);
            this.panel5.Controls.Add(this.btnPlay);
            this.panel5.Controls.Add(this.btnPause);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel5.Location = new System.Drawing.Point(357, 0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(107, 289);
            this.panel5.TabIndex = 1;
            // 
            // btnSelectNone
            // 
            this.btnSelectNone.Location = new System.Drawing.Point(29, 144);
            this.btnSelectNone.Name = "btnSelectNone";
            this.btnSelectNone.Size = new System.Drawing.Size(49, 23);
            this.btnSelectNone.TabIndex = 16;
            this.btnSelectNone.Text = "清除";
            this.btnSelectNone.UseVisualStyleBackColor = true;
            this.btnSelectNone.Click += new System.EventHandler(this.button2_Click);
            // 
            // btnSelectAll
            // 
            this.btnSelectAll.Location = new System.Drawing.Point(29, 115);
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.Size = new System.Drawing.Size(49, 23);
            this.btnSelectAll.TabIndex = 15;
            this.btnSelectAll.Text = "全选";
            this.btnSelectAll.UseVisualStyleBackColor = true;
            this.btnSelectAll.Click += new System.EventHandler(this.button1_Click);
            // 
            // btnSend
            // 
            this.btnSend.Location = new System.Drawing.Point(16, 204);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(75, 23);
            this.btnSend.TabIndex = 14;
            this.btnSend.Text = "发送";
            this.btnSend.UseVisualStyleBackColor = true;
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // splFtp
            // 
            this.splFtp.Location = new System.Drawing.Point(321, 18);
            this.splFtp.Name = "splFtp";
            // 
            // splFtp.Panel1
            // 
            this.splFtp.Panel1.Controls.Add(this.groupBox6);
            this.splFtp.Panel1.Padding = new System.Windows.Forms.Padding(3);
            this.splFtp.Panel1MinSize = 200;
            // 
            // splFtp.Panel2
            // 
            this.splFtp.Panel2.Controls.Add(this.groupBox7);
            this.splFtp.Panel2.Padding = new System.Windows.Forms.Padding(3);
            this.splFtp.Panel2MinSize = 75;
            this.splFtp.Size = new System.Drawing.Size(552, 280);
            this.splFtp.SplitterDistance = 372;
            this.splFtp.TabIndex = 16;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.tvLEDList);
            this.groupBox6.Controls.Add(this.panel4);
            this.groupBox6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox6.Location = new System.Drawing.Point(3, 3);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(366, 274);
            this.groupBox6.TabIndex = 0;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "LED播放计算机";
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.txtInfo);
            this.groupBox7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox7.Location = new System.Drawing.Point(3, 3);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(170, 274);
            this.groupBox7.TabIndex = 0;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "状态信息";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(490, 143);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(54, 22);
            this.pictureBox1.TabIndex = 18;
            this.pictureBox1.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lstMessage);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(3, 3);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(3, 3, 3, 6);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(5);
            this.groupBox2.Size = new System.Drawing.Size(731, 140);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "消息";
            // 
            // lstMessage
            // 
            this.lstMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstMessage.FormattingEnabled = true;
            this.lstMessage.ItemHeight = 12;
            this.lstMessage.Location = new System.Drawing.Point(5, 19);
            this.lstMessage.Name = "lstMessage";
            this.lstMessage.Size = new System.Drawing.Size(721, 112);
            this.lstMessage.TabIndex = 0;
            this.lstMessage.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.lstMessage_ControlAdded);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblStatus1,
            this.lblStatus2,
            this.progressBar1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 423);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(737, 26);
            this.statusStrip1.TabIndex = 17;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // lblStatus1
            // 
            this.lblStatus1.AutoSize = false;
            this.lblStatus1.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top)
                        | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right)
                        | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.lblStatus1.Name = "lblStatus1";
            this.lblStatus1.Size = new System.Drawing.Size(280, 21);
            this.lblStatus1.Text = "提示";
            this.lblStatus1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblStatus2
            // 
            this.lblStatus2.AutoSize = false;
            this.lblStatus2.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top)
                        | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right)
                        | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.lblStatus2.Name = "lblStatus2";
            this.lblStatus2.Size = new System.Drawing.Size(250, 21);
            this.lblStatus2.Text = "连接";
            // 
            // progressBar1
            // 
            this.progressBar1.AutoSize = false;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(190, 20);
            // 
            // InfoTimer
            // 
            this.InfoTimer.Interval = 1000;
            this.InfoTimer.Tick += new System.EventHandler(this.InfoTimer_Tick);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "所有显示屏.png");
            this.imageList1.Images.SetKeyName(1, "良好.png");
            this.imageList1.Images.SetKeyName(2, "异常.png");
            this.imageList1.Images.SetKeyName(3, "正常.png");
            this.imageList1.Images.SetKeyName(4, "组.png");
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(737, 449);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.splitContainer1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "LED管理服务器";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.panelSvr.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.splFtp.Panel1.ResumeLayout(false);
            this.splFtp.Panel2.ResumeLayout(false);
            this.splFtp.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
