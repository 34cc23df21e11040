/*
 * Edits the rich text of one TextItemItem. The constructor hands the editor box to the item, loads
 * its background color and RTF, fills the effect and mask lists, binds the item to the settings
 * panel, and enables the mask, outline and no-space controls only when the item's parent is an
 * SLTextItem. FontText and FontColor are data-bound to the font panel and color button, so a
 * choice there styles the current selection, and clicking in the text reads the selection's style
 * back. Each text change and the form's closing copy the RTF back to the item, and closing also
 * unbinds it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace CallaFen {
    public partial class TextEditor : Form {

		private TextItemItem Item;

		/// <summary>
		/// Font description string in the form BindItem.GetFont reads; EditText_Click writes this
		/// field directly so the setter does not reassign SelectionFont.
		/// </summary>
		private string _FontText;
		private Color _FontColor;

		public TextEditor(TextItemItem the_item) {
            InitializeComponent();

            Text_TextFont.DataBindings.Add(new Binding("FontText", this, "FontText"));
            btn_FontColor.DataBindings.Add(new Binding("Color", this, "FontColor"));

            Item = the_item;
            Item.SetEditor(EditText);
            EditText.BackColor = Item.BgColor;
            EditText.Rtf = Item.Rtf;

            // These setters touch EditText, so they must run after InitializeComponent has created
            // it.
            FontText = ZjStr.str_Songti12;
            FontColor = Color.White;

            // The two fixed entries come first, so they take indexes 0 and 1 ahead of every name
            // from Effect.Effects.
            Text_EffectName.Items.Add(ZjStr.str_Eff_Suiji);
            Text_EffectName.Items.Add(ZjStr.str_Eff_Jingzhi);
            foreach (KeyValuePair<string, Type> kv in Effect.Effects) {
                Text_EffectName.Items.Add(kv.Key);
            }

            foreach (KeyValuePair<string, string> kv in PlayItem.TextMasks) {
                cbbText_MColorMode.Items.Add(kv.Key);
            }
			
            Item.Bind(new List<Panel> { TextPanel });

            // Only an SLTextItem parent enables the no-space, mask-color and outline controls; any
            // other parent or null disables them.
            SLTextItem p = Item.GetParent() as SLTextItem;
			if (p != null) { 
				this.chkTxt_NoSpace.Enabled = true;
				this.label4.Enabled = true;
				this.cbbText_MColorMode.Enabled = true;
				this.chkText_Outline.Enabled = true;
			}
			else {
				this.chkTxt_NoSpace.Enabled = false;
				this.label4.Enabled = false;
				this.cbbText_MColorMode.Enabled = false;
				this.chkText_Outline.Enabled = false;
			}
			this.CenterToScreen();
		}

        public string FontText {
			get { return _FontText; }
			set {
                _FontText = value;
                EditText.SelectionFont = BindItem.GetFont(_FontText);
			}
		}
		
		public Color FontColor {
			get { return _FontColor; }
			set {
                _FontColor = value;
                EditText.SelectionColor = _FontColor;
			}
		}

		private void OpenMenu_Click(object sender, EventArgs e) {
            System.Windows.Forms.OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = ZjStr.str_FileFilter_Text+"|*.txt;*.rtf";
            if (dlg.ShowDialog() == DialogResult.OK) {
                if (Path.GetExtension(dlg.FileName).ToLower() == ".txt") {
                    EditText.LoadFile(dlg.FileName, RichTextBoxStreamType.PlainText);
                    // Plain text brings no formatting, so the default font (with ",-1" appended)
                    // and white are set both on the selection and on the whole box.
                    FontText = ZjStr.str_Songti12 + ",-1";
                    FontColor = Color.White;
                    EditText.ForeColor = Color.White;
                    EditText.Font = BindItem.GetFont(_FontText);
                }
                else {
                    EditText.LoadFile(dlg.FileName, RichTextBoxStreamType.RichText);
                }
                this.Text = dlg.FileName;
            }
        }

        private void EditText_Click(object sender, EventArgs e) {
			// 必须考虑默认值。
			string txt = BindItem.GetFontText(EditText.SelectionFont, EditText.SelectionColor);
			// Only when the selection's style differs from the cached one is the field updated and
			// the font panel's bindings told to re-read FontText.
			if (txt != _FontText) {
				_FontText = txt;
				foreach (Binding b in Text_TextFont.DataBindings) {
					b.ReadValue();
				}
			}
            // Keeps the bullet toggle in step with the selection just clicked.
            OutlineButton.Checked = EditText.SelectionBullet;
		}
		
		private void OutlineButton_Click(object sender, EventArgs e) {
            EditText.SelectionBullet = OutlineButton.Checked;
		}
		
		/// <summary>
		/// AdjustAlignment codes as used here: 1 left, 2 right, 3 center.
		/// </summary>
		private void LeftAlign_Click(object sender, EventArgs e) {
            EditText.AdjustAlignment(1);
		}
		
		void TextEditor_FormClosed(object sender, FormClosedEventArgs e) {
            Item.Rtf = EditText.Rtf;
            Item.Unbind();
		}
		
		void EditText_TextChanged(object sender, EventArgs e) {
            // Copying the RTF on every change keeps the item current before the form closes.
            Item.Rtf = EditText.Rtf;
		}
		
		void CenterAlign_Click(object sender, EventArgs e) {
            EditText.AdjustAlignment(3);
		}
		
		void RightAlign_Click(object sender, EventArgs e) {
            EditText.AdjustAlignment(2);
		}
		
		//编辑菜单里的
		void 剪切ToolStripMenuItem_Click(object sender, EventArgs e) {
			EditText.Cut();
		}
		
		void 复制ToolStripMenuItem_Click(object sender, EventArgs e) {
			EditText.Copy();
		}
		
		void 粘贴ToolStripMenuItem_Click(object sender, EventArgs e) {
			EditText.Paste();
		}
		
		void btnTxtBgImg_Click(object sender, EventArgs e) {
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = ImageFileItem.Describe() + "|" + ImageFileItem.Ext();
			// A cancelled dialog or the same path as before leaves Text_BgImage untouched.
			if (dlg.ShowDialog() == DialogResult.OK && dlg.FileName != Text_BgImage.Text)
				Text_BgImage.Text = dlg.FileName;
		}
		
		
		void chkTxt_NoSpace_CheckedChanged(object sender, EventArgs e) {
			// chkTxt_Kongge can be used only while chkTxt_NoSpace is checked.
			chkTxt_Kongge.Enabled = chkTxt_NoSpace.Checked;
		}
		
		void 保存ToolStripMenuItem_Click(object sender, EventArgs e) {
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = "RTF file(*.rtf)|*.rtf";
			dlg.DefaultExt = "rtf";
			if (dlg.ShowDialog() == DialogResult.OK) {
                // Always written as RTF, even when the text was loaded from a .txt file.
                EditText.SaveFile(dlg.FileName, RichTextBoxStreamType.RichText);
			}
		}
    }
}
