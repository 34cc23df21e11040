/*
 * Edits one scheduled command entry in a modal dialog. The caller fills the public fields before
 * showing the form. The Load handler copies those fields into the controls, or fills in defaults
 * when cmd is scNone. Picking a command runs a lookup of its text in MainForm.SchCmds, which
 * enables and relabels the LED number and value inputs for that command. On OK, btnOk_Click writes
 * the controls back into the same public fields, including a weekday bitmask, so the caller can
 * read them after ShowDialog returns OK.
 */
namespace CallaFen
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class frmSchedulItem : Form
	{
		private IContainer components;
		private Label label1;
		private Label lblLed;
		private Label lblValue;
		private Label label4;
		private GroupBox groupBox1;
		private TextBox edtLedNum;
		private TextBox edtValue;
		private Button btnBrowse;
		private DateTimePicker dtpTime;
		private DateTimePicker dtpDateTo;
		private Label label6;
		private DateTimePicker dtpDateFrom;
		private Label label5;
		private CheckBox chkNoDate;
		private GroupBox groupBox2;
		private CheckBox chkW7;
		private CheckBox chkW6;
		private CheckBox chkW5;
		private CheckBox chkW4;
		private CheckBox chkW3;
		private CheckBox chkW2;
		private CheckBox chkW1;
		private CheckBox chkNoWeek;
		private Button btnOk;
		private Button btnCancel;
		/// <summary>
		/// scNone marks a new entry for the Load handler. btnOk_Click replaces it only when the
		/// combo text matches a SchCmds value; otherwise the previous value is kept.
		/// </summary>
		public SchCommand cmd = SchCommand.scNone;
		public ComboBox cbbCmdName;
		private ToolTip toolTip1;
		public string sCmdName;
		/// <summary>
		/// True means the weekday filter applies. It is stored as the inverse of chkNoWeek, and
		/// bChkDate is the inverse of chkNoDate in the same way.
		/// </summary>
		public Boolean bChkWeek;
		public Boolean bChkDate;
		public DateTime dtDateFrom;
		public DateTime dtDateTo;
		public DateTime tmRun;
		/// <summary>
		/// Weekday bitmask. chkW1 through chkW6 use bits 1 to 6 (values 2 to 64), and chkW7 uses
		/// bit 0 (value 1).
		/// </summary>
		public uint uWeek;
		public string Value;
		public string sLedId;
		public frmSchedulItem()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();

			// Keeps sCmdName non-null until a selection or OK assigns the combo text.
			this.sCmdName = "";
			
		}
		void frmSchedulItem_Load(object sender, EventArgs e)
		{
			// New entry: start at the first command, with the time and start date set to now.
			if (this.cmd == SchCommand.scNone)
			{
				// Moving the selection from -1 to 0 raises SelectedIndexChanged, which sets up the
				// LED and value inputs for that command.
				this.cbbCmdName.SelectedIndex = 0;
				dtpTime.Value = DateTime.Now;
				dtpDateFrom.Value = DateTime.Now;
				// AddMonths clamps to the end of the month, so a start date of January 31 gives an
				// end date of April 30.
				dtpDateTo.Value = dtpDateFrom.Value.AddMonths(3);
			}
			else
			{
				// If the name is not among the items, IndexOf returns -1 and the selection is
				// cleared. The text boxes are filled after this line, so a handler that clears
				// edtValue cannot wipe the stored Value.
				this.cbbCmdName.SelectedIndex = this.cbbCmdName.Items.IndexOf(MainForm.SchCmds[this.cmd]);
				this.edtLedNum.Text = sLedId;
				this.edtValue.Text = Value;
				// Assigning Checked raises CheckedChanged only when the state actually changes,
				// and that handler enables or disables the date pickers.
				this.chkNoDate.Checked = !this.bChkDate;
				this.chkNoWeek.Checked = !this.bChkWeek;
				this.dtpDateFrom.Value = this.dtDateFrom;
				this.dtpDateTo.Value = this.dtDateTo;
				this.dtpTime.Value = this.tmRun;
				// Decodes the same bit layout that btnOk_Click builds.
				this.chkW1.Checked = (this.uWeek & 2u) == 2u;
				this.chkW2.Checked = (this.uWeek & 4u) == 4u;
				this.chkW3.Checked = (this.uWeek & 8u) == 8u;
				this.chkW4.Checked = (this.uWeek & 16u) == 16u;
				this.chkW5.Checked = (this.uWeek & 32u) == 32u;
				this.chkW6.Checked = (this.uWeek & 64u) == 64u;
				this.chkW7.Checked = (this.uWeek & 1u) == 1u;
			}
			
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSchedulItem));
			this.label1 = new System.Windows.Forms.Label();
			this.lblLed = new System.Windows.Forms.Label();
			this.lblValue = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.dtpDateTo = new System.Windows.Forms.DateTimePicker();
			this.label6 = new System.Windows.Forms.Label();
			this.dtpDateFrom = new System.Windows.Forms.DateTimePicker();
			this.label5 = new System.Windows.Forms.Label();
			this.chkNoDate = new System.Windows.Forms.CheckBox();
			this.cbbCmdName = new System.Windows.Forms.ComboBox();
			this.edtLedNum = new System.Windows.Forms.TextBox();
			this.edtValue = new System.Windows.Forms.TextBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.dtpTime = new System.Windows.Forms.DateTimePicker();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.chkW7 = new System.Windows.Forms.CheckBox();
			this.chkW6 = new System.Windows.Forms.CheckBox();
			this.chkW5 = new System.Windows.Forms.CheckBox();
			this.chkW4 = new System.Windows.Forms.CheckBox();
			this.chkW3 = new System.Windows.Forms.CheckBox();
			this.chkW2 = new System.Windows.Forms.CheckBox();
			this.chkW1 = new System.Windows.Forms.CheckBox();
			this.chkNoWeek = new System.Windows.Forms.CheckBox();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			this.toolTip1.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
			// 
			// lblLed
			// 
			resources.ApplyResources(this.lblLed, "lblLed");
			this.lblLed.Name = "lblLed";
			this.toolTip1.SetToolTip(this.lblLed, resources.GetString("lblLed.ToolTip"));
			// 
			// lblValue
			// 
			resources.ApplyResources(this.lblValue, "lblValue");
			this.lblValue.Name = "lblValue";
			this.toolTip1.SetToolTip(this.lblValue, resources.GetString("lblValue.ToolTip"));
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			this.toolTip1.SetToolTip(this.label4, resources.GetString("label4.ToolTip"));
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.dtpDateTo);
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Controls.Add(this.dtpDateFrom);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.chkNoDate);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			this.toolTip1.SetToolTip(this.groupBox1, resources.GetString("groupBox1.ToolTip"));
			// 
			// dtpDateTo
			// 
			resources.ApplyResources(this.dtpDateTo, "dtpDateTo");
			this.dtpDateTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpDateTo.Name = "dtpDateTo";
			this.toolTip1.SetToolTip(this.dtpDateTo, resources.GetString("dtpDateTo.ToolTip"));
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			this.toolTip1.SetToolTip(this.label6, resources.GetString("label6.ToolTip"));
			// 
			// dtpDateFrom
			// 
			resources.ApplyResources(this.dtpDateFrom, "dtpDateFrom");
			this.dtpDateFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpDateFrom.Name = "dtpDateFrom";
			this.toolTip1.SetToolTip(this.dtpDateFrom, resources.GetString("dtpDateFrom.ToolTip"));
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			this.toolTip1.SetToolTip(this.label5, resources.GetString("label5.ToolTip"));
			// 
			// chkNoDate
			// 
			resources.ApplyResources(this.chkNoDate, "chkNoDate");
			this.chkNoDate.Checked = true;
			this.chkNoDate.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkNoDate.Name = "chkNoDate";
			this.toolTip1.SetToolTip(this.chkNoDate, resources.GetString("chkNoDate.ToolTip"));
			this.chkNoDate.UseVisualStyleBackColor = true;
			this.chkNoDate.CheckedChanged += new System.EventHandler(this.chkNoDate_CheckedChanged);
			// 
			// cbbCmdName
			// 
			this.cbbCmdName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbbCmdName.FormattingEnabled = true;
			this.cbbCmdName.Items.AddRange(new object[] {
									resources.GetString("cbbCmdName.Items"),
									resources.GetString("cbbCmdName.Items1"),
									resources.GetString("cbbCmdName.Items2"),
									resources.GetString("cbbCmdName.Items3"),
									resources.GetString("cbbCmdName.Items4"),
									resources.GetString("cbbCmdName.Items5"),
									resources.GetString("cbbCmdName.Items6"),
									resources.GetString("cbbCmdName.Items7"),
									resources.GetString("cbbCmdName.Items8"),
									resources.GetString("cbbCmdName.Items9"),
									resources.GetString("cbbCmdName.Items10"),
									resources.GetString("cbbCmdName.Items11"),
									resources.GetString("cbbCmdName.Items12")});
			resources.ApplyResources(this.cbbCmdName, "cbbCmdName");
			this.cbbCmdName.Name = "cbbCmdName";
			this.toolTip1.SetToolTip(this.cbbCmdName, resources.GetString("cbbCmdName.ToolTip"));
			this.cbbCmdName.SelectedIndexChanged += new System.EventHandler(this.cbbCmdName_SelectedIndexChanged);
			// 
			// edtLedNum
			// 
			resources.ApplyResources(this.edtLedNum, "edtLedNum");
			this.edtLedNum.Name = "edtLedNum";
			this.toolTip1.SetToolTip(this.edtLedNum, resources.GetString("edtLedNum.ToolTip"));
			// 
			// edtValue
			// 
			resources.ApplyResources(this.edtValue, "edtValue");
			this.edtValue.Name = "edtValue";
			this.toolTip1.SetToolTip(this.edtValue, resources.GetString("edtValue.ToolTip"));
			// 
			// btnBrowse
			// 
			resources.ApplyResources(this.btnBrowse, "btnBrowse");
			this.btnBrowse.Name = "btnBrowse";
			this.toolTip1.SetToolTip(this.btnBrowse, resources.GetString("btnBrowse.ToolTip"));
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// dtpTime
			// 
			resources.ApplyResources(this.dtpTime, "dtpTime");
			this.dtpTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.dtpTime.Name = "dtpTime";
			this.dtpTime.ShowUpDown = true;
			this.toolTip1.SetToolTip(this.dtpTime, resources.GetString("dtpTime.ToolTip"));
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.chkW7);
			this.groupBox2.Controls.Add(this.chkW6);
			this.groupBox2.Controls.Add(this.chkW5);
			this.groupBox2.Controls.Add(this.chkW4);
			this.groupBox2.Controls.Add(this.chkW3);
			this.groupBox2.Controls.Add(this.chkW2);
			this.groupBox2.Controls.Add(this.chkW1);
			this.groupBox2.Controls.Add(this.chkNoWeek);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			this.toolTip1.SetToolTip(this.groupBox2, resources.GetString("groupBox2.ToolTip"));
			// 
			// chkW7
			// 
			resources.ApplyResources(this.chkW7, "chkW7");
			this.chkW7.Name = "chkW7";
			this.toolTip1.SetToolTip(this.chkW7, resources.GetString("chkW7.ToolTip"));
			this.chkW7.UseVisualStyleBackColor = true;
			// 
			// chkW6
			// 
			resources.ApplyResources(this.chkW6, "chkW6");
			this.chkW6.Name = "chkW6";
			this.toolTip1.SetToolTip(this.chkW6, resources.GetString("chkW6.ToolTip"));
			this.chkW6.UseVisualStyleBackColor = true;
			// 
			// chkW5
			// 
			resources.ApplyResources(this.chkW5, "chkW5");
			this.chkW5.Name = "chkW5";
			this.toolTip1.SetToolTip(this.chkW5, resources.GetString("chkW5.ToolTip"));
			this.chkW5.UseVisualStyleBackColor = true;
			// 
			// chkW4
			// 
			resources.ApplyResources(this.chkW4, "chkW4");
			this.chkW4.Name = "chkW4";
			this.toolTip1.SetToolTip(this.chkW4, resources.GetString("chkW4.ToolTip"));
			this.chkW4.UseVisualStyleBackColor = true;
			// 
			// chkW3
			// 
			resources.ApplyResources(this.chkW3, "chkW3");
			this.chkW3.Name = "chkW3";
			this.toolTip1.SetToolTip(this.chkW3, resources.GetString("chkW3.ToolTip"));
			this.chkW3.UseVisualStyleBackColor = true;
			// 
			// chkW2
			// 
			resources.ApplyResources(this.chkW2, "chkW2");
			this.chkW2.Name = "chkW2";
			this.toolTip1.SetToolTip(this.chkW2, resources.GetString("chkW2.ToolTip"));
			this.chkW2.UseVisualStyleBackColor = true;
			// 
			// chkW1
			// 
			resources.ApplyResources(this.chkW1, "chkW1");
			this.chkW1.Name = "chkW1";
			this.toolTip1.SetToolTip(this.chkW1, resources.GetString("chkW1.ToolTip"));
			this.chkW1.UseVisualStyleBackColor = true;
			// 
			// chkNoWeek
			// 
			resources.ApplyResources(this.chkNoWeek, "chkNoWeek");
			this.chkNoWeek.Checked = true;
			this.chkNoWeek.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkNoWeek.Name = "chkNoWeek";
			this.toolTip1.SetToolTip(this.chkNoWeek, resources.GetString("chkNoWeek.ToolTip"));
			this.chkNoWeek.UseVisualStyleBackColor = true;
			this.chkNoWeek.CheckedChanged += new System.EventHandler(this.chkNoWeek_CheckedChanged);
			// 
			// btnOk
			// 
			resources.ApplyResources(this.btnOk, "btnOk");
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Name = "btnOk";
			this.toolTip1.SetToolTip(this.btnOk, resources.GetString("btnOk.ToolTip"));
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.toolTip1.SetToolTip(this.btnCancel, resources.GetString("btnCancel.ToolTip"));
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// frmSchedulItem
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.dtpTime);
			this.Controls.Add(this.btnBrowse);
			this.Controls.Add(this.edtValue);
			this.Controls.Add(this.edtLedNum);
			this.Controls.Add(this.cbbCmdName);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.lblValue);
			this.Controls.Add(this.lblLed);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmSchedulItem";
			this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
			this.Load += new System.EventHandler(this.frmSchedulItem_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		/// <summary>
		/// Puts the chosen file path into edtValue. DefaultExt adds "lsp" when the typed name has
		/// no extension. The dialog is disposed whether or not OK was pressed.
		/// </summary>
		void btnBrowse_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = ZjStr.str_FileFilter_Jiemu;
			dlg.DefaultExt = "lsp";
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				this.edtValue.Text = dlg.FileName;
			}
			dlg.Dispose();
		}
		/// <summary>
		/// A checked "no date" box disables both range pickers and their labels.
		/// </summary>
		void chkNoDate_CheckedChanged(object sender, EventArgs e)
		{
			bool enabled = !chkNoDate.Checked;
			label5.Enabled = enabled;
			label6.Enabled = enabled;
			dtpDateFrom.Enabled = enabled;
			dtpDateTo.Enabled = enabled;
		}
		/// <summary>
		/// A checked "no week" box disables all seven day boxes, but their checked states are kept.
		/// </summary>
		void chkNoWeek_CheckedChanged(object sender, EventArgs e)
		{
			bool enabled = !chkNoWeek.Checked;
			chkW1.Enabled = enabled;
			chkW2.Enabled = enabled;
			chkW3.Enabled = enabled;
			chkW4.Enabled = enabled;
			chkW5.Enabled = enabled;
			chkW6.Enabled = enabled;
			chkW7.Enabled = enabled;
		}
		/// <summary>
		/// btnOk has DialogResult OK, so the form closes after this handler has copied every
		/// control into the public fields.
		/// </summary>
		void btnOk_Click(object sender, EventArgs e)
		{
			this.sCmdName = this.cbbCmdName.Text;
			// Maps the display text back to a command with a linear search; the first match wins.
			foreach (KeyValuePair<SchCommand, string> kvp in MainForm.SchCmds)
			{
				if (kvp.Value == sCmdName)
				{
					cmd = kvp.Key;
					break;
				}
			}
			sLedId = this.edtLedNum.Text;
			Value = this.edtValue.Text;
			bChkDate = !this.chkNoDate.Checked;
			bChkWeek = !this.chkNoWeek.Checked;
			this.dtDateFrom = this.dtpDateFrom.Value;
			this.dtDateTo = this.dtpDateTo.Value;
			this.tmRun = this.dtpTime.Value;
			// The mask is rebuilt from zero. For example, chkW1 and chkW7 checked give 2 + 1 = 3.
			uWeek = 0;
			if (chkW1.Checked)
				uWeek = uWeek + 2u;
			if (chkW2.Checked)
				uWeek = uWeek + 4u;
			if (chkW3.Checked)
				uWeek = uWeek + 8u;
			if (chkW4.Checked)
				uWeek = uWeek + 16u;
			if (chkW5.Checked)
				uWeek = uWeek + 32u;
			if (chkW6.Checked)
				uWeek = uWeek + 64u;
			if (chkW7.Checked)
				uWeek = uWeek + 1u;
		}
		/// <summary>
		/// Text with no match leaves _cmd at scNone, which falls into the default branch.
		/// </summary>
		void cbbCmdName_SelectedIndexChanged(object sender, EventArgs e)
		{
			SchCommand _cmd = SchCommand.scNone;
			this.sCmdName = this.cbbCmdName.Text;
			foreach (KeyValuePair<SchCommand, string> kvp in MainForm.SchCmds)
			{
				if (kvp.Value == sCmdName)
				{
					_cmd = kvp.Key;
					break;
				}
			}
			switch (_cmd)
			{
				case SchCommand.scKaiping:
				case SchCommand.scGuanping:
				case SchCommand.scQingping:
					// These commands use neither an LED number nor a value.
					this.lblLed.Enabled = false;
					this.edtLedNum.Enabled = false;
					this.lblValue.Enabled = false;
					this.edtValue.Enabled = false;
					this.btnBrowse.Enabled = false;
					break;
				case SchCommand.scBofang:
					this.lblLed.Enabled = true;
					this.edtLedNum.Enabled = true;
					this.lblValue.Text = ZjStr.str_ds_Jiemuwenjian+":";
					// Moves the value box's left edge to the label's right edge and keeps its
					// right edge fixed. Example: label Left 10 and Width 60 give a right edge of
					// 70; a box at Left 80 with Width 200 becomes Left 70 with Width 210, still
					// ending at 280.
					this.edtValue.Width -= (this.lblValue.Left + this.lblValue.Width) - this.edtValue.Left;
					this.edtValue.Left = this.lblValue.Left + this.lblValue.Width;
					this.edtValue.Enabled = true;
					this.btnBrowse.Enabled = true;
					break;
				case SchCommand.scZanting:
				case SchCommand.scTingzhi:
					this.lblLed.Enabled = true;
					this.edtLedNum.Enabled = true;
					this.lblValue.Text = ZjStr.str_ds_Jiemuwenjian+":";
					this.edtValue.Width -= (this.lblValue.Left + this.lblValue.Width) - this.edtValue.Left;
					this.edtValue.Left = this.lblValue.Left + this.lblValue.Width;
					this.edtValue.Enabled = false;
					this.btnBrowse.Enabled = false;
					break;
				// Unlike scBofang, the value text is cleared here as well as disabled.
				case SchCommand.scQianyiJiemu:
				
					this.lblValue.Text = ZjStr.str_ds_Jiemuwenjian+":";
					this.lblLed.Enabled = true;
					this.edtValue.Width -= (this.lblValue.Left + this.lblValue.Width) - this.edtValue.Left;
					this.edtValue.Left = this.lblValue.Left + this.lblValue.Width;
					this.edtLedNum.Enabled =true;
					this.lblValue.Enabled = false;
					this.edtValue.Text = "";
					this.edtValue.Enabled = false;
					this.btnBrowse.Enabled = false;	
					break;
				case SchCommand.scLiangdu:
					this.lblLed.Enabled = false;
					this.edtLedNum.Enabled = false;
					this.lblValue.Text = ZjStr.str_ds_Liangdu+":";
					this.edtValue.Width -= (this.lblValue.Left + this.lblValue.Width) - this.edtValue.Left;
					this.edtValue.Left = this.lblValue.Left + this.lblValue.Width;
					this.edtValue.Enabled = true;
					this.btnBrowse.Enabled = false;
					break;
				case SchCommand.scDuibidu:
					this.lblLed.Enabled = false;
					this.edtLedNum.Enabled = false;
					this.lblValue.Text = ZjStr.str_ds_Duibidu+":";
					this.edtValue.Width -= (this.lblValue.Left + this.lblValue.Width) - this.edtValue.Left;
					this.edtValue.Left = this.lblValue.Left + this.lblValue.Width;
					this.edtValue.Enabled = true;
					this.btnBrowse.Enabled = false;	
					break;
				case SchCommand.scSewen:
					this.lblLed.Enabled = false;
					this.edtLedNum.Enabled = false;
					this.lblValue.Text = ZjStr.str_ds_Sewen+":";
					this.edtValue.Width -= (this.lblValue.Left + this.lblValue.Width) - this.edtValue.Left;
					this.edtValue.Left = this.lblValue.Left + this.lblValue.Width;
					this.edtValue.Enabled = true;
					this.btnBrowse.Enabled = false;		
					break;
				
				// The value box holds a fan number, with the label taken from strSchFanNum.
				case SchCommand.scFanOn:
				case SchCommand.scFanOff:
					this.lblLed.Enabled = false;
					this.edtLedNum.Enabled = false;
					this.lblValue.Enabled = true;
					this.lblValue.Text = ZjStr.strSchFanNum;
					this.edtValue.Width -= (this.lblValue.Left + this.lblValue.Width) - this.edtValue.Left;
					this.edtValue.Left = this.lblValue.Left + this.lblValue.Width;
					this.edtValue.Enabled = true;
					this.btnBrowse.Enabled = false;	
				
					break;
				// Covers scNone and any command not listed above. The LED inputs keep whatever
				// state they had before.
				default:
					this.edtValue.Text = "";
					this.edtValue.Enabled = false;
					this.btnBrowse.Enabled = false;
					break;
					
			}
			// Each label follows the enabled state of its input, overriding any label assignment
			// made inside the switch.
			this.lblLed.Enabled = edtLedNum.Enabled;
			this.lblValue.Enabled = edtValue.Enabled;
		}
	}
	
}
