using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace CallaFen {

    public partial class TextEditor : Form {

        private IContainer components;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem 文件ToolStripMenuItem;
        private ToolStripMenuItem OpenMenu;
        private ToolStripMenuItem 编辑ToolStripMenuItem1;
        private ToolStripMenuItem 剪切ToolStripMenuItem;
        private ToolStripMenuItem 复制ToolStripMenuItem;
        private ToolStripMenuItem 粘贴ToolStripMenuItem;
        private ToolStripMenuItem 保存ToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem 退出ToolStripMenuItem;
        private Panel TextPanel;
        private TextBox Text_Name;
        private Label label1;
        private ToolStrip toolStrip1;
        private ToolStripButton OutlineButton;
        private ColorButton Text_BgColor;
        private Label label2;
        private ToolStripButton LeftAlign;
        private ToolStripButton CenterAlign;
        private ToolStripButton RightAlign;
        private MyComboBox Text_BgMode;
        private Label label14;
        private Label label7;
        private MyComboBox Text_EffectName;
        private Label label13;
        private Label label3;
        private MyFontPanel Text_TextFont;
        private MyTextBox EditText;
        private ColorButton btn_FontColor;
        private Panel panel1;
        public LyTextBox Text_BgImage;
        private Button btnTxtBgImg;
        private MyCheckBox chkTxt_NoSpace;
        private NumericTextBox Text_StayTime;
        private NumericTextBox Text_EffectTime;
        private MyComboBox cbbText_MColorMode;
        private Label label4;
        private MyCheckBox chkText_Outline;
        private MyCheckBox chkTxt_Kongge;

        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextEditor));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.文件ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.OpenMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.保存ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.退出ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.编辑ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.剪切ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.复制ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.粘贴ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.TextPanel = new System.Windows.Forms.Panel();
            this.chkTxt_Kongge = new CallaFen.MyCheckBox();
            this.chkText_Outline = new MyCheckBox();
            this.cbbText_MColorMode = new MyComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.Text_StayTime = new NumericTextBox();
            this.Text_EffectTime = new NumericTextBox();
            this.chkTxt_NoSpace = new CallaFen.MyCheckBox();
            this.btnTxtBgImg = new System.Windows.Forms.Button();
            this.Text_BgImage = new CallaFen.LyTextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.OutlineButton = new System.Windows.Forms.ToolStripButton();
            this.LeftAlign = new System.Windows.Forms.ToolStripButton();
            this.CenterAlign = new System.Windows.Forms.ToolStripButton();
            this.RightAlign = new System.Windows.Forms.ToolStripButton();
            this.btn_FontColor = new ColorButton();
            this.label3 = new System.Windows.Forms.Label();
            this.Text_TextFont = new CallaFen.MyFontPanel();
            this.label14 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.Text_EffectName = new MyComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.Text_BgMode = new CallaFen.MyComboBox();
            this.Text_BgColor = new CallaFen.ColorButton();
            this.label2 = new System.Windows.Forms.Label();
            this.Text_Name = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.EditText = new CallaFen.MyTextBox();
            this.menuStrip1.SuspendLayout();
            this.TextPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.文件ToolStripMenuItem,
            this.编辑ToolStripMenuItem1});
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Name = "menuStrip1";
            // 
            // 文件ToolStripMenuItem
            // 
            this.文件ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.OpenMenu,
            this.保存ToolStripMenuItem,
            this.toolStripSeparator1,
            this.退出ToolStripMenuItem});
            this.文件ToolStripMenuItem.Name = "文件ToolStripMenuItem";
            resources.ApplyResources(this.文件ToolStripMenuItem, "文件ToolStripMenuItem");
            // 
            // OpenMenu
            // 
            this.OpenMenu.Name = "OpenMenu";
            resources.ApplyResources(this.OpenMenu, "OpenMenu");
            this.OpenMenu.Click += new System.EventHandler(this.OpenMenu_Click);
            // 
            // 保存ToolStripMenuItem
            // 
            this.保存ToolStripMenuItem.Name = "保存ToolStripMenuItem";
            resources.ApplyResources(this.保存ToolStripMenuItem, "保存ToolStripMenuItem");
            this.保存ToolStripMenuItem.Click += new System.EventHandler(this.保存ToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // 退出ToolStripMenuItem
            // 
            this.退出ToolStripMenuItem.Name = "退出ToolStripMenuItem";
            resources.ApplyResources(this.退出ToolStripMenuItem, "退出ToolStripMenuItem");
            // 
            // 编辑ToolStripMenuItem1
            // 
            this.编辑ToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.剪切ToolStripMenuItem,
            this.复制ToolStripMenuItem,
            this.粘贴ToolStripMenuItem});
            this.编辑ToolStripMenuItem1.Name = "编辑ToolStripMenuItem1";
            resources.ApplyResources(this.编辑ToolStripMenuItem1, "编辑ToolStripMenuItem1");
            // 
            // 剪切ToolStripMenuItem
            // 
            this.剪切ToolStripMenuItem.Name = "剪切ToolStripMenuItem";
            resources.ApplyResources(this.剪切ToolStripMenuItem, "剪切ToolStripMenuItem");
            this.剪切ToolStripMenuItem.Click += new System.EventHandler(this.剪切ToolStripMenuItem_Click);
            // 
            // 复制ToolStripMenuItem
            // 
            this.复制ToolStripMenuItem.Name = "复制ToolStripMenuItem";
            resources.ApplyResources(this.复制ToolStripMenuItem, "复制ToolStripMenuItem");
            this.复制ToolStripMenuItem.Click += new System.EventHandler(this.复制ToolStripMenuItem_Click);
            // 
            // 粘贴ToolStripMenuItem
            // 
            this.粘贴ToolStripMenuItem.Name = "粘贴ToolStripMenuItem";
            resources.ApplyResources(this.粘贴ToolStripMenuItem, "粘贴ToolStripMenuItem");
            this.粘贴ToolStripMenuItem.Click += new System.EventHandler(this.粘贴ToolStripMenuItem_Click);
            // 
            // TextPanel
            // 
            this.TextPanel.Controls.Add(this.chkTxt_Kongge);
            this.TextPanel.Controls.Add(this.chkText_Outline);
            this.TextPanel.Controls.Add(this.cbbText_MColorMode);
            this.TextPanel.Controls.Add(this.label4);
            this.TextPanel.Controls.Add(this.Text_StayTime);
            this.TextPanel.Controls.Add(this.Text_EffectTime);
            this.TextPanel.Controls.Add(this.chkTxt_NoSpace);
            this.TextPanel.Controls.Add(this.btnTxtBgImg);
            this.TextPanel.Controls.Add(this.Text_BgImage);
            this.TextPanel.Controls.Add(this.panel1);
            this.TextPanel.Controls.Add(this.btn_FontColor);
            this.TextPanel.Controls.Add(this.label3);
            this.TextPanel.Controls.Add(this.Text_TextFont);
            this.TextPanel.Controls.Add(this.label14);
            this.TextPanel.Controls.Add(this.label7);
            this.TextPanel.Controls.Add(this.Text_EffectName);
            this.TextPanel.Controls.Add(this.label13);
            this.TextPanel.Controls.Add(this.Text_BgMode);
            this.TextPanel.Controls.Add(this.Text_BgColor);
            this.TextPanel.Controls.Add(this.label2);
            this.TextPanel.Controls.Add(this.Text_Name);
            this.TextPanel.Controls.Add(this.label1);
            resources.ApplyResources(this.TextPanel, "TextPanel");
            this.TextPanel.Name = "TextPanel";
            // 
            // chkTxt_Kongge
            // 
            resources.ApplyResources(this.chkTxt_Kongge, "chkTxt_Kongge");
            this.chkTxt_Kongge.Name = "chkTxt_Kongge";
            this.chkTxt_Kongge.UseVisualStyleBackColor = true;
            // 
            // chkText_Outline
            // 
            resources.ApplyResources(this.chkText_Outline, "chkText_Outline");
            this.chkText_Outline.Name = "chkText_Outline";
            this.chkText_Outline.UseVisualStyleBackColor = true;
            // 
            // cbbText_MColorMode
            // 
            this.cbbText_MColorMode.FormattingEnabled = true;
            resources.ApplyResources(this.cbbText_MColorMode, "cbbText_MColorMode");
            this.cbbText_MColorMode.Name = "cbbText_MColorMode";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // Text_StayTime
            // 
            resources.ApplyResources(this.Text_StayTime, "Text_StayTime");
            this.Text_StayTime.Name = "Text_StayTime";
            // 
            // Text_EffectTime
            // 
            resources.ApplyResources(this.Text_EffectTime, "Text_EffectTime");
            this.Text_EffectTime.Name = "Text_EffectTime";
            // 
            // chkTxt_NoSpace
            // 
            resources.ApplyResources(this.chkTxt_NoSpace, "chkTxt_NoSpace");
            this.chkTxt_NoSpace.Name = "chkTxt_NoSpace";
            this.chkTxt_NoSpace.UseVisualStyleBackColor = true;
            this.chkTxt_NoSpace.CheckedChanged += new System.EventHandler(this.chkTxt_NoSpace_CheckedChanged);
            // 
            // btnTxtBgImg
            // 
            resources.ApplyResources(this.btnTxtBgImg, "btnTxtBgImg");
            this.btnTxtBgImg.Name = "btnTxtBgImg";
            this.btnTxtBgImg.UseVisualStyleBackColor = true;
            this.btnTxtBgImg.Click += new System.EventHandler(this.btnTxtBgImg_Click);
            // 
            // Text_BgImage
            // 
            resources.ApplyResources(this.Text_BgImage, "Text_BgImage");
            this.Text_BgImage.Name = "Text_BgImage";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.toolStrip1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.CanOverflow = false;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.OutlineButton,
            this.LeftAlign,
            this.CenterAlign,
            this.RightAlign});
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // OutlineButton
            // 
            this.OutlineButton.CheckOnClick = true;
            this.OutlineButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.OutlineButton.Image = global::CallaFen.ZjStr.bmpItemFlag;
            resources.ApplyResources(this.OutlineButton, "OutlineButton");
            this.OutlineButton.Name = "OutlineButton";
            this.OutlineButton.Click += new System.EventHandler(this.OutlineButton_Click);
            // 
            // LeftAlign
            // 
            this.LeftAlign.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.LeftAlign.Image = global::CallaFen.ZjStr.bmpAlgLeft;
            resources.ApplyResources(this.LeftAlign, "LeftAlign");
            this.LeftAlign.Name = "LeftAlign";
            this.LeftAlign.Click += new System.EventHandler(this.LeftAlign_Click);
            // 
            // CenterAlign
            // 
            this.CenterAlign.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.CenterAlign.Image = global::CallaFen.ZjStr.bmpAlgCenter;
            resources.ApplyResources(this.CenterAlign, "CenterAlign");
            this.CenterAlign.Name = "CenterAlign";
            this.CenterAlign.Click += new System.EventHandler(this.CenterAlign_Click);
            // 
            // RightAlign
            // 
            this.RightAlign.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.RightAlign.Image = global::CallaFen.ZjStr.bmpAlgRight;
            resources.ApplyResources(this.RightAlign, "RightAlign");
            this.RightAlign.Name = "RightAlign";
            this.RightAlign.Click += new System.EventHandler(this.RightAlign_Click);
            // 
            // btn_FontColor
            // 
            this.btn_FontColor.Automatic = "Умолчание";
            this.btn_FontColor.Color = System.Drawing.Color.FromArgb(255, 255, 255);
            resources.ApplyResources(this.btn_FontColor, "btn_FontColor");
            this.btn_FontColor.MoreColors = "Больше цветов...";
            this.btn_FontColor.Name = "btn_FontColor";
            this.btn_FontColor.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // Text_TextFont
            // 
            this.Text_TextFont.FontText = null;
            resources.ApplyResources(this.Text_TextFont, "Text_TextFont");
            this.Text_TextFont.Name = "Text_TextFont";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // Text_EffectName
            // 
            this.Text_EffectName.FormattingEnabled = true;
            resources.ApplyResources(this.Text_EffectName, "Text_EffectName");
            this.Text_EffectName.Name = "Text_EffectName";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // Text_BgMode
            // 
            this.Text_BgMode.FormattingEnabled = true;
            this.Text_BgMode.Items.AddRange(new object[] {
            resources.GetString("Text_BgMode.Items"),
            resources.GetString("Text_BgMode.Items1"),
            resources.GetString("Text_BgMode.Items2")});
            resources.ApplyResources(this.Text_BgMode, "Text_BgMode");
            this.Text_BgMode.Name = "Text_BgMode";
            // 
            // Text_BgColor
            // 
            this.Text_BgColor.Automatic = "Умолчание";
            this.Text_BgColor.Color = System.Drawing.Color.FromArgb(255, 255, 255);
            resources.ApplyResources(this.Text_BgColor, "Text_BgColor");
            this.Text_BgColor.MoreColors = "Больше цветов...";
            this.Text_BgColor.Name = "Text_BgColor";
            this.Text_BgColor.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // Text_Name
            // 
            resources.ApplyResources(this.Text_Name, "Text_Name");
            this.Text_Name.Name = "Text_Name";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // EditText
            // 
            this.EditText.BackColor = System.Drawing.Color.Black;
            this.EditText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.EditText.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.EditText, "EditText");
            this.EditText.ForeColor = System.Drawing.Color.White;
            this.EditText.HideSelection = false;
            this.EditText.Name = "EditText";
            this.EditText.TextChanged += new System.EventHandler(this.EditText_TextChanged);
            this.EditText.Click += new System.EventHandler(this.EditText_Click);
            // 
            // TextEditor
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.EditText);
            this.Controls.Add(this.TextPanel);
            this.Controls.Add(this.menuStrip1);
            this.Name = "TextEditor";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TextEditor_FormClosed);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.TextPanel.ResumeLayout(false);
            this.TextPanel.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
