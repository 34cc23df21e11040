/*
 * Shows a plain text or RTF file in a MyTextBox. Open creates the box, and Load, which needs Open
 * to have run, fills it from FileName and then reapplies the item's effect through _parent. Plain
 * text gets the item's colors and font, while an RTF file keeps its own formatting. Setting
 * TextColor or TextFont on a live box updates it and redraws the parent at once.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;

namespace CallaFen
{
    public class TextFileItem:FileItemBase
    {
        protected MyTextBox text_box;
        protected Color _TextColor;
        public TextFileItem()
        {
            TextColor = Color.White; 
        }
        protected string _TextFont = ZjStr.str_Songti12;        

        public override Control Open()
        {            
            text_box = new MyTextBox();
            text_box.bMultiline = true;
            text_box.bNoSpace = false;            
            return text_box;
        }

        /// <summary>
        /// Retries up to three times, 100 ms apart, when reading throws IOException; three failures
        /// leave i at 3 and return false. A missing file or a null text box returns true without
        /// loading anything. Other exceptions, for instance an _EffectTime that float.Parse
        /// rejects, are not caught.
        /// </summary>
        public override bool Load()
        {
            bool ret=true;
            int i = 0;
            do
            {
                ret = true;
                try
                {
                    if (text_box != null && File.Exists(FileName))
                    {
                        if (Path.GetExtension(FileName).ToLower() == ".rtf")
                        {
                            text_box.LoadFile(FileName, RichTextBoxStreamType.RichText);
                        }
                        else
                        {
                            text_box.LoadFile(FileName, RichTextBoxStreamType.PlainText);
                            text_box.BackColor = _parent.BgColor;
                            text_box.ForeColor = _TextColor;
                            text_box.Font = BindItem.GetFont(_TextFont);
                        }
                        text_box.ResetPos();
                        _parent.SetEffect(_EffectName, float.Parse(_EffectTime));
                    }
                }
                catch (System.IO.IOException)
                {
                    ret = false;
                    i++;
                    System.Threading.Thread.Sleep(100);
                }
            }
            while(!ret && i<3);
            return ret;
        }

        public static string Ext() { return "*.txt;*.rtf"; }
        public static string Describe() { return ZjStr.str_FileFilter_Text; }	   

        [XmlIgnore]
        public Color TextColor
        {
            get { return _TextColor; }
            set 
            {
                _TextColor = value;
                // RTF files keep their own text colors, so for them only the field changes.
                if (text_box != null && Path.GetExtension(FileName).ToLower() != ".rtf")
                {
                    text_box.ForeColor = _TextColor;
                    _parent.SaveImage();
                    _parent.GetParent().Refresh();
                }                
            }
        }
        /// <summary>
        /// TextColor is excluded from XML, so this string carries it as the TextColor attribute in
        /// HTML color form. Its setter writes only the field and skips the redraw.
        /// </summary>
        [XmlAttribute("TextColor")]
        public string TextColorHtml
        {
            get { return ColorTranslator.ToHtml(_TextColor); }
            set { _TextColor = ColorTranslator.FromHtml(value); }
        }
        [XmlAttribute]
        public string TextFont
        {
            get { return _TextFont; }
            set 
            {
                _TextFont = value;
                if (text_box != null)
                {
                    text_box.Font = BindItem.GetFont(_TextFont);
                    // Also resets the text color to the one BindItem pairs with this font, which
                    // saves and refreshes a second time through TextColor.
                    TextColor = BindItem.GetFontColor(_TextFont);
                    _parent.SaveImage();
                    _parent.GetParent().Refresh();
                }                
            }
        }
    }
}
