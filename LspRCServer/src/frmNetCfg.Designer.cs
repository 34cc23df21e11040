namespace LspRCServer
{
    partial class frmNetCfg
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        public System.Windows.Forms.TextBox edtSvrPort;
        public System.Windows.Forms.TextBox edtFtpIp;
        public System.Windows.Forms.TextBox edtFtpPort;
        public System.Windows.Forms.TextBox edtFtpUser;
        public System.Windows.Forms.TextBox edtFtpPwd;
        public System.Windows.Forms.ComboBox cbbEncoding;
        public System.Windows.Forms.TextBox edtOwner;
        public System.Windows.Forms.NumericUpDown nudRereshTime;
        public System.Windows.Forms.NumericUpDown nudBreakTime;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.edtSvrPort = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.edtFtpIp = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.edtFtpPort = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.edtFtpUser = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.edtFtpPwd = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cbbEncoding = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.edtOwner = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.nudRereshTime = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.nudBreakTime = new System.Windows.Forms.NumericUpDown();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudRereshTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBreakTime)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 18);
            this.label1.Name = "label1";
            this.label1.Text = "侦听端口：";
            // 
            // edtSvrPort
            // 
            this.edtSvrPort.Location = new System.Drawing.Point(120, 15);
            this.edtSvrPort.Name = "edtSvrPort";
            this.edtSvrPort.Size = new System.Drawing.Size(150, 21);
            this.edtSvrPort.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 45);
            this.label2.Name = "label2";
            this.label2.Text = "FTP服务器：";
            // 
            // edtFtpIp
            // 
            this.edtFtpIp.Location = new System.Drawing.Point(120, 42);
            this.edtFtpIp.Name = "edtFtpIp";
            this.edtFtpIp.Size = new System.Drawing.Size(150, 21);
            this.edtFtpIp.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 72);
            this.label3.Name = "label3";
            this.label3.Text = "FTP端口：";
            // 
            // edtFtpPort
            // 
            this.edtFtpPort.Location = new System.Drawing.Point(120, 69);
            this.edtFtpPort.Name = "edtFtpPort";
            this.edtFtpPort.Size = new System.Drawing.Size(150, 21);
            this.edtFtpPort.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 99);
            this.label4.Name = "label4";
            this.label4.Text = "FTP用户名：";
            // 
            // edtFtpUser
            // 
            this.edtFtpUser.Location = new System.Drawing.Point(120, 96);
            this.edtFtpUser.Name = "edtFtpUser";
            this.edtFtpUser.Size = new System.Drawing.Size(150, 21);
            this.edtFtpUser.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 126);
            this.label5.Name = "label5";
            this.label5.Text = "FTP密码：";
            // 
            // edtFtpPwd
            // 
            this.edtFtpPwd.Location = new System.Drawing.Point(120, 123);
            this.edtFtpPwd.Name = "edtFtpPwd";
            this.edtFtpPwd.Size = new System.Drawing.Size(150, 21);
            this.edtFtpPwd.TabIndex = 4;
            this.edtFtpPwd.PasswordChar = '*';
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 153);
            this.label6.Name = "label6";
            this.label6.Text = "FTP字符编码：";
            // 
            // cbbEncoding
            // 
            this.cbbEncoding.Location = new System.Drawing.Point(120, 150);
            this.cbbEncoding.Name = "cbbEncoding";
            this.cbbEncoding.Size = new System.Drawing.Size(150, 21);
            this.cbbEncoding.TabIndex = 5;
            this.cbbEncoding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbbEncoding.Items.AddRange(new object[] {
            "GB2312",
            "UTF-8",
            "BIG5"});
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(12, 180);
            this.label7.Name = "label7";
            this.label7.Text = "所属用户：";
            // 
            // edtOwner
            // 
            this.edtOwner.Location = new System.Drawing.Point(120, 177);
            this.edtOwner.Name = "edtOwner";
            this.edtOwner.Size = new System.Drawing.Size(150, 21);
            this.edtOwner.TabIndex = 6;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(12, 207);
            this.label8.Name = "label8";
            this.label8.Text = "状态刷新(分钟)：";
            // 
            // nudRereshTime
            // 
            this.nudRereshTime.Location = new System.Drawing.Point(120, 204);
            this.nudRereshTime.Name = "nudRereshTime";
            this.nudRereshTime.Size = new System.Drawing.Size(150, 21);
            this.nudRereshTime.TabIndex = 7;
            this.nudRereshTime.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudRereshTime.Maximum = new decimal(new int[] {
            1440,
            0,
            0,
            0});
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(12, 234);
            this.label9.Name = "label9";
            this.label9.Text = "断开判定(分钟)：";
            // 
            // nudBreakTime
            // 
            this.nudBreakTime.Location = new System.Drawing.Point(120, 231);
            this.nudBreakTime.Name = "nudBreakTime";
            this.nudBreakTime.Size = new System.Drawing.Size(150, 21);
            this.nudBreakTime.TabIndex = 8;
            this.nudBreakTime.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudBreakTime.Maximum = new decimal(new int[] {
            1440,
            0,
            0,
            0});
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(114, 266);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 9;
            this.btnOK.Text = "确定";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(195, 266);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "取消";
            // 
            // frmNetCfg
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(286, 303);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.edtSvrPort);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.edtFtpIp);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.edtFtpPort);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.edtFtpUser);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.edtFtpPwd);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.cbbEncoding);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.edtOwner);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.nudRereshTime);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.nudBreakTime);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmNetCfg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "设置";
            this.Load += new System.EventHandler(this.frmNetCfg_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudRereshTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBreakTime)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
