/*
 * A dialog for editing an LED's brightness, gamma and red, green and blue levels, held in the
 * public byte fields. The caller sets the fields before showing the form. Load copies them into
 * the sliders and labels and checks the preset radio button whose RGB values match. Each slider
 * event then writes its value back into its field and label. After the dialog closes, the fields
 * hold the last slider values, whichever button closed it.
 */
namespace CallaFen
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class TxLEDColor : Form
    {
        private IContainer components;
        private TrackBar trcBright;
        private TrackBar trcGamma;
        private GroupBox groupBox1;
        private TrackBar trcBlue;
        private TrackBar trcGreen;
        private TrackBar trcRed;
        private RadioButton rbtnCl50;
        private RadioButton rbtnCl65;
        private RadioButton rbtnCl93;
        private RadioButton rbtnClCustom;
        private Label label1;
        private Label label2;
        private Label lblBlue;
        private Label label7;
        private Label lblGreen;
        private Label label5;
        private Label lblRed;
        private Label label3;
        private Label lblBright;
        private Label lblGamma;
        private Button btnOk;
        private Button btnCancel;
        /// <summary>
        /// Brightness and colour levels run from 0 to 255, matching the 0–255 slider ranges.
        /// </summary>
        public byte nBright;
        public byte nRed;
        public byte nGreen;
        public byte nBlue;
        /// <summary>
        /// Holds gamma times ten, for example 28 for 2.8; the gamma slider accepts only 1 to 99, so
        /// Load fails on a zero value.
        /// </summary>
        public byte nGamma;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the slider ranges and starting values, and wires each handler to its control;
        /// Custom starts checked, so the colour sliders start enabled.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TxLEDColor));
            this.trcBright = new System.Windows.Forms.TrackBar();
            this.trcGamma = new System.Windows.Forms.TrackBar();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblBlue = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.lblGreen = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblRed = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.trcBlue = new System.Windows.Forms.TrackBar();
            this.trcGreen = new System.Windows.Forms.TrackBar();
            this.trcRed = new System.Windows.Forms.TrackBar();
            this.rbtnCl50 = new System.Windows.Forms.RadioButton();
            this.rbtnCl65 = new System.Windows.Forms.RadioButton();
            this.rbtnCl93 = new System.Windows.Forms.RadioButton();
            this.rbtnClCustom = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblBright = new System.Windows.Forms.Label();
            this.lblGamma = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.trcBright)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trcGamma)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trcBlue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trcGreen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trcRed)).BeginInit();
            this.SuspendLayout();
            // 
            // trcBright
            // 
            this.trcBright.AccessibleDescription = null;
            this.trcBright.AccessibleName = null;
            resources.ApplyResources(this.trcBright, "trcBright");
            this.trcBright.BackgroundImage = null;
            this.trcBright.Font = null;
            this.trcBright.LargeChange = 0x10;
            this.trcBright.Maximum = 0xff;
            this.trcBright.Name = "trcBright";
            this.trcBright.TickFrequency = 0x10;
            this.trcBright.Value = 0xff;
            this.trcBright.Scroll += new System.EventHandler(this.trcBright_Scroll);
            // 
            // trcGamma
            // 
            this.trcGamma.AccessibleDescription = null;
            this.trcGamma.AccessibleName = null;
            resources.ApplyResources(this.trcGamma, "trcGamma");
            this.trcGamma.BackgroundImage = null;
            this.trcGamma.Font = null;
            this.trcGamma.LargeChange = 0x10;
            this.trcGamma.Maximum = 0x63;
            this.trcGamma.Minimum = 1;
            this.trcGamma.Name = "trcGamma";
            this.trcGamma.TickFrequency = 9;
            this.trcGamma.Value = 0x1c;
            this.trcGamma.Scroll += new System.EventHandler(this.trcGamma_Scroll);
            // 
            // groupBox1
            // 
            this.groupBox1.AccessibleDescription = null;
            this.groupBox1.AccessibleName = null;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BackgroundImage = null;
            this.groupBox1.Controls.Add(this.lblBlue);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.lblGreen);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.lblRed);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.trcBlue);
            this.groupBox1.Controls.Add(this.trcGreen);
            this.groupBox1.Controls.Add(this.trcRed);
            this.groupBox1.Controls.Add(this.rbtnCl50);
            this.groupBox1.Controls.Add(this.rbtnCl65);
            this.groupBox1.Controls.Add(this.rbtnCl93);
            this.groupBox1.Controls.Add(this.rbtnClCustom);
            this.groupBox1.Font = null;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // lblBlue
            // 
            this.lblBlue.AccessibleDescription = null;
            this.lblBlue.AccessibleName = null;
            resources.ApplyResources(this.lblBlue, "lblBlue");
            this.lblBlue.Font = null;
            this.lblBlue.Name = "lblBlue";
            // 
            // label7
            // 
            this.label7.AccessibleDescription = null;
            this.label7.AccessibleName = null;
            resources.ApplyResources(this.label7, "label7");
            this.label7.Font = null;
            this.label7.Name = "label7";
            // 
            // lblGreen
            // 
            this.lblGreen.AccessibleDescription = null;
            this.lblGreen.AccessibleName = null;
            resources.ApplyResources(this.lblGreen, "lblGreen");
            this.lblGreen.Font = null;
            this.lblGreen.Name = "lblGreen";
            // 
            // label5
            // 
            this.label5.AccessibleDescription = null;
            this.label5.AccessibleName = null;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Font = null;
            this.label5.Name = "label5";
            // 
            // lblRed
            // 
            this.lblRed.AccessibleDescription = null;
            this.lblRed.AccessibleName = null;
            resources.ApplyResources(this.lblRed, "lblRed");
            this.lblRed.Font = null;
            this.lblRed.Name = "lblRed";
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Font = null;
            this.label3.Name = "label3";
            // 
            // trcBlue
            // 
            this.trcBlue.AccessibleDescription = null;
            this.trcBlue.AccessibleName = null;
            resources.ApplyResources(this.trcBlue, "trcBlue");
            this.trcBlue.BackgroundImage = null;
            this.trcBlue.Font = null;
            this.trcBlue.LargeChange = 0x20;
            this.trcBlue.Maximum = 0xff;
            this.trcBlue.Name = "trcBlue";
            this.trcBlue.TickFrequency = 0x20;
            this.trcBlue.Value = 0xff;
            this.trcBlue.ValueChanged += new System.EventHandler(this.trcBlue_ValueChanged);
            // 
            // trcGreen
            // 
            this.trcGreen.AccessibleDescription = null;
            this.trcGreen.AccessibleName = null;
            resources.ApplyResources(this.trcGreen, "trcGreen");
            this.trcGreen.BackgroundImage = null;
            this.trcGreen.Font = null;
            this.trcGreen.LargeChange = 0x20;
            this.trcGreen.Maximum = 0xff;
            this.trcGreen.Name = "trcGreen";
            this.trcGreen.TickFrequency = 0x20;
            this.trcGreen.Value = 0xff;
            this.trcGreen.ValueChanged += new System.EventHandler(this.trcGreen_ValueChanged);
            // 
            // trcRed
            // 
            this.trcRed.AccessibleDescription = null;
            this.trcRed.AccessibleName = null;
            resources.ApplyResources(this.trcRed, "trcRed");
            this.trcRed.BackgroundImage = null;
            this.trcRed.Font = null;
            this.trcRed.LargeChange = 0x20;
            this.trcRed.Maximum = 0xff;
            this.trcRed.Name = "trcRed";
            this.trcRed.TickFrequency = 0x20;
            this.trcRed.Value = 0xff;
            this.trcRed.ValueChanged += new System.EventHandler(this.trcRed_ValueChanged);
            // 
            // rbtnCl50
            // 
            this.rbtnCl50.AccessibleDescription = null;
            this.rbtnCl50.AccessibleName = null;
            resources.ApplyResources(this.rbtnCl50, "rbtnCl50");
            this.rbtnCl50.BackgroundImage = null;
            this.rbtnCl50.Font = null;
            this.rbtnCl50.Name = "rbtnCl50";
            this.rbtnCl50.UseVisualStyleBackColor = true;
            this.rbtnCl50.CheckedChanged += new System.EventHandler(this.rbtnCl50_CheckedChanged);
            // 
            // rbtnCl65
            // 
            this.rbtnCl65.AccessibleDescription = null;
            this.rbtnCl65.AccessibleName = null;
            resources.ApplyResources(this.rbtnCl65, "rbtnCl65");
            this.rbtnCl65.BackgroundImage = null;
            this.rbtnCl65.Font = null;
            this.rbtnCl65.Name = "rbtnCl65";
            this.rbtnCl65.UseVisualStyleBackColor = true;
            this.rbtnCl65.CheckedChanged += new System.EventHandler(this.rbtnCl65_CheckedChanged);
            // 
            // rbtnCl93
            // 
            this.rbtnCl93.AccessibleDescription = null;
            this.rbtnCl93.AccessibleName = null;
            resources.ApplyResources(this.rbtnCl93, "rbtnCl93");
            this.rbtnCl93.BackgroundImage = null;
            this.rbtnCl93.Font = null;
            this.rbtnCl93.Name = "rbtnCl93";
            this.rbtnCl93.UseVisualStyleBackColor = true;
            this.rbtnCl93.CheckedChanged += new System.EventHandler(this.rbtnCl93_CheckedChanged);
            // 
            // rbtnClCustom
            // 
            this.rbtnClCustom.AccessibleDescription = null;
            this.rbtnClCustom.AccessibleName = null;
            resources.ApplyResources(this.rbtnClCustom, "rbtnClCustom");
            this.rbtnClCustom.BackgroundImage = null;
            this.rbtnClCustom.Checked = true;
            this.rbtnClCustom.Font = null;
            this.rbtnClCustom.Name = "rbtnClCustom";
            this.rbtnClCustom.TabStop = true;
            this.rbtnClCustom.UseVisualStyleBackColor = true;
            this.rbtnClCustom.CheckedChanged += new System.EventHandler(this.rbtnClCustom_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
            // 
            // lblBright
            // 
            this.lblBright.AccessibleDescription = null;
            this.lblBright.AccessibleName = null;
            resources.ApplyResources(this.lblBright, "lblBright");
            this.lblBright.Font = null;
            this.lblBright.Name = "lblBright";
            // 
            // lblGamma
            // 
            this.lblGamma.AccessibleDescription = null;
            this.lblGamma.AccessibleName = null;
            resources.ApplyResources(this.lblGamma, "lblGamma");
            this.lblGamma.Font = null;
            this.lblGamma.Name = "lblGamma";
            // 
            // btnOk
            // 
            this.btnOk.AccessibleDescription = null;
            this.btnOk.AccessibleName = null;
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.BackgroundImage = null;
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Font = null;
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleDescription = null;
            this.btnCancel.AccessibleName = null;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackgroundImage = null;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = null;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // TxLEDColor
            // 
            this.AcceptButton = this.btnOk;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lblGamma);
            this.Controls.Add(this.lblBright);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.trcGamma);
            this.Controls.Add(this.trcBright);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TxLEDColor";
            this.Load += new System.EventHandler(this.TxLEDColor_Load);
            ((System.ComponentModel.ISupportInitialize)(this.trcBright)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trcGamma)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trcBlue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trcGreen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trcRed)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public TxLEDColor()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Preset handlers also run when their button is unchecked, and they then set the same
        /// fixed values again.
        /// </summary>
        private void rbtnCl50_CheckedChanged(object sender, EventArgs e)
        {
            this.trcRed.Value = 0xff;
            this.trcGreen.Value = 0xff;
            this.trcBlue.Value = 0xcc;
        }

        private void rbtnCl65_CheckedChanged(object sender, EventArgs e)
        {
            this.trcRed.Value = 0xff;
            this.trcGreen.Value = 0xff;
            this.trcBlue.Value = 230;
        }

        private void rbtnCl93_CheckedChanged(object sender, EventArgs e)
        {
            this.trcRed.Value = 230;
            this.trcGreen.Value = 0xff;
            this.trcBlue.Value = 0xff;
        }

        /// <summary>
        /// Runs on both check and uncheck, so the colour sliders and their labels are editable only
        /// while Custom is selected.
        /// </summary>
        private void rbtnClCustom_CheckedChanged(object sender, EventArgs e)
        {
            this.lblRed.Enabled = this.rbtnClCustom.Checked;
            this.lblGreen.Enabled = this.rbtnClCustom.Checked;
            this.lblBlue.Enabled = this.rbtnClCustom.Checked;
            this.trcRed.Enabled = this.rbtnClCustom.Checked;
            this.trcGreen.Enabled = this.rbtnClCustom.Checked;
            this.trcBlue.Enabled = this.rbtnClCustom.Checked;
        }

        private void TxLEDColor_Load(object sender, EventArgs e)
        {
            // Setting Value in code does not raise Scroll, so the brightness and gamma labels are
            // filled here by hand.
            this.trcBright.Value = this.nBright;
            this.lblBright.Text = this.nBright.ToString();
            this.trcGamma.Value = this.nGamma;
            // Shows the stored tenths as a decimal: 28 displays as "2.8".
            this.lblGamma.Text = (((float) this.nGamma) / 10f).ToString();
            // Each colour assignment raises ValueChanged, which writes the same value back to its
            // field.
            this.trcRed.Value = this.nRed;
            this.lblRed.Text = this.nRed.ToString();
            this.trcGreen.Value = this.nGreen;
            this.lblGreen.Text = this.nGreen.ToString();
            this.trcBlue.Value = this.nBlue;
            this.lblBlue.Text = this.nBlue.ToString();
            // Checking a preset here clears Custom, which disables the colour sliders; a
            // non-matching triple such as 255, 255, 255 leaves Custom checked.
            if (((this.nRed == 230) && (this.nGreen == 0xff)) && (this.nBlue == 0xff))
            {
                this.rbtnCl93.Checked = true;
            }
            else if (((this.nRed == 0xff) && (this.nGreen == 0xff)) && (this.nBlue == 230))
            {
                this.rbtnCl65.Checked = true;
            }
            else if (((this.nRed == 0xff) && (this.nGreen == 0xff)) && (this.nBlue == 0xcc))
            {
                this.rbtnCl50.Checked = true;
            }
            else
            {
                this.rbtnClCustom.Checked = true;
            }
        }

        private void trcBlue_ValueChanged(object sender, EventArgs e)
        {
            // The slider range of 0 to 255 keeps this cast from wrapping.
            this.nBlue = (byte) this.trcBlue.Value;
            this.lblBlue.Text = this.nBlue.ToString();
        }

        private void trcBright_Scroll(object sender, EventArgs e)
        {
            // Scroll fires only on user moves, unlike the colour sliders' ValueChanged.
            this.nBright = (byte) this.trcBright.Value;
            this.lblBright.Text = this.nBright.ToString();
        }

        private void trcGamma_Scroll(object sender, EventArgs e)
        {
            this.nGamma = (byte) this.trcGamma.Value;
            this.lblGamma.Text = (((float) this.nGamma) / 10f).ToString();
        }

        private void trcGreen_ValueChanged(object sender, EventArgs e)
        {
            this.nGreen = (byte) this.trcGreen.Value;
            this.lblGreen.Text = this.nGreen.ToString();
        }

        private void trcRed_ValueChanged(object sender, EventArgs e)
        {
            this.nRed = (byte) this.trcRed.Value;
            this.lblRed.Text = this.nRed.ToString();
        }
    }
}
