using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace CallaFen
{
    /// <summary>
    /// 网页/Word/Excel（转换成的 HTML）显示框。绘制时把本地 HTML 文档的文字排版到播放区，
    /// 按高度分页；Inverse 或深色底时用浅色文字（适合黑底的显示屏）。http 网址取回网页，同样显示其文字。
    /// </summary>
    public class MyWebBox : WebBrowser, MyDrawControl
    {
        public Color BgColor = Color.Black;
        public bool Inverse = false;
        public bool bDocOk = false;

        private Uri _url;
        private string _text = "";
        private int _pos;
        private int _text_height;

        /// <summary>
        /// 记下地址并交给浏览器；本地文件和 http 网页读出其文字供绘制。
        /// </summary>
        public new Uri Url
        {
            get { return _url; }
            set
            {
                _url = value;
                _pos = 0;
                // If reading the document fails, the address stays as the text.
                _text = value == null ? "" : value.ToString();
                if (value != null && value.IsFile && File.Exists(value.LocalPath))
                {
                    try
                    {
                        _text = HtmlToText(File.ReadAllText(value.LocalPath, Encoding.Default));
                    }
                    catch (IOException)
                    {
                    }
                }
                else if (value != null && value.Scheme == Uri.UriSchemeHttp)
                {
                    try
                    {
                        using (WebClient wc = new WebClient())
                        {
                            wc.Encoding = Encoding.UTF8;
                            _text = HtmlToText(wc.DownloadString(value));
                        }
                    }
                    catch (WebException)
                    {
                        // 取不到网页时显示地址
                    }
                }
                try
                {
                    base.Url = value;
                }
                catch (Exception)
                {
                    // 没有浏览器引擎时只保留文字
                }
                // This is set even when both reads failed, because the address is then drawn
                // instead.
                bDocOk = true;
            }
        }

        /// <summary>
        /// 去掉脚本、样式和标记，段落和换行标记变成换行，解出常用实体
        /// </summary>
        private static string HtmlToText(string html)
        {
            // Script, style and head blocks are removed with their contents before the generic tag
            // strip, or their code would stay in the text. The backreference ends each block at
            // its own closing tag.
            string s = Regex.Replace(html, @"<(script|style|head)[^>]*>.*?</\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"<(br|/p|/tr|/div|/h\d|/li)[^>]*>", "\n", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"</td>", "\t", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"<[^>]*>", "");
            // &amp; is decoded last, so "&amp;lt;" ends as the text "&lt;" rather than "<".
            s = s.Replace("&nbsp;", " ").Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&amp;", "&");
            // Whitespace around line breaks collapses to a single newline, e.g. "a \r\n\n  b"
            // becomes "a\nb".
            s = Regex.Replace(s, @"[ \t\r]*\n[ \t\r\n]*", "\n");
            return s.Trim();
        }

        public void DrawToDC(GDIDC dc)
        {
            if (dc.hDC == IntPtr.Zero)
                return;
            using (Graphics g = Graphics.FromHdc(dc.hDC))
            using (SolidBrush br = new SolidBrush(Inverse || BgColor.GetBrightness() < 0.5f ? Color.White : Color.Black))
            {
                g.Clear(BgColor);
                int w = Math.Max(Width, 1);
                _text_height = (int)Math.Ceiling(g.MeasureString(_text, Font, w).Height);
                g.DrawString(_text, Font, br, new RectangleF(0, -_pos, w, _text_height + 1));
            }
        }

        /// <summary>
        /// 向下翻一屏；翻完回到开头并返回 true
        /// </summary>
        public bool NextPage()
        {
            // _text_height is 0 until the first draw, so calling NextPage before that wraps to the
            // top and reports done.
            _pos += Math.Max(Height, 1);
            if (_pos >= _text_height)
            {
                _pos = 0;
                return true;
            }
            return false;
        }
    }
}
