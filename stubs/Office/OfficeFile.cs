// 代替件的公用部分 (不对应 Office 的任何类型): Word / Excel / PowerPoint 的代替件打开文件时,
// 用它从 docx / xlsx / pptx 包 (zip 里的 XML) 或纯文本 / CSV 文件里取出文字, 并把颜色和文字写成 HTML.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;

namespace Microsoft.Office.Core
{
    internal static class OfficeFile
    {
        /// <summary>
        /// zip 包的全部条目名和条目的本地头位置; 不是 zip 时返回 null
        /// </summary>
        internal static Dictionary<string, long> ZipEntries(byte[] data)
        {
            if (data.Length < 22 || data[0] != 'P' || data[1] != 'K')
                return null;
            int eocd = -1;
            for (int i = data.Length - 22; i >= Math.Max(0, data.Length - 65557); i--)
            {
                if (BitConverter.ToUInt32(data, i) == 0x06054b50) { eocd = i; break; }
            }
            if (eocd < 0)
                return null;
            Dictionary<string, long> ret = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);
            int count = BitConverter.ToUInt16(data, eocd + 10);
            int p = (int)BitConverter.ToUInt32(data, eocd + 16);
            for (int n = 0; n < count && p + 46 <= data.Length && BitConverter.ToUInt32(data, p) == 0x02014b50; n++)
            {
                int nameLen = BitConverter.ToUInt16(data, p + 28);
                int extraLen = BitConverter.ToUInt16(data, p + 30);
                int commentLen = BitConverter.ToUInt16(data, p + 32);
                string name = Encoding.UTF8.GetString(data, p + 46, nameLen);
                ret[name] = p;
                p += 46 + nameLen + extraLen + commentLen;
            }
            return ret;
        }

        /// <summary>
        /// 读出 zip 包里的一个条目 (只支持存储和 deflate); 没有该条目时返回 null
        /// </summary>
        internal static byte[] ZipEntry(byte[] data, Dictionary<string, long> entries, string name)
        {
            long cp;
            if (entries == null || !entries.TryGetValue(name, out cp))
                return null;
            int c = (int)cp;
            int method = BitConverter.ToUInt16(data, c + 10);
            int compSize = (int)BitConverter.ToUInt32(data, c + 20);
            int size = (int)BitConverter.ToUInt32(data, c + 24);
            int local = (int)BitConverter.ToUInt32(data, c + 42);
            int start = local + 30 + BitConverter.ToUInt16(data, local + 26) + BitConverter.ToUInt16(data, local + 28);
            if (method == 0)
            {
                byte[] raw = new byte[size];
                Array.Copy(data, start, raw, 0, size);
                return raw;
            }
            using (DeflateStream ds = new DeflateStream(new MemoryStream(data, start, compSize), CompressionMode.Decompress))
            using (MemoryStream ms = new MemoryStream())
            {
                ds.CopyTo(ms);
                return ms.ToArray();
            }
        }

        internal static XmlDocument Xml(byte[] data)
        {
            if (data == null)
                return null;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            using (MemoryStream ms = new MemoryStream(data))
            {
                doc.Load(ms);
            }
            return doc;
        }

        /// <summary>
        /// 元素里的文字: t 为文字, tab 为制表符, br / cr 为换行 (按元素本地名, 不管命名空间)
        /// </summary>
        internal static string NodeText(XmlNode node)
        {
            StringBuilder sb = new StringBuilder();
            AppendText(node, sb);
            return sb.ToString();
        }

        private static void AppendText(XmlNode node, StringBuilder sb)
        {
            foreach (XmlNode ch in node.ChildNodes)
            {
                if (ch.NodeType != XmlNodeType.Element)
                    continue;
                switch (ch.LocalName)
                {
                    case "t": sb.Append(ch.InnerText); break;
                    case "tab": sb.Append('\t'); break;
                    case "br":
                    case "cr": sb.Append('\n'); break;
                    default: AppendText(ch, sb); break;
                }
            }
        }

        /// <summary>
        /// 纯文本文件: 有 BOM 按 BOM, 合法 UTF-8 按 UTF-8, 否则按 GBK (代码页 936)
        /// </summary>
        internal static string PlainText(byte[] data)
        {
            if (data.Length >= 2 && data[0] == 0xFF && data[1] == 0xFE)
                return Encoding.Unicode.GetString(data, 2, data.Length - 2);
            if (data.Length >= 2 && data[0] == 0xFE && data[1] == 0xFF)
                return Encoding.BigEndianUnicode.GetString(data, 2, data.Length - 2);
            try
            {
                string s = new UTF8Encoding(false, true).GetString(data);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
            catch (DecoderFallbackException)
            {
            }
            try
            {
                return Encoding.GetEncoding(936).GetString(data);
            }
            catch
            {
                return Encoding.GetEncoding(28591).GetString(data);
            }
        }

        /// <summary>
        /// 把文字分成行 (去掉行尾的 \r)
        /// </summary>
        internal static string[] Lines(string text)
        {
            return text.Replace("\r\n", "\n").Replace('\r', '\n').TrimEnd('\n').Split('\n');
        }

        /// <summary>
        /// Office 颜色值 (0x00BBGGRR) 转为 HTML 颜色; 自动色 (负值) 或不是数值时返回 null
        /// </summary>
        internal static string HtmlColor(object bgr)
        {
            long v;
            try
            {
                v = Convert.ToInt64(bgr);
            }
            catch
            {
                return null;
            }
            if (v < 0)
                return null;
            return string.Format("#{0:X2}{1:X2}{2:X2}", v & 0xFF, (v >> 8) & 0xFF, (v >> 16) & 0xFF);
        }

        /// <summary>
        /// 文字转为 HTML (换行为 br, 制表符为空格)
        /// </summary>
        internal static string Html(string s)
        {
            return (s ?? "").Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;")
                .Replace("\t", "&emsp;").Replace("\n", "<br>");
        }

        /// <summary>
        /// 程序设为可见时, 用一个空白窗口代表它的文档窗口 (大小按磅数以 96 dpi 换成像素)
        /// </summary>
        internal static void ShowWindow(string title, float widthPt, float heightPt)
        {
            System.Windows.Forms.Form f = new System.Windows.Forms.Form();
            f.Text = title;
            f.ClientSize = new System.Drawing.Size((int)(widthPt * 96f / 72f), (int)(heightPt * 96f / 72f));
            f.Show();
        }

        internal static void WriteHtml(string fileName, string title, string bodyStyle, string body)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<!DOCTYPE html>\r\n<html>\r\n<head>\r\n<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\">\r\n");
            sb.Append("<title>").Append(Html(title)).Append("</title>\r\n</head>\r\n");
            sb.Append("<body style=\"").Append(bodyStyle).Append("\">\r\n").Append(body).Append("</body>\r\n</html>\r\n");
            File.WriteAllText(fileName, sb.ToString(), new UTF8Encoding(false));
        }
    }
}
