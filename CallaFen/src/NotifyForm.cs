/*
 * A dialog that edits one NotifyItem through its panel and sends copies of it to LED windows.
 * Picking a target in the LED list gives the chosen windows a cloned notify item and removes it
 * from the others. Play re-clones, places and starts each attached item, and Stop halts and closes
 * them. SetMainForm must be called before the form loads, because Load and every handler read
 * main_form.LEDs.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace CallaFen
{
	public class NotifyForm : Form
	{
		private NotifyItem Item;
		private MainForm main_form;
		private IContainer components;
		private Button btnPlayNotify;
		private Button btnStopNotify;
		private Button btnExit;
		private Panel NotifyPanel;
		private TextBox Notify_Rtf;
		private MyFontPanel Notify_TextFont;
		private NumericTextBox Notify_StayTime;
		private NumericTextBox Notify_EffectTime;
		private ColorButton Notify_BgColor;
		private MyComboBox Notify_EffectName;
		private NumericTextBox Notify_BottomMerge;
		private NumericTextBox Notify_RightMerge;
		private NumericTextBox Notify_LeftMerge;
		private NumericTextBox Notify_LoopNum;
		private MyCheckBox Notify_Transparent;
		private Label label11;
		private Label label10;
		private Label label9;
		private Label label8;
		private Label label6;
		private Label label5;
		private Label label4;
		private Label label3;
		private Label label2;
		private MyComboBox Notify_strLedName;
		private Label label1;
		/// <summary>
		/// Controls must exist before the effect names are listed and the item is bound to the
		/// panel.
		/// </summary>
		public NotifyForm(NotifyItem item)
		{
			this.InitializeComponent();
			this.Item = item;
			foreach (System.Collections.Generic.KeyValuePair<string, System.Type> current in Effect.Effects)
			{
				this.Notify_EffectName.Items.Add(current.Key);
			}
			this.Item.Bind(new System.Collections.Generic.List<Panel>
			{
				this.NotifyPanel
			});
			base.CenterToScreen();
		}
		public void SetMainForm(MainForm the_main)
		{
			this.main_form = the_main;
		}
		/// <summary>
		/// Index 0 is the all-LEDs entry. Setting SelectedIndex fires the change handler, so on
		/// load every window receives a notify copy.
		/// </summary>
		private void NotifyForm_Load(object sender, System.EventArgs e)
		{
			this.Notify_strLedName.Items.Clear();
			this.Notify_strLedName.Items.Add(ZjStr.str_AllLed);
			foreach (LEDWindow current in this.main_form.LEDs)
			{
				this.Notify_strLedName.Items.Add(current.Name);
			}
			this.Notify_strLedName.SelectedIndex = 0;
		}
		/// <summary>
		/// Index 0 targets every window; otherwise windows are matched by name text, so windows
		/// that share a name all receive the item. The others lose their notify item.
		/// </summary>
		private void Notify_strLedName_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			foreach (LEDWindow current in this.main_form.LEDs)
			{
				if (this.Notify_strLedName.SelectedIndex == 0 || current.Name == this.Notify_strLedName.Text)
				{
					if (current.GetLED().notify == null)
					{
						current.GetLED().notify = new NotifyItem();
					}
					current.GetLED().notify.Clone(this.Item);
					current.GetLED().notify.ledWidth = current.Width;
					current.GetLED().notify.ledHeight = current.Height;
				}
				else if (current.GetLED().notify != null)
				{
					current.GetLED().notify = null;
				}
			}
		}
		/// <summary>
		/// Re-clones first so edits made after selection take effect. Example: a 256x192 window
		/// with left 4, right 6, bottom 2 and item height 32 gives Left 4, Width 246, Top 158.
		/// </summary>
		private void btnPlayNotify_Click(object sender, System.EventArgs e)
		{
			foreach (LEDWindow current in this.main_form.LEDs)
			{
				if (current.GetLED().notify != null)
				{
					current.GetLED().notify.Clone(this.Item);
					current.GetLED().notify.Left = this.Item.LeftMerge;
					current.GetLED().notify.Width = current.Width - this.Item.LeftMerge - this.Item.RightMerge;
					current.GetLED().notify.Top = current.Height - this.Item.BottomMerge - this.Item.Height;
					current.GetLED().notify.Play();
				}
			}
		}
		/// <summary>
		/// Clears the main form's reference and undoes the constructor's Bind.
		/// </summary>
		private void NotifyForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			this.main_form.notiform = null;
			this.Item.Unbind();
		}
		private void btnExit_Click(object sender, System.EventArgs e)
		{
			base.Close();
		}
		/// <summary>
		/// Items stay attached after Close, so Play can start them again.
		/// </summary>
		private void btnStopNotify_Click(object sender, System.EventArgs e)
		{
			foreach (LEDWindow current in this.main_form.LEDs)
			{
				if (current.GetLED().notify != null)
				{
					current.GetLED().notify.Stop();
					current.GetLED().notify.Close();
				}
			}
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Most sizes, positions and texts come from resources through ApplyResources; only names,
		/// colour-picker strings and event hookups are set here.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(NotifyForm));
			this.btnPlayNotify = new System.Windows.Forms.Button();
			this.btnStopNotify = new System.Windows.Forms.Button();
			this.btnExit = new System.Windows.Forms.Button();
			this.NotifyPanel = new System.Windows.Forms.Panel();
			this.Notify_Rtf = new System.Windows.Forms.TextBox();
			this.Notify_TextFont = new CallaFen.MyFontPanel();
			this.Notify_StayTime = new CallaFen.NumericTextBox();
			this.Notify_EffectTime = new CallaFen.NumericTextBox();
			this.Notify_BgColor = new CallaFen.ColorButton();
			this.Notify_EffectName = new CallaFen.MyComboBox();
			this.Notify_BottomMerge = new CallaFen.NumericTextBox();
			this.Notify_RightMerge = new CallaFen.NumericTextBox();
			this.Notify_LeftMerge = new CallaFen.NumericTextBox();
			this.Notify_LoopNum = new CallaFen.NumericTextBox();
			this.Notify_Transparent = new CallaFen.MyCheckBox();
			this.label11 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.Notify_strLedName = new CallaFen.MyComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.NotifyPanel.SuspendLayout();
			base.SuspendLayout();
			componentResourceManager.ApplyResources(this.btnPlayNotify, "btnPlayNotify");
			this.btnPlayNotify.Name = "btnPlayNotify";
			this.btnPlayNotify.UseVisualStyleBackColor = true;
			this.btnPlayNotify.Click += new System.EventHandler(this.btnPlayNotify_Click);
			componentResourceManager.ApplyResources(this.btnStopNotify, "btnStopNotify");
			this.btnStopNotify.Name = "btnStopNotify";
			this.btnStopNotify.UseVisualStyleBackColor = true;
			this.btnStopNotify.Click += new System.EventHandler(this.btnStopNotify_Click);
			componentResourceManager.ApplyResources(this.btnExit, "btnExit");
			this.btnExit.Name = "btnExit";
			this.btnExit.UseVisualStyleBackColor = true;
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			componentResourceManager.ApplyResources(this.NotifyPanel, "NotifyPanel");
			this.NotifyPanel.Controls.Add(this.Notify_Rtf);
			this.NotifyPanel.Controls.Add(this.Notify_TextFont);
			this.NotifyPanel.Controls.Add(this.Notify_StayTime);
			this.NotifyPanel.Controls.Add(this.Notify_EffectTime);
			this.NotifyPanel.Controls.Add(this.Notify_BgColor);
			this.NotifyPanel.Controls.Add(this.Notify_EffectName);
			this.NotifyPanel.Controls.Add(this.Notify_BottomMerge);
			this.NotifyPanel.Controls.Add(this.Notify_RightMerge);
			this.NotifyPanel.Controls.Add(this.Notify_LeftMerge);
			this.NotifyPanel.Controls.Add(this.Notify_LoopNum);
			this.NotifyPanel.Controls.Add(this.Notify_Transparent);
			this.NotifyPanel.Controls.Add(this.label11);
			this.NotifyPanel.Controls.Add(this.label10);
			this.NotifyPanel.Controls.Add(this.label9);
			this.NotifyPanel.Controls.Add(this.label8);
			this.NotifyPanel.Controls.Add(this.label6);
			this.NotifyPanel.Controls.Add(this.label5);
			this.NotifyPanel.Controls.Add(this.label4);
			this.NotifyPanel.Controls.Add(this.label3);
			this.NotifyPanel.Controls.Add(this.label2);
			this.NotifyPanel.Controls.Add(this.Notify_strLedName);
			this.NotifyPanel.Controls.Add(this.label1);
			this.NotifyPanel.Name = "NotifyPanel";
			componentResourceManager.ApplyResources(this.Notify_Rtf, "Notify_Rtf");
			this.Notify_Rtf.Name = "Notify_Rtf";
			componentResourceManager.ApplyResources(this.Notify_TextFont, "Notify_TextFont");
			this.Notify_TextFont.FontText = null;
			this.Notify_TextFont.Name = "Notify_TextFont";
			componentResourceManager.ApplyResources(this.Notify_StayTime, "Notify_StayTime");
			this.Notify_StayTime.Name = "Notify_StayTime";
			componentResourceManager.ApplyResources(this.Notify_EffectTime, "Notify_EffectTime");
			this.Notify_EffectTime.Name = "Notify_EffectTime";
			componentResourceManager.ApplyResources(this.Notify_BgColor, "Notify_BgColor");
			this.Notify_BgColor.Automatic = "Умолчание";
			this.Notify_BgColor.Color = System.Drawing.Color.FromArgb(0, 0, 0);
			this.Notify_BgColor.MoreColors = "Больше цветов...";
			this.Notify_BgColor.Name = "Notify_BgColor";
			this.Notify_BgColor.UseVisualStyleBackColor = true;
			componentResourceManager.ApplyResources(this.Notify_EffectName, "Notify_EffectName");
			this.Notify_EffectName.FormattingEnabled = true;
			this.Notify_EffectName.Name = "Notify_EffectName";
			componentResourceManager.ApplyResources(this.Notify_BottomMerge, "Notify_BottomMerge");
			this.Notify_BottomMerge.Name = "Notify_BottomMerge";
			componentResourceManager.ApplyResources(this.Notify_RightMerge, "Notify_RightMerge");
			this.Notify_RightMerge.Name = "Notify_RightMerge";
			componentResourceManager.ApplyResources(this.Notify_LeftMerge, "Notify_LeftMerge");
			this.Notify_LeftMerge.Name = "Notify_LeftMerge";
			componentResourceManager.ApplyResources(this.Notify_LoopNum, "Notify_LoopNum");
			this.Notify_LoopNum.Name = "Notify_LoopNum";
			componentResourceManager.ApplyResources(this.Notify_Transparent, "Notify_Transparent");
			this.Notify_Transparent.Name = "Notify_Transparent";
			this.Notify_Transparent.UseVisualStyleBackColor = true;
			componentResourceManager.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			componentResourceManager.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			componentResourceManager.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			componentResourceManager.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			componentResourceManager.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			componentResourceManager.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			componentResourceManager.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			componentResourceManager.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			componentResourceManager.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			componentResourceManager.ApplyResources(this.Notify_strLedName, "Notify_strLedName");
			this.Notify_strLedName.FormattingEnabled = true;
			this.Notify_strLedName.Name = "Notify_strLedName";
			this.Notify_strLedName.SelectedIndexChanged += new System.EventHandler(this.Notify_strLedName_SelectedIndexChanged);
			componentResourceManager.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			componentResourceManager.ApplyResources(this, "$this");
			this.Controls.Add(this.NotifyPanel);
			this.Controls.Add(this.btnExit);
			this.Controls.Add(this.btnStopNotify);
			this.Controls.Add(this.btnPlayNotify);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "NotifyForm";
			base.Load += new System.EventHandler(this.NotifyForm_Load);
			base.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.NotifyForm_FormClosing);
			this.NotifyPanel.ResumeLayout(false);
			this.NotifyPanel.PerformLayout();
			base.ResumeLayout(false);
		}
	}
}
