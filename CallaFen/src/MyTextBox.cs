using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Text;
using System.Windows.Forms;

namespace CallaFen
{
    /// <summary>
    /// 文本项目的 RTF 绘制器：把 RichTextBox 的内容（字体、颜色、对齐）排版到一张缓冲图上，
    /// 多行时按高度分页，单行时排成一行按宽度分屏（bNoSpace 时首尾相接，可描边）。也用作文本编辑框。
    /// </summary>
    public class MyTextBox : RichTextBox, MyDrawControl
    {
        /// <summary>
        /// A span of text with one font and one color. During layout each Run holds a single
        /// character.
        /// </summary>
        private class Run
        {
            public string Text;
            public Font Font;
            public Color Color;
        }

        public Color BgColor = Color.Black;
        public bool bMultiline = true;
        public bool bNoSpace = false;

        private Bitmap _buf;
        /// <summary>
        /// Scroll offset into _buf: y when multiline, x when single line.
        /// </summary>
        private int _pos;
        // 多行时各行的上、下边（缓冲图中的 y），翻页按整行进行
        private List<int> _lineTops = new List<int>();
        private List<int> _lineBottoms = new List<int>();
        /// <summary>
        /// This is set by text, size and alignment changes; DrawToDC and NextPage rebuild the
        /// buffer while it is set.
        /// </summary>
        private bool _dirty = true;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            _dirty = true;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            _dirty = true;
        }

        /// <summary>
        /// Mono is detected by the presence of its runtime type.
        /// </summary>
        private static readonly bool IsMono = Type.GetType("Mono.Runtime") != null;

        /// <summary>
        /// Mono 的 RichTextBox 把非 ASCII 字符写成无效的 \'XXXX，读回就成了乱码；
        /// 在 Mono 下由格式段重新生成 RTF（非 ASCII 字符用 \uN?）。
        /// </summary>
        public new string Rtf
        {
            get { return IsMono ? BuildRtf() : base.Rtf; }
            set
            {
                // The pending copy is dropped so that an older value is never reapplied over this
                // one.
                _rtf = null;
                // 与 .NET 一致：null 当作空文本，不是 RTF 的内容按纯文本放入
                if (value == null || !value.StartsWith("{\\rtf"))
                    Text = value ?? "";
                else
                {
                    base.Rtf = value;
                    if (!IsHandleCreated)
                        _rtf = value;
                }
            }
        }

        // Mono 建句柄时丢掉之前给的 RTF 格式：记下，句柄建好后再放一次
        private string _rtf;

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Going through the setter clears _rtf, and with the handle now created it is not
            // stored again, so this reapplies only once.
            if (_rtf != null)
                Rtf = _rtf;
        }

        private string BuildRtf()
        {
            List<List<Run>> paras = new List<List<Run>>();
            List<HorizontalAlignment> aligns = new List<HorizontalAlignment>();
            ReadRuns(paras, aligns);
            List<string> fonts = new List<string>();
            List<Color> colors = new List<Color>();
            StringBuilder body = new StringBuilder();
            for (int p = 0; p < paras.Count; p++)
            {
                HorizontalAlignment a = p < aligns.Count ? aligns[p] : HorizontalAlignment.Left;
                // Each paragraph restarts with \pard so that alignment does not leak from the
                // previous one.
                body.Append(a == HorizontalAlignment.Center ? "\\pard\\qc" : a == HorizontalAlignment.Right ? "\\pard\\qr" : "\\pard\\ql");
                foreach (Run r in paras[p])
                {
                    if (!fonts.Contains(r.Font.Name)) fonts.Add(r.Font.Name);
                    if (!colors.Contains(r.Color)) colors.Add(r.Color);
                    // \fs is in half-points, so 10.5 pt becomes 21. Color indices are shifted by
                    // one because the color table written below starts with an empty entry. Font
                    // indices follow the order of the font table.
                    body.AppendFormat("\\f{0}\\fs{1}\\cf{2}{3}{4}{5} ", fonts.IndexOf(r.Font.Name), (int)Math.Round(r.Font.SizeInPoints * 2),
                        colors.IndexOf(r.Color) + 1, r.Font.Bold ? "\\b" : "\\b0", r.Font.Italic ? "\\i" : "\\i0", r.Font.Underline ? "\\ul" : "\\ulnone");
                    foreach (char c in r.Text)
                    {
                        // Backslash and braces are RTF control characters and must be escaped.
                        if (c == '\\' || c == '{' || c == '}') body.Append('\\').Append(c);
                        else if (c < 128) body.Append(c);
                        else body.Append("\\u").Append((int)(short)c).Append('?');
                    }
                }
                // No \par follows the last paragraph, so a round trip does not add an empty line.
                if (p < paras.Count - 1)
                    body.Append("\\par\r\n");
            }
            StringBuilder sb = new StringBuilder("{\\rtf1\\ansi\\deff0\\uc1{\\fonttbl");
            for (int i = 0; i < fonts.Count; i++)
                sb.AppendFormat("{{\\f{0}\\fnil {1};}}", i, fonts[i]);
            sb.Append("}{\\colortbl ;");
            foreach (Color c in colors)
                sb.AppendFormat("\\red{0}\\green{1}\\blue{2};", c.R, c.G, c.B);
            sb.Append("}\r\n").Append(body).Append("}");
            return sb.ToString();
        }

        // 描边：只画字的轮廓（单行文字项的选项，由 SetItem 设定）
        private bool _outline;

        public void SetItem(TextItemItem item)
        {
            // 单行文字项的首尾相接（只有一条时）和描边
            bNoSpace = item.NoSpace && ((SLTextItem)item.GetParent()).Items.Count == 1;
            _outline = item.Outline;
            try
            {
                if (string.IsNullOrEmpty(item.Rtf))
                    Text = "";
                else
                    Rtf = item.Rtf;
            }
            catch (ArgumentException)
            {
                // RTF the control rejects is shown as plain text instead.
                Text = item.Rtf;
            }
            // The position is reset before rebuilding so that new content starts on its first
            // page.
            ResetPos();
            DrawBuf();
        }

        /// <summary>
        /// 1 左对齐，3 居中，2 右对齐（作用于选中的段落）
        /// </summary>
        public void AdjustAlignment(int align)
        {
            // Any value other than 3 or 2 also gives left alignment.
            if (align == 3)
                SelectionAlignment = HorizontalAlignment.Center;
            else if (align == 2)
                SelectionAlignment = HorizontalAlignment.Right;
            else
                SelectionAlignment = HorizontalAlignment.Left;
            _dirty = true;
            // Raising TextChanged by hand lets handlers of that event see the alignment change
            // too.
            OnTextChanged(EventArgs.Empty);
        }

        public void ResetPos()
        {
            _pos = 0;
        }

        /// <summary>
        /// 逐字读出格式，分段（段落对齐）后排版到缓冲图
        /// </summary>
        public void DrawBuf()
        {
            _dirty = false;
            // Both sides are at least 1 px because a Bitmap cannot have zero size.
            int w = Math.Max(Width, 1), h = Math.Max(Height, 1);
            List<List<Run>> paras = new List<List<Run>>();
            List<HorizontalAlignment> aligns = new List<HorizontalAlignment>();
            ReadRuns(paras, aligns);
            if (!bMultiline)
            {
                // 单行：各段用空格连成一行
                List<Run> line = new List<Run>();
                for (int i = 0; i < paras.Count; i++)
                {
                    // Paragraphs are joined with a space in the previous run's font and color. No
                    // space is added while the line is still empty.
                    if (i > 0 && line.Count > 0)
                        line.Add(new Run { Text = " ", Font = line[line.Count - 1].Font, Color = line[line.Count - 1].Color });
                    line.AddRange(paras[i]);
                }
                paras.Clear();
                paras.Add(line);
            }

            // This 1x1 bitmap only supplies a Graphics for measuring.
            using (Bitmap tmp = new Bitmap(1, 1))
            using (Graphics mg = Graphics.FromImage(tmp))
            {
                // 排版：每行是若干 (字符, 字体, 颜色, x)
                List<List<KeyValuePair<Run, float>>> lines = new List<List<KeyValuePair<Run, float>>>();
                List<float> widths = new List<float>();
                List<int> heights = new List<int>();
                List<HorizontalAlignment> lineAligns = new List<HorizontalAlignment>();
                for (int p = 0; p < paras.Count; p++)
                {
                    List<KeyValuePair<Run, float>> cur = new List<KeyValuePair<Run, float>>();
                    float x = 0;
                    // The starting height comes from the control font and grows to the tallest
                    // character on the line.
                    int lh = (int)Font.GetHeight() + 1;
                    foreach (Run r in paras[p])
                    {
                        foreach (char c in r.Text)
                        {
                            float cw = CharWidth(mg, c, r.Font);
                            // A break needs multiline mode and a non-empty line, so a single
                            // over-wide character still gets a line of its own. A space never
                            // starts a break, so trailing spaces may overhang.
                            if (bMultiline && x + cw > w && cur.Count > 0 && c != ' ')
                            {
                                // 英文在最后一个空格处断行，中文逐字断行
                                int sp = cur.FindLastIndex(kv => kv.Key.Text == " ");
                                List<KeyValuePair<Run, float>> rest = new List<KeyValuePair<Run, float>>();
                                // A break happens at the last space only when that space is
                                // neither the first nor the last character; otherwise the line
                                // breaks before the current character. For "ab cd" followed by an
                                // overflowing 'e', "cd" moves down shifted left by the x of 'c',
                                // and the space is dropped.
                                if (sp > 0 && sp < cur.Count - 1)
                                {
                                    float x0 = cur[sp + 1].Value;
                                    for (int k = sp + 1; k < cur.Count; k++)
                                        rest.Add(new KeyValuePair<Run, float>(cur[k].Key, cur[k].Value - x0));
                                    cur.RemoveRange(sp, cur.Count - sp);
                                    x -= x0;
                                }
                                else
                                {
                                    x = 0;
                                }
                                // The line width is the x of the last character plus that
                                // character's width.
                                float lw = cur.Count > 0 ? cur[cur.Count - 1].Value + CharWidth(mg, cur[cur.Count - 1].Key.Text[0], cur[cur.Count - 1].Key.Font) : 0;
                                lines.Add(cur); widths.Add(lw); heights.Add(lh); lineAligns.Add(p < aligns.Count ? aligns[p] : HorizontalAlignment.Left);
                                cur = rest;
                                // The new line's height is recomputed from the characters carried
                                // over into it.
                                lh = 1;
                                foreach (KeyValuePair<Run, float> kv in rest)
                                    lh = Math.Max(lh, (int)Math.Ceiling(kv.Key.Font.GetHeight()) + 1);
                            }
                            cur.Add(new KeyValuePair<Run, float>(new Run { Text = c.ToString(), Font = r.Font, Color = r.Color }, x));
                            x += cw;
                            lh = Math.Max(lh, (int)Math.Ceiling(r.Font.GetHeight()) + 1);
                        }
                    }
                    lines.Add(cur); widths.Add(x); heights.Add(lh); lineAligns.Add(p < aligns.Count ? aligns[p] : HorizontalAlignment.Left);
                }

                int bw, bh;
                if (bMultiline)
                {
                    int total = 0;
                    foreach (int lh in heights) total += lh;
                    bw = w;
                    // The buffer is at least as tall as the control so that a short text still
                    // fills one page.
                    bh = Math.Max(h, total);
                }
                else
                {
                    // With bNoSpace the buffer is exactly as wide as the text, so the repeated
                    // copy follows it directly; otherwise it is padded to the control width.
                    bw = Math.Max(1, (int)Math.Ceiling(widths[0]));
                    if (!bNoSpace)
                        bw = Math.Max(bw, w);
                    bh = h;
                }
                if (_buf != null)
                    _buf.Dispose();
                _buf = new Bitmap(bw, bh);
                using (Graphics g = Graphics.FromImage(_buf))
                {
                    g.Clear(BgColor);
                    // With the key color as background, text is drawn without anti-aliasing, so
                    // every pixel is either the text color or exactly the background, never a
                    // blend.
                    g.TextRenderingHint = BgColor.ToArgb() == Color.FromArgb(255, 1, 1, 1).ToArgb()
                        ? TextRenderingHint.SingleBitPerPixelGridFit : TextRenderingHint.AntiAliasGridFit;
                    // A single line is centered vertically. For h = 40 and a line height of 21, y
                    // = 9.5.
                    float y = bMultiline ? 0 : (h - heights[0]) / 2f;
                    _lineTops.Clear();
                    _lineBottoms.Clear();
                    for (int i = 0; i < lines.Count; i++)
                    {
                        float off = 0;
                        // A single line wider than the buffer is not aligned, so the scroll starts
                        // at its first character.
                        if (bMultiline || widths[i] < bw)
                        {
                            if (lineAligns[i] == HorizontalAlignment.Center)
                                off = (bw - widths[i]) / 2;
                            else if (lineAligns[i] == HorizontalAlignment.Right)
                                off = bw - widths[i];
                        }
                        foreach (KeyValuePair<Run, float> kv in lines[i])
                        {
                            // Characters of different sizes share the line's bottom edge.
                            PointF at = new PointF(off + kv.Value, y + heights[i] - kv.Key.Font.GetHeight() - 1);
                            if (_outline)
                            {
                                using (GraphicsPath path = new GraphicsPath())
                                using (Pen pen = new Pen(kv.Key.Color))
                                {
                                    // AddString takes the em size in pixels: 12 pt at 96 dpi gives
                                    // 16.
                                    path.AddString(kv.Key.Text, kv.Key.Font.FontFamily, (int)kv.Key.Font.Style,
                                        kv.Key.Font.SizeInPoints * g.DpiY / 72, at, StringFormat.GenericTypographic);
                                    g.DrawPath(pen, path);
                                }
                            }
                            else
                            {
                                using (SolidBrush br = new SolidBrush(kv.Key.Color))
                                    g.DrawString(kv.Key.Text, kv.Key.Font, br, at, StringFormat.GenericTypographic);
                            }
                        }
                        // Line edges are recorded so that paging can break between whole lines.
                        _lineTops.Add((int)y);
                        y += heights[i];
                        _lineBottoms.Add((int)y);
                    }
                }
            }
        }

        private static float CharWidth(Graphics g, char c, Font f)
        {
            // With GenericTypographic a lone space measures as no width, so its width is taken
            // from the difference between "a a" and "aa".
            if (c == ' ')
                return g.MeasureString("a a", f, PointF.Empty, StringFormat.GenericTypographic).Width
                    - g.MeasureString("aa", f, PointF.Empty, StringFormat.GenericTypographic).Width;
            return g.MeasureString(c.ToString(), f, PointF.Empty, StringFormat.GenericTypographic).Width;
        }

        /// <summary>
        /// 把文字按相同字体、颜色连成段，按换行分段并记下每段的对齐
        /// </summary>
        private void ReadRuns(List<List<Run>> paras, List<HorizontalAlignment> aligns)
        {
            // Selection indices count a line break as one character, so \r is removed to keep i in
            // step with Select.
            string text = Text.Replace("\r", "");
            int selStart = SelectionStart, selLen = SelectionLength;
            List<Run> cur = new List<Run>();
            Run run = null;
            bool paraStart = true;
            for (int i = 0; i < text.Length; i++)
            {
                // Each character is selected to read its format, which moves the caret; the user's
                // selection is restored at the end.
                Select(i, 1);
                if (paraStart)
                {
                    aligns.Add(SelectionAlignment);
                    paraStart = false;
                }
                char c = text[i];
                // A newline ends the paragraph, and its own format is not kept.
                if (c == '\n')
                {
                    paras.Add(cur);
                    cur = new List<Run>();
                    run = null;
                    paraStart = true;
                    continue;
                }
                // Mono 读入含 \u 的 RTF 后，最后一个字符可能没有格式：沿用前一段的格式
                Font f = SelectionFont ?? (run != null ? run.Font : Font);
                // An empty color falls back to the previous run or ForeColor. System colors are
                // replaced by ForeColor.
                Color col = SelectionColor;
                if (col.IsEmpty)
                    col = run != null ? run.Color : ForeColor;
                else if (col.IsSystemColor)
                    col = ForeColor;
                // Neighboring characters with an equal font and color are merged into one run.
                if (run != null && run.Font.Equals(f) && run.Color == col)
                {
                    run.Text += c;
                }
                else
                {
                    run = new Run { Text = c.ToString(), Font = f, Color = col };
                    cur.Add(run);
                }
            }
            // Empty text or a trailing newline leaves a final empty paragraph, which still needs
            // an alignment so that aligns and paras stay the same length.
            if (paraStart)
                aligns.Add(SelectionAlignment);
            paras.Add(cur);
            // The selection is only touched when the loop ran.
            if (text.Length > 0)
                Select(selStart, selLen);
        }

        public void DrawToDC(GDIDC dc)
        {
            if (dc.hDC == IntPtr.Zero)
                return;
            if (_dirty || _buf == null)
                DrawBuf();
            using (Graphics g = Graphics.FromHdc(dc.hDC))
            {
                g.Clear(BgColor);
                // Only whole lines are shown per page in multiline mode.
                if (bMultiline)
                {
                    // 只画本页完整的行，跨页的行留到下一页
                    int bottom = _pos + Height;
                    // The page is cut at the top of the first line that starts below _pos but ends
                    // past the page. A line starting exactly at _pos is never cut away, so a line
                    // taller than the page is shown cropped instead of as an empty page.
                    for (int i = 0; i < _lineBottoms.Count; i++)
                        if (_lineTops[i] >= _pos && _lineBottoms[i] > bottom && _lineTops[i] > _pos)
                        {
                            bottom = _lineTops[i];
                            break;
                        }
                    g.SetClip(new Rectangle(0, 0, _buf.Width, bottom - _pos));
                    g.DrawImage(_buf, 0, -_pos, _buf.Width, _buf.Height);
                }
                else
                {
                    // The buffer is shifted left by _pos; with bNoSpace, a second copy fills the
                    // gap after its end.
                    g.DrawImage(_buf, -_pos, 0, _buf.Width, _buf.Height);
                    // 首尾相接：缓冲图后面紧接着再画一遍
                    if (bNoSpace && _buf.Width - _pos < Width)
                        g.DrawImage(_buf, _buf.Width - _pos, 0, _buf.Width, _buf.Height);
                }
            }
        }

        /// <summary>
        /// 翻到下一页（多行按高度，单行按宽度）；已是最后一页时回到开头并返回 true
        /// </summary>
        public bool NextPage()
        {
            if (_dirty || _buf == null)
                DrawBuf();
            if (bMultiline)
            {
                // 下一页从本页放不完整的第一行开始
                int next = _pos + Math.Max(Height, 1);
                // The next page starts at the first line that does not fit on this one. With
                // Height 100 and 30 px lines at 0, 30, 60 and 90, the next page starts at 90. With
                // no such line, it moves one full height.
                for (int i = 0; i < _lineBottoms.Count; i++)
                    if (_lineTops[i] > _pos && _lineBottoms[i] > _pos + Height)
                    {
                        next = _lineTops[i];
                        break;
                    }
                _pos = next;
                // Passing the bottom of the last line wraps back to the top and reports the last
                // page.
                if (_pos >= (_lineBottoms.Count > 0 ? _lineBottoms[_lineBottoms.Count - 1] : _buf.Height))
                {
                    _pos = 0;
                    return true;
                }
            }
            else
            {
                _pos += Math.Max(Width, 1);
                if (_pos >= _buf.Width)
                {
                    // With bNoSpace the overshoot is kept so the scroll stays continuous. With a
                    // 500 px buffer and a 200 px width, _pos goes 400, 600, then 100.
                    _pos = bNoSpace ? _pos - _buf.Width : 0;
                    return true;
                }
            }
            return false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _buf != null)
            {
                _buf.Dispose();
                _buf = null;
            }
            base.Dispose(disposing);
        }
    }
}
