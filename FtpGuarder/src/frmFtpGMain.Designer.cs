namespace FtpGuarder
{
    /// <summary>
    /// Main Form
    /// </summary>
    public partial class frmFtpGMain : System.Windows.Forms.Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.miConfig = new System.Windows.Forms.ToolStripMenuItem();
            this.miExit = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.progressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.lblMsg = new System.Windows.Forms.ToolStripStatusLabel();
            this.lstbMsg = new System.Windows.Forms.ListBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miConfig,
            this.miExit});
            this.menuStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(608, 25);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // miConfig
            // 
            this.miConfig.Image = global::FtpGuarder.Properties.Resources.Config;
            this.miConfig.Name = "miConfig";
            this.miConfig.Size = new System.Drawing.Size(84, 21);
            this.miConfig.Text = "参数设置";
            this.miConfig.Click += new System.EventHandler(this.miConfig_Click);
            // 
            // miExit
            // 
            this.miExit.Image = global::FtpGuarder.Properties.Resources._out;
            this.miExit.Name = "miExit";
            this.miExit.Size = new System.Drawing.Size(60, 21);
            this.miExit.Text = "退出";
            this.miExit.Click += new System.EventHandler(this.miExit_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.progressBar1,
            this.lblMsg});
            this.statusStrip1.Location = new System.Drawing.Point(0, 262);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(608, 22);
            this.statusStrip1.TabIndex = 1;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // progressBar1
            // 
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(100, 16);
            // 
            // lblMsg
            // 
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new System.Drawing.Size(131, 17);
            this.lblMsg.Text = "toolStripStatusLabel1";
            // 
            // lstbMsg
            // 
            this.lstbMsg.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.lstbMsg.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lstbMsg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstbMsg.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lstbMsg.FormattingEnabled = true;
            this.lstbMsg.ItemHeight = 12;
            this.lstbMsg.Location = new System.Drawing.Point(0, 25);
            this.lstbMsg.Name = "lstbMsg";
            this.lstbMsg.SelectionMode = System.Windows.Forms.SelectionMode.None;
            this.lstbMsg.Size = new System.Drawing.Size(608, 230);
            this.lstbMsg.TabIndex = 2;
            this.lstbMsg.TabStop = false;
            this.lstbMsg.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lstbMsg_DrawItem);

            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // frmFtpGMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(608, 284);
            this.Controls.Add(this.lstbMsg);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.Name = "frmFtpGMain";
            this.Text = "FTP中转远程管理守护程序";
            this.Load += new System.EventHandler(this.frmFtpGMain_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmFtpGMain_FormClosing);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();


        }
        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem miConfig;
        private System.Windows.Forms.ToolStripMenuItem miExit;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ListBox lstbMsg;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ToolStripProgressBar progressBar1;
        private System.Windows.Forms.ToolStripStatusLabel lblMsg;
    }
}
