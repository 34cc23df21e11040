using System;
using System.Drawing;
using System.Windows.Forms;

namespace CallaFen
{
    /// <summary>
    /// 定日清屏设置: 是否启用和日期 (由 MainForm 写入注册表, 程序启动当天清屏)
    /// </summary>
    public class txProp : Form
    {
        /// <summary>
        /// Public so the caller can read the checkbox and date directly once the dialog returns OK.
        /// </summary>
        public CheckBox chkEnableProp;
        public DateTimePicker dtpProp;
        private Label lblDate;
        private Button btnOk;
        private Button btnCancel;

        public txProp()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(txProp));
            this.chkEnableProp = new CheckBox();
            this.dtpProp = new DateTimePicker();
            this.lblDate = new Label();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            this.chkEnableProp.AutoSize = true;
            this.chkEnableProp.Location = new Point(16, 16);
            this.chkEnableProp.Name = "chkEnableProp";
            resources.ApplyResources(this.chkEnableProp, "chkEnableProp");

            this.lblDate.AutoSize = true;
            this.lblDate.Location = new Point(16, 50);
            this.lblDate.Name = "lblDate";
            resources.ApplyResources(this.lblDate, "lblDate");

            this.dtpProp.Format = DateTimePickerFormat.Short;
            this.dtpProp.Location = new Point(70, 46);
            this.dtpProp.Name = "dtpProp";
            this.dtpProp.Size = new Size(140, 21);

            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(54, 86);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 25);
            resources.ApplyResources(this.btnOk, "btnOk");

            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(136, 86);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 25);
            resources.ApplyResources(this.btnCancel, "btnCancel");

            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(228, 124);
            this.Controls.Add(this.chkEnableProp);
            this.Controls.Add(this.lblDate);
            this.Controls.Add(this.dtpProp);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "txProp";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
