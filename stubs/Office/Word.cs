// 代替 Microsoft Word 的 COM 互操作程序集 (Microsoft.Office.Interop.Word), 只有 WordFileItem 和
// MainForm 工具菜单调用到的成员. 打开文档时从文件取出段落和表格的文字 (docx 的 XML, doc 的文字流,
// 或纯文本), 另存为 HTML 时按代码改过的颜色 (样式、单元格、背景) 写出 HTML 文件.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public enum WdAlertLevel { wdAlertsNone = 0 }
    public enum WdOpenFormat { wdOpenFormatAuto = 0 }
    public enum WdSaveFormat { wdFormatHTML = 8 }
    public enum WdDocumentDirection { wdLeftToRight = 0 }
    public enum WdLineEndingType { wdLSPS = 4 }
    public enum WdNewDocumentType { wdNewBlankDocument = 0 }
    public enum WdColor { wdColorAutomatic = -16777216, wdColorBlack = 0, wdColorWhite = 16777215 }
    public enum WdBorderType
    {
        wdBorderTop = -1, wdBorderLeft = -2, wdBorderBottom = -3, wdBorderRight = -4,
        wdBorderHorizontal = -5, wdBorderVertical = -6, wdBorderDiagonalDown = -7, wdBorderDiagonalUp = -8
    }

    public class ApplicationClass
    {
        private Documents _documents = new Documents();
        private bool _visible;
        /// <summary>
        /// 设为可见时显示当前文档的窗口 (页面大小)
        /// </summary>
        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (value && !_visible && _documents.list.Count > 0)
                    OfficeFile.ShowWindow(ActiveDocument.name + " - Word", ActiveDocument.PageSetup.PageWidth, ActiveDocument.PageSetup.PageHeight);
                _visible = value;
            }
        }
        public WdAlertLevel DisplayAlerts { get; set; }
        public MsoFeatureInstall FeatureInstall { get; set; }
        /// <summary>
        /// This is always "12.0" in this stub, while Word reports the version that is installed.
        /// </summary>
        public string Version { get { return "12.0"; } }
        public Documents Documents { get { return _documents; } }
        public Document ActiveDocument
        {
            get
            {
                // Word raises a COM error here rather than an InvalidOperationException.
                if (_documents.list.Count == 0)
                    throw new InvalidOperationException("No document is open.");
                return _documents.list[_documents.list.Count - 1];
            }
        }
        /// <summary>
        /// All arguments are ignored and nothing is saved, unlike Word, which honours SaveChanges
        /// before closing.
        /// </summary>
        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            _documents.list.Clear();
        }
    }

    public class Documents
    {
        internal List<Document> list = new List<Document>();

        /// <summary>
        /// Only FileName is used; this stub ignores passwords, Format, Encoding, ReadOnly and
        /// Visible, all of which Word honours.
        /// </summary>
        public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly,
            ref object AddToRecentFiles, ref object PasswordDocument, ref object PasswordTemplate, ref object Revert,
            ref object WritePasswordDocument, ref object WritePasswordTemplate, ref object Format, ref object Encoding,
            ref object Visible, ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog,
            ref object XMLTransform)
        {
            string path = (string)FileName;
            Document doc = new Document(Path.GetFileName(path));
            doc.Read(File.ReadAllBytes(path));
            list.Add(doc);
            return doc;
        }

        /// <summary>
        /// Template, NewTemplate, DocumentType and Visible are ignored, so every new document is
        /// blank, unlike Word.
        /// </summary>
        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            Document doc = new Document("Document" + (list.Count + 1));
            list.Add(doc);
            return doc;
        }
    }

    public class Document
    {
        /// <summary>
        /// 正文: 段落 (string) 和表格 (Table) 依次排列
        /// </summary>
        internal List<object> blocks = new List<object>();
        internal string name;
        private Styles _styles = new Styles();
        private Tables _tables = new Tables();
        private Shape _background = new Shape();
        private PageSetup _page_setup = new PageSetup();
        private Microsoft.Vbe.Interop.VBProject _vb_project = new Microsoft.Vbe.Interop.VBProject();

        internal Document(string name)
        {
            this.name = name;
            // A document here has only this one style, while Word enumerates all its built-in and
            // custom styles.
            _styles.list.Add(new Style());
        }

        public Styles Styles { get { return _styles; } }
        public Tables Tables { get { return _tables; } }
        public Shape Background { get { return _background; } }
        public PageSetup PageSetup { get { return _page_setup; } }
        public Microsoft.Vbe.Interop.VBProject VBProject { get { return _vb_project; } }

        internal void Read(byte[] data)
        {
            Dictionary<string, long> zip = OfficeFile.ZipEntries(data);
            if (zip != null)
            {
                XmlDocument xml = OfficeFile.Xml(OfficeFile.ZipEntry(data, zip, "word/document.xml"));
                if (xml == null)
                    throw new IOException("Not a Word document.");
                foreach (XmlNode body in xml.DocumentElement.ChildNodes)
                {
                    if (body.LocalName != "body")
                        continue;
                    foreach (XmlNode node in body.ChildNodes)
                    {
                        if (node.LocalName == "p")
                            blocks.Add(OfficeFile.NodeText(node));
                        else if (node.LocalName == "tbl")
                            AddTable(node);
                    }
                }
            }
            else
            {
                string text = CompoundFile.IsCompound(data) ? CompoundFile.WordText(data) : OfficeFile.PlainText(data);
                blocks.AddRange(OfficeFile.Lines(text));
            }
            _styles.list[0].InUse = blocks.Count > 0;
        }

        private void AddTable(XmlNode tbl)
        {
            Table table = new Table();
            foreach (XmlNode tr in tbl.ChildNodes)
            {
                if (tr.LocalName != "tr")
                    continue;
                List<Cell> row = new List<Cell>();
                foreach (XmlNode tc in tr.ChildNodes)
                {
                    if (tc.LocalName != "tc")
                        continue;
                    List<string> paras = new List<string>();
                    foreach (XmlNode p in tc.ChildNodes)
                    {
                        if (p.LocalName == "p")
                            paras.Add(OfficeFile.NodeText(p));
                    }
                    row.Add(new Cell(string.Join("\n", paras.ToArray())));
                }
                table.rows.Add(row);
            }
            blocks.Add(table);
            _tables.list.Add(table);
        }

        public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password,
            ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended,
            ref object EmbedTrueTypeFonts, ref object SaveNativePictureFormat, ref object SaveFormsData,
            ref object SaveAsAOCELetter, ref object Encoding, ref object InsertLineBreaks, ref object AllowSubstitutions,
            ref object LineEnding, ref object AddBiDiMarks)
        {
            // Any format other than wdFormatHTML throws here, while Word saves in many formats.
            if (Convert.ToInt32(FileFormat) != (int)WdSaveFormat.wdFormatHTML)
                throw new NotSupportedException("Only HTML output is available.");
            string body_style = "";
            if (_background.Fill.applied)
                body_style += "background-color:" + (OfficeFile.HtmlColor(_background.Fill.ForeColor.RGB) ?? "#FFFFFF") + ";";
            string color = OfficeFile.HtmlColor(_styles.list[0].Font.Color);
            if (color != null)
                body_style += "color:" + color + ";";
            StringBuilder sb = new StringBuilder();
            foreach (object block in blocks)
            {
                Table table = block as Table;
                if (table == null)
                {
                    sb.Append("<p>").Append(OfficeFile.Html((string)block)).Append("</p>\r\n");
                    continue;
                }
                sb.Append("<table style=\"border-collapse:collapse\">\r\n");
                foreach (List<Cell> row in table.rows)
                {
                    sb.Append("<tr>");
                    foreach (Cell cell in row)
                        cell.AppendHtml(sb);
                    sb.Append("</tr>\r\n");
                }
                sb.Append("</table>\r\n");
            }
            OfficeFile.WriteHtml((string)FileName, name, body_style, sb.ToString());
        }
    }

    public class Styles : IEnumerable
    {
        internal List<Style> list = new List<Style>();
        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
    }

    /// <summary>
    /// 正文样式; 字体颜色开始为自动色
    /// </summary>
    public class Style
    {
        private Font _font = new Font();
        public bool InUse { get; internal set; }
        public Font Font { get { return _font; } }
    }

    public class Font
    {
        public Font() { Color = WdColor.wdColorAutomatic; }
        public WdColor Color { get; set; }
    }

    public class Tables
    {
        internal List<Table> list = new List<Table>();
        public int Count { get { return list.Count; } }
        public Table this[int Index] { get { return list[Index - 1]; } }
    }

    public class Table
    {
        internal List<List<Cell>> rows = new List<List<Cell>>();

        public Columns Columns
        {
            get
            {
                int n = 0;
                foreach (List<Cell> row in rows)
                    n = Math.Max(n, row.Count);
                return new Columns(n);
            }
        }
        public Rows Rows { get { return new Rows(rows.Count); } }

        /// <summary>
        /// 行列从 1 起; 行短于列号 (合并单元格) 时与 Word 一样出错
        /// </summary>
        public Cell Cell(int Row, int Column)
        {
            if (Row < 1 || Row > rows.Count || Column < 1 || Column > rows[Row - 1].Count)
                throw new ArgumentOutOfRangeException("Column", "The requested cell does not exist.");
            return rows[Row - 1][Column - 1];
        }
    }

    public class Columns
    {
        internal Columns(int count) { Count = count; }
        public int Count { get; private set; }
    }

    public class Rows
    {
        internal Rows(int count) { Count = count; }
        public int Count { get; private set; }
    }

    public class Cell
    {
        internal string text;
        private Borders _borders = new Borders();
        private Range _range = new Range();

        internal Cell(string text) { this.text = text; }
        public Borders Borders { get { return _borders; } }
        public Range Range { get { return _range; } }

        internal void AppendHtml(StringBuilder sb)
        {
            sb.Append("<td style=\"");
            string color = OfficeFile.HtmlColor(_range.Font.Color);
            if (color != null)
                sb.Append("color:").Append(color).Append(';');
            foreach (WdBorderType side in new WdBorderType[] { WdBorderType.wdBorderTop, WdBorderType.wdBorderLeft,
                WdBorderType.wdBorderBottom, WdBorderType.wdBorderRight })
            {
                sb.Append("border-").Append(side.ToString().Substring(8).ToLower()).Append(":1px solid ")
                  .Append(OfficeFile.HtmlColor(_borders[side].Color) ?? "currentColor").Append(';');
            }
            sb.Append("\">").Append(OfficeFile.Html(text)).Append("</td>");
        }
    }

    public class Range
    {
        private Font _font = new Font();
        public Font Font { get { return _font; } }
    }

    /// <summary>
    /// 单元格的边框: 各边开始为自动色; 单个单元格没有内部横线和竖线
    /// </summary>
    public class Borders
    {
        private Dictionary<WdBorderType, Border> _list = new Dictionary<WdBorderType, Border>();
        public Border this[WdBorderType Index]
        {
            get
            {
                Border b;
                if (!_list.TryGetValue(Index, out b))
                {
                    b = new Border();
                    _list[Index] = b;
                }
                return b;
            }
        }
        public bool HasHorizontal { get { return false; } }
        public bool HasVertical { get { return false; } }
    }

    public class Border
    {
        public Border() { Color = WdColor.wdColorAutomatic; }
        public WdColor Color { get; set; }
    }

    /// <summary>
    /// 文档背景
    /// </summary>
    public class Shape
    {
        private FillFormat _fill = new FillFormat();
        public FillFormat Fill { get { return _fill; } }
    }

    public class FillFormat
    {
        private ColorFormat _fore_color = new ColorFormat();
        internal bool applied;
        public ColorFormat ForeColor { get { return _fore_color; } }
        /// <summary>
        /// 以前景色作为文档背景
        /// </summary>
        public void Background() { applied = true; }
    }

    public class ColorFormat
    {
        public ColorFormat() { RGB = 0xFFFFFF; }
        public int RGB { get; set; }
    }

    /// <summary>
    /// 页面设置 (磅), 开始为 A4 纸, 边距 72 磅
    /// </summary>
    public class PageSetup
    {
        public PageSetup()
        {
            PageWidth = 595.3f;
            PageHeight = 841.9f;
            TopMargin = BottomMargin = LeftMargin = RightMargin = 72f;
            HeaderDistance = FooterDistance = 42.55f;
        }
        public float TopMargin { get; set; }
        public float LeftMargin { get; set; }
        public float RightMargin { get; set; }
        public float BottomMargin { get; set; }
        public float Gutter { get; set; }
        public float HeaderDistance { get; set; }
        public float FooterDistance { get; set; }
        public float PageHeight { get; set; }
        public float PageWidth { get; set; }
    }
}
