using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace CallaFen
{
    /// <summary>
    /// 通知字幕：压在所有显示屏节目上的一行从右向左滚动的文字。
    /// EffectTime 为每步移动的像素，StayTime 为每轮开始前停留的秒数，LoopNum 为滚动轮数（0 为不停）。
    /// </summary>
    public class NotifyItem : PlayItem
    {
        [XmlIgnore]
        public bool Playing;
        public int ledWidth, ledHeight;

        private string _Rtf = "";
        private string _TextFont = ZjStr.str_Songti12;
        private int _pos;
        private int _text_width;
        private int _loops;
        private int _wait;

        public NotifyItem()
        {
            _Width = 256;
            _Height = FontHeight(_TextFont);
            EffectName = ZjStr.str_Eff_PushLeft;
            EffectTime = "2";
            StayTime = "0";
            LoopNum = 3;
            BgColor = Color.Black;
        }

        public string Rtf
        {
            get { return _Rtf; }
            set { _Rtf = value; }
        }
        public string TextFont
        {
            get { return _TextFont; }
            set
            {
                _TextFont = value;
                // Height follows the font: the font height plus 4, or 20 when the font cannot be
                // created.
                _Height = FontHeight(value);
            }
        }
        public string EffectName { get; set; }
        public string EffectTime { get; set; }
        public string StayTime { get; set; }
        public int LoopNum { get; set; }
        public int LeftMerge { get; set; }
        public int RightMerge { get; set; }
        public int BottomMerge { get; set; }
        public string strLedName { get; set; }

        private static int FontHeight(string font)
        {
            try
            {
                using (Font f = BindItem.GetFont(font))
                    return f.Height + 4;
            }
            catch
            {
                return 20;
            }
        }

        /// <summary>
        /// Copies settings and geometry only. Playback state and ledWidth/ledHeight are not copied.
        /// </summary>
        public void Clone(NotifyItem src)
        {
            _Rtf = src._Rtf;
            _TextFont = src._TextFont;
            EffectName = src.EffectName;
            EffectTime = src.EffectTime;
            StayTime = src.StayTime;
            LoopNum = src.LoopNum;
            LeftMerge = src.LeftMerge;
            RightMerge = src.RightMerge;
            BottomMerge = src.BottomMerge;
            strLedName = src.strLedName;
            BgColor = src.BgColor;
            Transparent = src.Transparent;
            _Left = src._Left;
            _Top = src._Top;
            _Width = src._Width;
            _Height = src._Height;
        }

        /// <summary>
        /// 显示的文字：RTF 先转成纯文本，换行变成空格
        /// </summary>
        private string PlainText()
        {
            string s = _Rtf ?? "";
            // Only text that starts with {\rtf is parsed. If parsing fails, the raw string is
            // shown.
            if (s.StartsWith(@"{\rtf"))
            {
                using (RichTextBox rb = new RichTextBox())
                {
                    try { rb.Rtf = s; s = rb.Text; } catch { }
                }
            }
            // \r is dropped before \n becomes a space, so CRLF gives a single space.
            return s.Replace("\r", "").Replace('\n', ' ');
        }

        private int StepPixels()
        {
            int step;
            // Values below 1 or unparsable values become 1, so the text always moves.
            if (!int.TryParse(EffectTime, out step) || step < 1)
                step = 1;
            return step;
        }

        private int WaitTicks()
        {
            float t;
            if (!float.TryParse(StayTime, out t) || t <= 0)
                return 0;
            // Converts seconds to ticks, with Ticknum as milliseconds per tick. For example,
            // StayTime "2" with Ticknum 40 gives 50 ticks. A non-numeric value or one ≤ 0 means no
            // pause.
            return (int)(t * 1000 / Effect.Ticknum);
        }

        public override void Play()
        {
            base.Play();
            // The 1×1 bitmap only supplies a Graphics for measuring.
            using (Bitmap bmp = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bmp))
            using (Font f = BindItem.GetFont(_TextFont))
                _text_width = (int)Math.Ceiling(g.MeasureString(PlainText(), f).Width);
            // The text starts at the item's right edge, and clipping hides it until it moves in.
            _pos = Width;
            _loops = 0;
            _wait = WaitTicks();
            Playing = true;
        }

        public override void Stop()
        {
            base.Stop();
            Playing = false;
        }

        public override void Tick()
        {
            if (!Playing)
                return;
            if (_wait > 0)
            {
                _wait--;
                return;
            }
            _pos -= StepPixels();
            // A round ends once the right end of the text passes the item's left edge.
            if (_pos + _text_width < 0)
            {
                _loops++;
                // A LoopNum of 0 or below never stops.
                if (LoopNum > 0 && _loops >= LoopNum)
                {
                    Stop();
                    return;
                }
                _pos = Width;
                _wait = WaitTicks();
            }
        }

        public override void Draw(GDIDC dc)
        {
            if (!Playing || dc.hDC == IntPtr.Zero || Width <= 0 || Height <= 0)
                return;
            using (Graphics g = Graphics.FromHdc(dc.hDC))
            using (Font f = BindItem.GetFont(_TextFont))
            using (SolidBrush br = new SolidBrush(BindItem.GetFontColor(_TextFont)))
            {
                Rectangle r = new Rectangle(Left, Top, Width, Height);
                g.SetClip(r);
                if (!Transparent)
                {
                    using (SolidBrush bg = new SolidBrush(BgColor))
                        g.FillRectangle(bg, r);
                }
                g.DrawString(PlainText(), f, br, Left + _pos, Top + (Height - f.Height) / 2);
            }
        }
    }
}
