/*
 * Adds WinForms controls that write their own value into their data bindings as soon as it
 * changes. Without them, the bound source would wait for the binding's usual update. The text
 * boxes, combo box, check box and date picker each override their change hook and call WriteValue
 * on every Binding in DataBindings. FileNameButton pairs a text box with a browse button.
 * MyFontBar edits a comma-separated font description through toolbar items, and MyFontButton edits
 * a font text string through a FontDialog. MyDtp also exposes the time of day as a tick count.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace CallaFen
{
    /// <summary>
    /// Text box whose non-empty text changes are written straight to its bindings while the user
    /// types.
    /// </summary>
    public class LyTextBox : System.Windows.Forms.TextBox
    {
        protected override void  OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // An empty box writes nothing, so clearing the text leaves the bound property at its
            // last written value.
            if (this.Text.Equals(string.Empty))
            {
                return;
            }
            // Any exception from WriteValue is ignored, so a partial entry that the bound type
            // cannot accept does not interrupt typing.
            try
            {
                foreach (Binding b in this.DataBindings)
                {
                    b.WriteValue();
                }
            }
            catch (System.Exception)
            {
            }
        }
    }
    /// <summary>
    /// Same write-through behaviour as LyTextBox, in a separate class that does not derive from it.
    /// </summary>
    public class MyEditBox : System.Windows.Forms.TextBox
    {


        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (this.Text.Equals(string.Empty))
            {
                return;
            }
            try
            {
                foreach (Binding b in this.DataBindings)
                {
                    b.WriteValue();
                }
            }
            catch (System.Exception)
            {
            }
        }

    }

    /// <summary>
    /// Text box that filters typed characters and inherits the write-through from LyTextBox.
    /// </summary>
    public class NumericTextBox : LyTextBox
    {
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // 0x08 is backspace, kept so the user can delete. Only the ASCII digits '0' to '9' and
            // '.' are let through besides it, so a minus sign cannot be typed. Only key presses
            // are checked here, not text set by code.
            if (e.KeyChar == '.' ||e.KeyChar == 0x08|| (e.KeyChar >= '0'&& e.KeyChar <= '9'))
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
            // Handled is decided before the base raises KeyPress, so subscribers see the decision,
            // and a handled key is not inserted.
            base.OnKeyPress(e);

        }
    }

    public class MyComboBox : ComboBox
    {
        protected override void  OnSelectedValueChanged(EventArgs e)
        {
            // Bindings are written before the base raises SelectedValueChanged, so handlers of
            // that event already find the new value in the source. No exception is caught here, so
            // a WriteValue failure propagates out of the selection change.
            foreach (Binding b in this.DataBindings)
            {
                b.WriteValue();
            }
	        base.OnSelectedValueChanged(e);
        }
    }
    public class MyCheckBox : CheckBox
    {
        protected override void OnCheckedChanged(EventArgs e)
        {
            // As in MyComboBox, the source is updated before CheckedChanged subscribers run, and
            // WriteValue exceptions are not caught.
            foreach (Binding b in this.DataBindings)
            {
                b.WriteValue();
            }
            base.OnCheckedChanged(e);
        }
    }
    public class MyDtp : System.Windows.Forms.DateTimePicker
    {
        /// <summary>
        /// Time of day as a count of 100-nanosecond ticks since midnight.
        /// </summary>
        public long tmValue
        {
            get
            {

                int hour, min, sec;
                long result;

                // The date part of Value is dropped and milliseconds are truncated; e.g. 01:02:03
                // gives (3600 + 120 + 3) * 10000000 = 37230000000.
                hour = Value.Hour;
                min = Value.Minute;
                sec = Value.Second;
                //Ticks
                result = (hour * 3600L + min * 60 + sec) * 10000000L;
                return result;
            }
            set
            {

                long hour, min, sec;
                long left_tm;
                // Integer division discards sub-second ticks, so the time is rounded down to whole
                // seconds.
                long Ticks = value / 10000000;

                // Worked example: 37230000000 gives 3723 seconds, so hour 1, remainder 123, then
                // minute 2 and second 3.
                hour = Ticks / 3600;
                left_tm = Ticks % 3600;

                min = left_tm / 60;
                sec = left_tm % 60;



                // Parsing an "H:M:S" string gives today's date with that time, so the date
                // previously held in Value is replaced. A value of one day or more yields an hour
                // above 23, which DateTime.Parse rejects with a FormatException.
                this.Value = DateTime.Parse(string.Format("{0}:{1}:{2}", hour, min, sec));
            }

        }

        protected override void OnValueChanged(EventArgs eventargs)
        {



            // Bindings are written before ValueChanged handlers run, and exceptions are not
            // caught.
            foreach (Binding b in this.DataBindings)
            {
                b.WriteValue();
            }
            base.OnValueChanged(eventargs);
        }


    }
    /// <summary>
    /// Composite control made of an inner text box for a path and a narrow "..." button that opens
    /// a file dialog. Its own Text mirrors the inner box, and bindings are written after each
    /// change.
    /// </summary>
    public class FileNameButton : System.Windows.Forms.Control
    {
        /// <summary>
        /// Passed unchanged to OpenFileDialog.Filter on each browse.
        /// </summary>
        public string Filter { get; set; }
        private System.Windows.Forms.Button _button;
        private System.Windows.Forms.TextBox _text;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Cancelling the dialog changes nothing, and picking the path already in Text skips the
        /// write as well.
        /// </summary>
        protected void OnClick(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();

            dlg.Filter = this.Filter;
            if (dlg.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            if (dlg.FileName != this.Text)
            {
                // this.Text is set first, then the inner box. The inner TextChanged handler then
                // finds the two equal and returns, so bindings are written only once, here.
                this._text.Text = this.Text = dlg.FileName;

                foreach (Binding b in this.DataBindings)
                {
                    b.WriteValue();
                }
            }
        }
        /// <summary>
        /// Lays out the children on every resize: the button takes the right 20 pixels and the text
        /// box the rest. E.g. at Width 200 the text box is 180 wide and the button starts at x =
        /// 180.
        /// </summary>
        protected void OnSize(object sender, EventArgs e)
        {
            this._text.Left = 0;
            this._button.Left = this.Width - 20;
            this._text.Top = this._button.Top = 0;
            this._button.Width = 20;
            // The button is kept one pixel shorter than the text box; a new Font object is created
            // on each resize.
            this._button.Height = _text.Height - 1;
            this._button.Font = new Font("Arial", 6.75f, GraphicsUnit.Point);
            _button.UseCompatibleTextRendering = true;

            this._button.Text = "...";


            this._text.Width = this.Width - 20;

        }
        /// <summary>
        /// Copies the inner box's text up into this.Text and writes bindings. The equality check
        /// skips a second write when OnClick has already set this.Text.
        /// </summary>
        protected void OnTextChanged(object sender, EventArgs e)
        {
            if (this.Text.Equals(this._text.Text))
            {
                return;
            }



            this.Text = this._text.Text;

            foreach (Binding b in this.DataBindings)
            {
                b.WriteValue();
            }
        }
        /// <summary>
        /// OnSize is the only place that positions the children, so they stay unarranged until
        /// SizeChanged first fires.
        /// </summary>
        public FileNameButton()
        {
            _button = new System.Windows.Forms.Button();
            _text = new System.Windows.Forms.TextBox();

            this.Controls.Add(this._button);
            this.Controls.Add(this._text);

            this.SizeChanged += new System.EventHandler(this.OnSize);
            this._button.Click += new System.EventHandler(this.OnClick);
            this._text.TextChanged += new System.EventHandler(this.OnTextChanged);




        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }


    /// <summary>
    /// Toolbar of font name and size combo boxes plus bold, italic and underline toggles. It is
    /// kept in step with the FontText string in both directions.
    /// </summary>
    public class MyFontBar : System.Windows.Forms.ToolStrip
    {
        private System.Windows.Forms.ToolStripComboBox FontName;
        private System.Windows.Forms.ToolStripComboBox FontSize;
        private System.Windows.Forms.ToolStripButton Bold;
        private System.Windows.Forms.ToolStripButton Italic;
        private System.Windows.Forms.ToolStripButton Underline;
        /// <summary>
        /// True while the FontText setter fills the items, so OnChange ignores the change events
        /// that this filling raises.
        /// </summary>
        private bool bSetting;

        private string _FontText;
        /// <summary>
        /// 格式为: Arial,9,颜色,Bold,Italic,Underline
        /// </summary>
        public string FontText
        {
            get
            {
                return _FontText;
            }
            // A parse failure stops the filling partway through and is swallowed. For example,
            // "Arial,9" sets name and size, then index 2 throws and the style toggles stay
            // untouched; the event still fires.
            set
            {
                _FontText = value;

                bSetting = true;

                try
                {
                    // Expected order is name, size, colour as a signed ARGB integer, then style
                    // names. E.g. "Arial,9,-65536,Bold" gives Arial, 9, opaque red and bold only.
                    List<string> stringColl = new List<string>(_FontText.Split(','));

                    FontName.Text = stringColl[0];
                    FontSize.Text = stringColl[1];
                    // The colour has no toolbar item; it is kept only so that OnChange writes it
                    // back into the text.
                    FontColor = Color.FromArgb(int.Parse(stringColl[2]));
                    // Only the style flags remain. Unknown names are ignored, and flags not
                    // listed are cleared.
                    stringColl.RemoveRange(0, 3);

                    this.Bold.Checked = false;
                    this.Italic.Checked = false;
                    Underline.Checked = false;


                    foreach (string item in stringColl)
                    {
                        if (item == "Bold")
                        {
                            this.Bold.Checked = true;
                        }
                        else if (item == "Italic")
                        {
                            this.Italic.Checked = true;
                        }
                        else if (item == "Underline")
                        {
                            Underline.Checked = true;
                        }
                    }


                }
                catch
                {

                }

                // Raised even when parsing failed, with _FontText then holding the raw assigned
                // value.
                if (OnFontTextChanged != null)
                {
                    OnFontTextChanged(this, new EventArgs());
                }
                // bSetting stays true until the handlers have run, so item changes they make do
                // not re-enter OnChange.
                bSetting = false;
            }
        }
        /// <summary>
        /// Used until a FontText value supplies a colour.
        /// </summary>
        private Color FontColor = Color.Red;
        public MyFontBar()
        {
            this.Height = 23;
            this.ImeMode = System.Windows.Forms.ImeMode.Disable;
            FontName = new System.Windows.Forms.ToolStripComboBox(); 
            this.FontName.Size = new System.Drawing.Size(75, 23); 
            // FontName lists every installed font family and the size list is fixed, but both
            // combo boxes also accept typed text, which OnChange checks.
            System.Drawing.Text.InstalledFontCollection iif = new System.Drawing.Text.InstalledFontCollection(); 
            System.Drawing.FontFamily[] ff = iif.Families; 
            foreach (System.Drawing.FontFamily ft in ff) { 
                FontName.Items.Add(ft.Name);
            } 
            FontName.TextChanged += new System.EventHandler(this.OnChange); 
            FontName.Anchor = System.Windows.Forms.AnchorStyles.Left;



            FontSize = new System.Windows.Forms.ToolStripComboBox(); 
            FontSize.Size = new System.Drawing.Size(75, 23); 
            FontSize.Items.AddRange(new object[] { 
                     "8", 
                     "9", 
                     "10", 
                     "12", 
                     "14", 
                     "16", 
                     "18", 
                     "20", 
                     "24", 
                     "28", 
                     "36", 
                     "48", 
                     "72"}); 
            FontSize.TextChanged += new System.EventHandler(this.OnChange);
            FontSize.Anchor = System.Windows.Forms.AnchorStyles.Left;


            Bold = new System.Windows.Forms.ToolStripButton();
             Bold.CheckOnClick = true; 
            this.Bold.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text; 
            this.Bold.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134))); 
            this.Bold.Text = "B";
            // Each toggle's CheckStateChanged leads into OnChange, just as the combo boxes'
            // TextChanged does.
            this.Bold.CheckStateChanged += new System.EventHandler(this.OnChange); 




            Italic = new System.Windows.Forms.ToolStripButton();
            this.Italic.CheckOnClick = true; 
            this.Italic.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text; 
            this.Italic.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(134))); 
            this.Italic.Text = "I";
            this.Italic.CheckStateChanged += new System.EventHandler(this.OnChange); 

   
            Underline = new System.Windows.Forms.ToolStripButton();
            this.Underline.CheckOnClick = true;
            this.Underline.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text; 
            this.Underline.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(134))); 
            this.Underline.Text = "U";
            this.Underline.CheckStateChanged += new System.EventHandler(this.OnChange);


 
            
            this.Items.AddRange(new ToolStripItem[]{FontName,FontSize ,
                Bold, Italic, Underline});
            this.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Dock = System.Windows.Forms.DockStyle.None;
            this.GripStyle = ToolStripGripStyle.Hidden;



            
        }


        public delegate void FontTextChanged(object sender, EventArgs e);

        public event FontTextChanged OnFontTextChanged;
        /// <summary>
        /// Rebuilds FontText from the items after a user edit. An empty name falls back to
        /// ZjStr.str_Songti, and an empty size falls back to "12".
        /// </summary>
        protected void OnChange(object sender, EventArgs e)
        {
            if (bSetting == true)
            {
                return;
            }


            if (FontName.Text.Trim().Equals(string.Empty))
            {
                FontName.Text = ZjStr.str_Songti;
            }

            if (FontSize.Text.Trim() .Equals(string.Empty))
            {
                FontSize.Text = "12";
            }


            // Sizes must be whole numbers; e.g. a typed "10.5" fails int.Parse and is replaced by
            // "12".
            try
            {
                int.Parse(FontSize.Text);
            }
            catch
            {
                FontSize.Text = "12";
            }


            // The text is built first and then assigned once through the FontText setter, so
            // OnFontTextChanged fires once. bSetting inside the setter blocks re-entry into OnChange.
            string text = FontName.Text + "," + FontSize.Text + "," + FontColor.ToArgb();
            if (Bold.Checked)
            {
                text += ",Bold";
            }

            if (Italic.Checked)
            {
                text += ",Italic";
            }
            if (Underline.Checked)
            {
                text += ",Underline";
            }
            FontText = text;
            // Bindings are written after the FontText setter has already raised OnFontTextChanged.
            foreach (Binding b in this.DataBindings)
            {
                b.WriteValue();
            }
           
            
        }

    }

    
    #region MyFontButton
    /// <summary>
    /// Button that opens a FontDialog and stores the choice as a font text string. MyFont and
    /// FontColor are derived from that string through BindItem.
    /// </summary>
    public class MyFontButton : Button
    {
        public MyFontButton()
        {
            // The field is set directly rather than through FontText, so MyFont stays null until
            // FontText is first assigned or a font is chosen.
            _FontText = "Arial,10";
        }

        public Font MyFont;

        private string _FontText;
        public string FontText
        {
            // A null value resets the text to "Arial,10". MyFont and the colour are recomputed
            // from the text on each set.
            set
            {
                _FontText = value;
                if (_FontText == null)
                {
                    _FontText = "Arial,10";
                }
                MyFont = BindItem.GetFont(_FontText);

                this._FontColor = BindItem.GetFontColor(_FontText);
            }
            get
            {
                return _FontText;
            }
        }
        private Color _FontColor = Color.Red;
        public Color FontColor
        {
            get { return _FontColor; }
            set { _FontColor = value; }
        }
        /// <summary>
        /// FontText is rebuilt and bindings written even when the dialog is cancelled, then from
        /// the unchanged font and colour.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            FontDialog dlg = new FontDialog();

            dlg.ShowColor = true;
            dlg.Font = this.MyFont;
            dlg.Color = this.FontColor;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                this.MyFont = dlg.Font;
                this.FontColor = dlg.Color;

            }

            // Assigning through the setter re-derives MyFont from the new text, so MyFont ends as
            // BindItem.GetFont's result rather than the dialog's Font object.
            FontText = BindItem.GetFontText(MyFont, this._FontColor);

            foreach (Binding b in this.DataBindings)
            {
                b.WriteValue();
            }

        }
    }
    #endregion MyFontButton
}
