/*
 * Shows one auto-sized label in a centered fixed tool-window dialog without a control box; lblInfo
 * is private and nothing here changes its text.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace CallaFen
{
	public class dlgInfo : Form
	{
		private IContainer components;
		private Label lblInfo;
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.lblInfo = new System.Windows.Forms.Label();
			base.SuspendLayout();
			this.lblInfo.AutoSize = true;
			this.lblInfo.Location = new System.Drawing.Point(33, 17);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(55, 13);
			this.lblInfo.TabIndex = 0;
			this.lblInfo.Text = "信息说明";
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(456, 46);
			base.ControlBox = false;
			base.Controls.Add(this.lblInfo);
			this.Font = new System.Drawing.Font("Tahoma", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "dlgInfo";
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "信息";
			base.ResumeLayout(false);
			base.PerformLayout();
		}
		public dlgInfo()
		{
			this.InitializeComponent();
		}
	}
}
