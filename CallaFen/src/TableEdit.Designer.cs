namespace CallaFen
{
    partial class TableEdit
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TableEdit));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.Table_Panel = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.AddRowButton = new System.Windows.Forms.ToolStripButton();
            this.AddColumnButton = new System.Windows.Forms.ToolStripButton();
            this.RemoveRowButton = new System.Windows.Forms.ToolStripButton();
            this.RemoveColumnButton = new System.Windows.Forms.ToolStripButton();
            this.btnCellsMerge = new System.Windows.Forms.ToolStripButton();
            this.btnCellsUnmerge = new System.Windows.Forms.ToolStripButton();
            this.btnCellAlignL = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.colorButton1 = new ColorButton();
            this.label6 = new System.Windows.Forms.Label();
            this.btn_GridColor = new ColorButton();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.Table_LockRow = new System.Windows.Forms.TextBox();
            this.Table_LockColumn = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.Table_CaptionFont = new MyFontPanel();
            this.Table_TextFont = new MyFontPanel();
            this.label29 = new System.Windows.Forms.Label();
            this.Table_StayTime = new NumericTextBox();
            this.Table_EffectTime = new NumericTextBox();
            this.label30 = new System.Windows.Forms.Label();
            this.Table_EffectName = new MyComboBox();
            this.label31 = new System.Windows.Forms.Label();
            this.Table_DisplayCaption = new System.Windows.Forms.CheckBox();
            this.Table_Caption = new System.Windows.Forms.TextBox();
            this.myTable1 = new MyTable();
            this.Table_Panel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.myTable1)).BeginInit();
            this.SuspendLayout();
            // 
            // Table_Panel
            // 
            this.Table_Panel.AccessibleDescription = null;
            this.Table_Panel.AccessibleName = null;
            resources.ApplyResources(this.Table_Panel, "Table_Panel");
            this.Table_Panel.BackgroundImage = null;
            this.Table_Panel.Controls.Add(this.panel1);
            this.Table_Panel.Controls.Add(this.colorButton1);
            this.Table_Panel.Controls.Add(this.label6);
            this.Table_Panel.Controls.Add(this.btn_GridColor);
            this.Table_Panel.Controls.Add(this.label5);
            this.Table_Panel.Controls.Add(this.label4);
            this.Table_Panel.Controls.Add(this.label3);
            this.Table_Panel.Controls.Add(this.Table_LockRow);
            this.Table_Panel.Controls.Add(this.Table_LockColumn);
            this.Table_Panel.Controls.Add(this.label2);
            this.Table_Panel.Controls.Add(this.label1);
            this.Table_Panel.Controls.Add(this.Table_CaptionFont);
            this.Table_Panel.Controls.Add(this.Table_TextFont);
            this.Table_Panel.Controls.Add(this.label29);
            this.Table_Panel.Controls.Add(this.Table_StayTime);
            this.Table_Panel.Controls.Add(this.Table_EffectTime);
            this.Table_Panel.Controls.Add(this.label30);
            this.Table_Panel.Controls.Add(this.Table_EffectName);
            this.Table_Panel.Controls.Add(this.label31);
            this.Table_Panel.Controls.Add(this.Table_DisplayCaption);
            this.Table_Panel.Controls.Add(this.Table_Caption);
            this.Table_Panel.Font = null;
            this.Table_Panel.Name = "Table_Panel";
            // 
            // panel1
            // 
            this.panel1.AccessibleDescription = null;
            this.panel1.AccessibleName = null;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackgroundImage = null;
            this.panel1.Controls.Add(this.toolStrip1);
            this.panel1.Font = null;
            this.panel1.Name = "panel1";
            // 
            // toolStrip1
            // 
            this.toolStrip1.AccessibleDescription = null;
            this.toolStrip1.AccessibleName = null;
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.BackgroundImage = null;
            this.toolStrip1.Font = null;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddRowButton,
            this.AddColumnButton,
            this.RemoveRowButton,
            this.RemoveColumnButton,
            this.btnCellsMerge,
            this.btnCellsUnmerge,
            this.btnCellAlignL,
            this.toolStripButton2,
            this.toolStripButton3});
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // AddRowButton
            // 
            this.AddRowButton.AccessibleDescription = null;
            this.AddRowButton.AccessibleName = null;
            resources.ApplyResources(this.AddRowButton, "AddRowButton");
            this.AddRowButton.BackgroundImage = null;
            this.AddRowButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.AddRowButton.Image = global::CallaFen.Properties.Resources.img0016;
            this.AddRowButton.Name = "AddRowButton";
            this.AddRowButton.Click += new System.EventHandler(this.AddRowButton_Click);
            // 
            // AddColumnButton
            // 
            this.AddColumnButton.AccessibleDescription = null;
            this.AddColumnButton.AccessibleName = null;
            resources.ApplyResources(this.AddColumnButton, "AddColumnButton");
            this.AddColumnButton.BackgroundImage = null;
            this.AddColumnButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.AddColumnButton.Image = global::CallaFen.Properties.Resources.img0017;
            this.AddColumnButton.Name = "AddColumnButton";
            this.AddColumnButton.Click += new System.EventHandler(this.AddColumnButton_Click);
            // 
            // RemoveRowButton
            // 
            this.RemoveRowButton.AccessibleDescription = null;
            this.RemoveRowButton.AccessibleName = null;
            resources.ApplyResources(this.RemoveRowButton, "RemoveRowButton");
            this.RemoveRowButton.BackgroundImage = null;
            this.RemoveRowButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.RemoveRowButton.Image = global::CallaFen.Properties.Resources.img0018;
            this.RemoveRowButton.Name = "RemoveRowButton";
            this.RemoveRowButton.Click += new System.EventHandler(this.RemoveRowButton_Click);
            // 
            // RemoveColumnButton
            // 
            this.RemoveColumnButton.AccessibleDescription = null;
            this.RemoveColumnButton.AccessibleName = null;
            resources.ApplyResources(this.RemoveColumnButton, "RemoveColumnButton");
            this.RemoveColumnButton.BackgroundImage = null;
            this.RemoveColumnButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.RemoveColumnButton.Image = global::CallaFen.Properties.Resources.img0019;
            this.RemoveColumnButton.Name = "RemoveColumnButton";
            this.RemoveColumnButton.Click += new System.EventHandler(this.RemoveColumnButton_Click);
            // 
            // btnCellsMerge
            // 
            this.btnCellsMerge.AccessibleDescription = null;
            this.btnCellsMerge.AccessibleName = null;
            resources.ApplyResources(this.btnCellsMerge, "btnCellsMerge");
            this.btnCellsMerge.BackgroundImage = null;
            this.btnCellsMerge.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCellsMerge.Image = global::CallaFen.Properties.Resources.Merge;
            this.btnCellsMerge.Name = "btnCellsMerge";
            this.btnCellsMerge.Click += new System.EventHandler(this.btnCellsMerge_Click);
            // 
            // btnCellsUnmerge
            // 
            this.btnCellsUnmerge.AccessibleDescription = null;
            this.btnCellsUnmerge.AccessibleName = null;
            resources.ApplyResources(this.btnCellsUnmerge, "btnCellsUnmerge");
            this.btnCellsUnmerge.BackgroundImage = null;
            this.btnCellsUnmerge.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCellsUnmerge.Image = global::CallaFen.Properties.Resources.Unmerge;
            this.btnCellsUnmerge.Name = "btnCellsUnmerge";
            this.btnCellsUnmerge.Click += new System.EventHandler(this.btnCellsUnmerge_Click);
            // 
            // btnCellAlignL
            // 
            this.btnCellAlignL.AccessibleDescription = null;
            this.btnCellAlignL.AccessibleName = null;
            resources.ApplyResources(this.btnCellAlignL, "btnCellAlignL");
            this.btnCellAlignL.BackgroundImage = null;
            this.btnCellAlignL.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCellAlignL.Image = global::CallaFen.Properties.Resources.AlignCenterLeft;
            this.btnCellAlignL.Name = "btnCellAlignL";
            this.btnCellAlignL.Tag = "1";
            this.btnCellAlignL.Click += new System.EventHandler(this.btnCellAlignL_Click);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.AccessibleDescription = null;
            this.toolStripButton2.AccessibleName = null;
            resources.ApplyResources(this.toolStripButton2, "toolStripButton2");
            this.toolStripButton2.BackgroundImage = null;
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton2.Image = global::CallaFen.Properties.Resources.AlignCenterCenter;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Tag = "2";
            this.toolStripButton2.Click += new System.EventHandler(this.btnCellAlignL_Click);
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.AccessibleDescription = null;
            this.toolStripButton3.AccessibleName = null;
            resources.ApplyResources(this.toolStripButton3, "toolStripButton3");
            this.toolStripButton3.BackgroundImage = null;
            this.toolStripButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton3.Image = global::CallaFen.Properties.Resources.AlignCenterRight;
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Tag = "3";
            this.toolStripButton3.Click += new System.EventHandler(this.btnCellAlignL_Click);
            // 
            // colorButton1
            // 
            this.colorButton1.AccessibleDescription = null;
            this.colorButton1.AccessibleName = null;
            resources.ApplyResources(this.colorButton1, "colorButton1");
            this.colorButton1.Automatic = "Умолчание";
            this.colorButton1.BackgroundImage = null;
            this.colorButton1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.colorButton1.Font = null;
            this.colorButton1.MoreColors = "Больше цветов...";
            this.colorButton1.Name = "colorButton1";
            this.colorButton1.UseVisualStyleBackColor = true;
            this.colorButton1.Click += new System.EventHandler(this.colorButton1_Click);
            this.colorButton1.Changed += new System.EventHandler(this.colorButton1_Changed);
            // 
            // label6
            // 
            this.label6.AccessibleDescription = null;
            this.label6.AccessibleName = null;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Font = null;
            this.label6.Name = "label6";
            // 
            // btn_GridColor
            // 
            this.btn_GridColor.AccessibleDescription = null;
            this.btn_GridColor.AccessibleName = null;
            resources.ApplyResources(this.btn_GridColor, "btn_GridColor");
            this.btn_GridColor.Automatic = "Умолчание";
            this.btn_GridColor.BackgroundImage = null;
            this.btn_GridColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btn_GridColor.Font = null;
            this.btn_GridColor.MoreColors = "Больше цветов...";
            this.btn_GridColor.Name = "btn_GridColor";
            this.btn_GridColor.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.AccessibleDescription = null;
            this.label5.AccessibleName = null;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Font = null;
            this.label5.Name = "label5";
            // 
            // label4
            // 
            this.label4.AccessibleDescription = null;
            this.label4.AccessibleName = null;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Font = null;
            this.label4.Name = "label4";
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Font = null;
            this.label3.Name = "label3";
            // 
            // Table_LockRow
            // 
            this.Table_LockRow.AccessibleDescription = null;
            this.Table_LockRow.AccessibleName = null;
            resources.ApplyResources(this.Table_LockRow, "Table_LockRow");
            this.Table_LockRow.BackgroundImage = null;
            this.Table_LockRow.Font = null;
            this.Table_LockRow.Name = "Table_LockRow";
            // 
            // Table_LockColumn
            // 
            this.Table_LockColumn.AccessibleDescription = null;
            this.Table_LockColumn.AccessibleName = null;
            resources.ApplyResources(this.Table_LockColumn, "Table_LockColumn");
            this.Table_LockColumn.BackgroundImage = null;
            this.Table_LockColumn.Font = null;
            this.Table_LockColumn.Name = "Table_LockColumn";
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // Table_CaptionFont
            // 
            this.Table_CaptionFont.AccessibleDescription = null;
            this.Table_CaptionFont.AccessibleName = null;
            resources.ApplyResources(this.Table_CaptionFont, "Table_CaptionFont");
            this.Table_CaptionFont.BackgroundImage = null;
            this.Table_CaptionFont.Font = null;
            this.Table_CaptionFont.FontText = null;
            this.Table_CaptionFont.Name = "Table_CaptionFont";
            this.Table_CaptionFont.OnFontTextChanged += new MyFontPanel.FontTextChanged(this.Table_CaptionFont_OnFontTextChanged);
            // 
            // Table_TextFont
            // 
            this.Table_TextFont.AccessibleDescription = null;
            this.Table_TextFont.AccessibleName = null;
            resources.ApplyResources(this.Table_TextFont, "Table_TextFont");
            this.Table_TextFont.BackgroundImage = null;
            this.Table_TextFont.Font = null;
            this.Table_TextFont.FontText = null;
            this.Table_TextFont.Name = "Table_TextFont";
            this.Table_TextFont.OnFontTextChanged += new MyFontPanel.FontTextChanged(this.Table_TextFont_OnFontTextChanged_1);
            // 
            // label29
            // 
            this.label29.AccessibleDescription = null;
            this.label29.AccessibleName = null;
            resources.ApplyResources(this.label29, "label29");
            this.label29.Font = null;
            this.label29.Name = "label29";
            // 
            // Table_StayTime
            // 
            this.Table_StayTime.AccessibleDescription = null;
            this.Table_StayTime.AccessibleName = null;
            resources.ApplyResources(this.Table_StayTime, "Table_StayTime");
            this.Table_StayTime.BackgroundImage = null;
            this.Table_StayTime.Font = null;
            this.Table_StayTime.Name = "Table_StayTime";
            // 
            // Table_EffectTime
            // 
            this.Table_EffectTime.AccessibleDescription = null;
            this.Table_EffectTime.AccessibleName = null;
            resources.ApplyResources(this.Table_EffectTime, "Table_EffectTime");
            this.Table_EffectTime.BackgroundImage = null;
            this.Table_EffectTime.Font = null;
            this.Table_EffectTime.Name = "Table_EffectTime";
            // 
            // label30
            // 
            this.label30.AccessibleDescription = null;
            this.label30.AccessibleName = null;
            resources.ApplyResources(this.label30, "label30");
            this.label30.Font = null;
            this.label30.Name = "label30";
            // 
            // Table_EffectName
            // 
            this.Table_EffectName.AccessibleDescription = null;
            this.Table_EffectName.AccessibleName = null;
            resources.ApplyResources(this.Table_EffectName, "Table_EffectName");
            this.Table_EffectName.BackgroundImage = null;
            this.Table_EffectName.Font = null;
            this.Table_EffectName.FormattingEnabled = true;
            this.Table_EffectName.Name = "Table_EffectName";
            // 
            // label31
            // 
            this.label31.AccessibleDescription = null;
            this.label31.AccessibleName = null;
            resources.ApplyResources(this.label31, "label31");
            this.label31.Font = null;
            this.label31.Name = "label31";
            // 
            // Table_DisplayCaption
            // 
            this.Table_DisplayCaption.AccessibleDescription = null;
            this.Table_DisplayCaption.AccessibleName = null;
            resources.ApplyResources(this.Table_DisplayCaption, "Table_DisplayCaption");
            this.Table_DisplayCaption.BackgroundImage = null;
            this.Table_DisplayCaption.Font = null;
            this.Table_DisplayCaption.Name = "Table_DisplayCaption";
            this.Table_DisplayCaption.UseVisualStyleBackColor = true;
            // 
            // Table_Caption
            // 
            this.Table_Caption.AccessibleDescription = null;
            this.Table_Caption.AccessibleName = null;
            resources.ApplyResources(this.Table_Caption, "Table_Caption");
            this.Table_Caption.BackgroundImage = null;
            this.Table_Caption.Font = null;
            this.Table_Caption.Name = "Table_Caption";
            // 
            // myTable1
            // 
            this.myTable1.AccessibleDescription = null;
            this.myTable1.AccessibleName = null;
            this.myTable1.AllowUserToAddRows = false;
            this.myTable1.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.myTable1.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.myTable1, "myTable1");
            this.myTable1.BackgroundImage = null;
            this.myTable1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.myTable1.Cursor = System.Windows.Forms.Cursors.Arrow;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.myTable1.DefaultCellStyle = dataGridViewCellStyle2;
            this.myTable1.Font = null;
            this.myTable1.GridColor = System.Drawing.Color.White;
            this.myTable1.Name = "myTable1";
            this.myTable1.RowTemplate.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.myTable1.RowTemplate.DefaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.myTable1.RowTemplate.Height = 23;
            this.myTable1.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.myTable1_CellValueChanged);
            this.myTable1.RowHeightChanged += new System.Windows.Forms.DataGridViewRowEventHandler(this.myTable1_RowHeightChanged);
            this.myTable1.CellStateChanged += new System.Windows.Forms.DataGridViewCellStateChangedEventHandler(this.myTable1_CellStateChanged);
            this.myTable1.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.myTable1_CellEnter);
            this.myTable1.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.myTable1_ColumnWidthChanged);
            this.myTable1.SelectionChanged += new System.EventHandler(this.myTable1_SelectionChanged);
            // 
            // TableEdit
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.myTable1);
            this.Controls.Add(this.Table_Panel);
            this.Name = "TableEdit";
            this.SizeChanged += new System.EventHandler(this.TableEdit_SizeChanged);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TableEdit_FormClosed);
            this.Table_Panel.ResumeLayout(false);
            this.Table_Panel.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.myTable1)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel Table_Panel;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton AddRowButton;
        private System.Windows.Forms.ToolStripButton AddColumnButton;
        private System.Windows.Forms.ToolStripButton RemoveRowButton;
        private System.Windows.Forms.ToolStripButton RemoveColumnButton;
        private MyTable myTable1;
        private System.Windows.Forms.TextBox Table_Caption;
        private System.Windows.Forms.CheckBox Table_DisplayCaption;
        private System.Windows.Forms.Label label29;
        private NumericTextBox Table_StayTime;
        private NumericTextBox Table_EffectTime;
        private System.Windows.Forms.Label label30;
        private MyComboBox Table_EffectName;
        private System.Windows.Forms.Label label31;
        private MyFontPanel Table_CaptionFont;
        private MyFontPanel Table_TextFont;
        private System.Windows.Forms.TextBox Table_LockRow;
        private System.Windows.Forms.TextBox Table_LockColumn;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ToolStripButton btnCellsMerge;
        private System.Windows.Forms.ToolStripButton btnCellsUnmerge;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ToolStripButton btnCellAlignL;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.ToolStripButton toolStripButton3;
        private ColorButton btn_GridColor;
        private System.Windows.Forms.Label label5;
        private ColorButton colorButton1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Panel panel1;
    }
}
