using System;
using System.Drawing;
using System.Windows.Forms;

namespace CallaFen
{
    /// <summary>
    /// 时钟校正: 在 dtpTw 所示的本机时刻, 时钟应显示 dtpZz 的时刻 (时钟按两者之差偏移)
    /// </summary>
    public class frmZzsj : Form
    {
        public DateTimePicker dtpTw;
        public DateTimePicker dtpZz;
        private Label lblTw;
        private Label lblZz;
        private Button btnNow;
        private Button btnOk;
        private Button btnCancel;

        public frmZzsj()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmZzsj));
            this.dtpTw = new DateTimePicker();
            this.dtpZz = new DateTimePicker();
            this.lblTw = new Label();
            this.lblZz = new Label();
            this.btnNow = new Button();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            this.lblTw.AutoSize = true;
            this.lblTw.Location = new Point(12, 18);
            this.lblTw.Name = "lblTw";
            resources.ApplyResources(this.lblTw, "lblTw");

            this.dtpTw.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dtpTw.Format = DateTimePickerFormat.Custom;
            this.dtpTw.Location = new Point(90, 14);
            this.dtpTw.Name = "dtpTw";
            this.dtpTw.Size = new Size(160, 21);

            this.lblZz.AutoSize = true;
            this.lblZz.Location = new Point(12, 50);
            this.lblZz.Name = "lblZz";
            resources.ApplyResources(this.lblZz, "lblZz");

            this.dtpZz.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dtpZz.Format = DateTimePickerFormat.Custom;
            this.dtpZz.Location = new Point(90, 46);
            this.dtpZz.Name = "dtpZz";
            this.dtpZz.Size = new Size(160, 21);

            this.btnNow.Location = new Point(12, 84);
            this.btnNow.Name = "btnNow";
            this.btnNow.Size = new Size(75, 25);
            resources.ApplyResources(this.btnNow, "btnNow");
            this.btnNow.Click += new EventHandler(this.btnNow_Click);

            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(94, 84);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 25);
            resources.ApplyResources(this.btnOk, "btnOk");

            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(176, 84);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 25);
            resources.ApplyResources(this.btnCancel, "btnCancel");

            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(264, 122);
            this.Controls.Add(this.lblTw);
            this.Controls.Add(this.dtpTw);
            this.Controls.Add(this.lblZz);
            this.Controls.Add(this.dtpZz);
            this.Controls.Add(this.btnNow);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmZzsj";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// 两个时间都取现在, 即不偏移
        /// </summary>
        private void btnNow_Click(object sender, EventArgs e)
        {
            dtpTw.Value = dtpZz.Value = DateTime.Now;
        }
    }
}
