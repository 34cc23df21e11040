/*
 * A panel that edits a font as the comma-separated text used by BindItem: name, size, ARGB color
 * and style names. It builds its own row of child controls (a name box filled with the installed
 * families, a size box, Bold, Italic and Underline toggle buttons and a color button), and a
 * change in any of them goes through OnChange. OnChange rebuilds the text, stores it through
 * FontText and writes it to every binding on the panel. The FontText setter fills the child
 * controls from the text with bSetting raised, so those updates do not call back into OnChange.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CallaFen
{
    public class MyFontPanel : Panel
    {
        ComboBox FontName;
        ComboBox FontSize;
        MyCheckButton Bold;
        MyCheckButton Italic;
        MyCheckButton Underline;
        ColorButton FontColor;

        private string _FontText;
        /// <summary>
        /// True only while the FontText setter runs; OnChange checks it to ignore the change events
        /// raised by the setter's own control updates.
        /// </summary>
        private bool bSetting;
        public string FontText
        {
            get
            {
                return _FontText;
            }
            set
            {
                _FontText = value;

                bSetting = true;
                // A null or empty text leaves the child controls as they are but still raises
                // OnFontTextChanged.
                if (!string.IsNullOrEmpty(_FontText))
                {
                    try
                    {
                        // At least three fields are expected; with fewer, the index throws, the
                        // catch swallows it, and controls set before the throw keep their new
                        // values, e.g. "Arial,12" sets only the name and the size.
                        List<string> sl = new List<string>(_FontText.Split(new char[] { ',' }));
                        FontName.Text = sl[0];
                        FontSize.Text = sl[1];
                        FontColor.Color = System.Drawing.Color.FromArgb(int.Parse(sl[2]));
                        sl.RemoveRange(0, 3);
                        // Style flags are cleared first, so a style missing from the text leaves
                        // its button unchecked.
                        Bold.Checked = false;
                        Italic.Checked = false;
                        Underline.Checked = false;
                        foreach (string s in sl)
                        {
                            if (s == "Bold")
                                Bold.Checked = true;
                            else if (s == "Italic")
                                Italic.Checked = true;
                            else if (s == "Underline")
                                Underline.Checked = true;
                        }
                    }
                    catch
                    {
                    }
                }
                // The event fires on every assignment, including the one made from OnChange,
                // whether or not the text parsed.
                if (OnFontTextChanged != null)
                    OnFontTextChanged(this, new EventArgs());
                bSetting = false;
            }
        }

        public delegate void FontTextChanged(object sender, EventArgs e);
        public event FontTextChanged OnFontTextChanged;

        public MyFontPanel()
        {
            // Child controls sit left to right at fixed x positions: the name box from 0 to 80,
            // the size box from 80 to 130, the three 23-pixel style buttons at 130, 153 and 176,
            // and the color button from 199 to 239.
            FontName = new ComboBox();
            FontName.Size = new System.Drawing.Size(80, 23);
            FontName.Location = new System.Drawing.Point(0, 1);
            // The name list holds each installed font family name, read once when the panel is
            // created.
            System.Drawing.Text.InstalledFontCollection installedFontCollection1 = new System.Drawing.Text.InstalledFontCollection();
            System.Drawing.FontFamily[] fontFamilies = installedFontCollection1.Families;
            foreach (System.Drawing.FontFamily fontfamily in fontFamilies)
            {
                this.FontName.Items.Add(fontfamily.Name);
            }
            // Each child's change event is wired to OnChange, so typing in either box, toggling a
            // style or picking a color rebuilds the text.
            FontName.TextChanged += new EventHandler(OnChange);
            this.Controls.Add(FontName);

            this.ImeMode = ImeMode.Disable;

            FontSize = new ComboBox();
            FontSize.Size = new System.Drawing.Size(50, 23);
            FontSize.Location = new System.Drawing.Point(80, 1);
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
            FontSize.TextChanged += new EventHandler(OnChange);
            this.Controls.Add(FontSize);

            Bold = new MyCheckButton();
            Bold.Size = new System.Drawing.Size(23, 23);
            Bold.Location = new System.Drawing.Point(130, 0);
            Bold.Font = new System.Drawing.Font(ZjStr.str_Heiti, 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            Bold.Text = "B";
            Bold.CheckedChanged += new EventHandler(OnChange);
            this.Controls.Add(Bold);

            Italic = new MyCheckButton();
            Italic.Size = new System.Drawing.Size(23, 23);
            Italic.Location = new System.Drawing.Point(153, 0);
            Italic.Font = new System.Drawing.Font(ZjStr.str_Songti, 10.5F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            Italic.Text = "I";
            Italic.CheckedChanged += new EventHandler(OnChange);
            this.Controls.Add(Italic);

            Underline = new MyCheckButton();
            Underline.Size = new System.Drawing.Size(23, 23);
            Underline.Location = new System.Drawing.Point(176, 0);
            Underline.Font = new System.Drawing.Font(ZjStr.str_Songti, 10.5F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            Underline.Text = "U";
            Underline.CheckedChanged += new EventHandler(OnChange);
            this.Controls.Add(Underline);

            FontColor = new ColorButton();
            FontColor.Size = new System.Drawing.Size(40, 23);
            FontColor.Location = new System.Drawing.Point(199, 0);
            // Red is the starting color shown until a FontText is set.
            FontColor.Color = System.Drawing.Color.Red;
            FontColor.Text = "";
            FontColor.Changed += new EventHandler(OnChange);
            this.Controls.Add(FontColor);
        }

        protected void OnChange(object sender, EventArgs e)
        {
            if (bSetting)
                return;

            // A blank name or size falls back to ZjStr.str_Songti or "12"; that assignment raises
            // TextChanged again, so OnChange re-enters and finishes a nested pass before this one
            // goes on.
            if (FontName.Text.Trim().Equals(string.Empty))
                FontName.Text = ZjStr.str_Songti;

            if (FontSize.Text.Trim().Equals(string.Empty))
                FontSize.Text = "12";

            try
            {
                // The size must parse as an integer, and anything else, e.g. "abc", is replaced by
                // "12".
                int.Parse(FontSize.Text);
            }
            catch
            {
                FontSize.Text = "12";
            }

            // E.g. Arial, size 12, Color.Red and Bold checked give "Arial,12,-65536,Bold".
            string fl = FontName.Text + "," + FontSize.Text + "," + FontColor.Color.ToArgb();
            if (Bold.Checked)
                fl += ",Bold";
            if (Italic.Checked)
                fl += ",Italic";
            if (Underline.Checked)
                fl += ",Underline";

            // Storing through the property pushes the text back into the controls under bSetting
            // and raises OnFontTextChanged.
            FontText = fl;

            // WriteValue copies FontText into each bound data source at once, so a BindItem
            // property bound by MyControlBind sees the change without waiting for validation.
            foreach (Binding bi in DataBindings)
            {
                bi.WriteValue();
            }
        }
    }
}
