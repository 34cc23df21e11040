/*
 * Renders a DataGridView table page by page onto a GDI device context and converts each row to and
 * from a pipe-separated text form. RefreshItem rebuilds columns and rows from the bound _item by
 * feeding each stored row string through SetRowText, while GetRowText, GetWidths and GetHeights
 * write the grid back into the item. DrawToDC paints one page starting at the stored row and
 * column offsets, repeating the locked rows and locked columns on every page, and records where it
 * stopped. NextPage then moves the offsets to that point, first across columns and then down rows.
 * Merged cells are described by an HbCell value stored in each cell's Tag.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Text;

namespace CallaFen
{
    public class MyTable : DataGridView, MyDrawControl
    {
        #region 成员
        /// <summary>
        /// Source of layout and paging settings: lock counts, widths, heights, row strings, colours
        /// and caption. DrawToDC and NextPage are not usable until it is set.
        /// </summary>
        public TableItemItem _item;
        /// <summary>
        /// First scrollable row and first scrollable column of the current page. RefreshItem starts
        /// both just past the locked rows and columns, and NextPage moves them forward.
        /// </summary>
        int _row_index = 0;
        int _column_inex = 0;
        /// <summary>
        /// Set while drawing to the first row and column that did not fit on the page. NextPage
        /// reads them to choose the next page.
        /// </summary>
        int _current_row = 0;
        int _current_column = 0;

        /// <summary>
        /// Height of the row being drawn. Each DrawCell call overwrites it with the larger of the
        /// row height and the font height, so the last cell drawn decides it.
        /// </summary>
        int height;
        /// <summary>
        /// Pen position used while drawing. x moves right by one column width per cell, and y moves
        /// down one row plus a 1-pixel grid line.
        /// </summary>
        int x;
        int y;
        /// <summary>
        /// Set only for the first row of a page, so the top border is drawn once.
        /// </summary>
        bool _top_line;
        int PageRow;
        int PageCol;
        /// <summary>
        /// Set to true while RefreshItem rebuilds the columns and rows, and back to false when it
        /// finishes.
        /// </summary>
        public bool width_changing = false;
        #endregion 成员
        #region 构造
        public MyTable()
        {
            Cursor = Cursors.Arrow;
            DefaultCellStyle.Font = BindItem.GetFont(ZjStr.str_Songti12);
            DefaultCellStyle.ForeColor = Color.White;
            ForeColor = Color.White; // for columnheader
        }
        #endregion 构造
        #region 函数
        /// <summary>
        /// 单横线
        /// </summary>
        /// <returns></returns>
        public bool SingleHorizontalBorderAdded()
        {
            // True only when column headers are hidden and either all advanced borders are single
            // or the border style is single horizontal.
            return (!ColumnHeadersVisible &&
                    (AdvancedCellBorderStyle.All == DataGridViewAdvancedCellBorderStyle.Single ||
                     CellBorderStyle == DataGridViewCellBorderStyle.SingleHorizontal));
        }
        /// <summary>
        /// 单竖线
        /// </summary>
        /// <returns></returns>
        public bool SingleVerticalBorderAdded()
        {
            return (!RowHeadersVisible &&
                    (AdvancedCellBorderStyle.All == DataGridViewAdvancedCellBorderStyle.Single ||
                     CellBorderStyle == DataGridViewCellBorderStyle.SingleVertical));
        }
        /// <summary>
        /// Draws one cell at (x, y) and then advances x by the cell's column width, even when
        /// nothing is painted. A cell with no Tag is treated as unmerged with empty merge text.
        /// </summary>
        private void DrawCell(Graphics g, DataGridViewRow row,int _index)
        {
            DataGridViewCell cell = row.Cells[_index];
            HbCell hc;
            if (cell.Tag != null)
                hc = (HbCell)cell.Tag;
            else
            {
                hc.rows = 0;
                hc.cols = 0;
                hc.row = 0;
                hc.col = 0;
                hc.text = "";
            }
            Font _font = cell.Style.Font;
            if (_font == null)
                _font = this.DefaultCellStyle.Font;
            // Makes the row tall enough for the cell font. For example, a 16-pixel font in a
            // 12-pixel row gives a height of 16.
            height = row.Height;
            if (_font.Height > height)
                height = _font.Height;
            Color _color = cell.Style.ForeColor;
            if (_color.IsEmpty)
                _color = DefaultCellStyle.ForeColor;
            int w = this.Columns[cell.ColumnIndex].Width;
            StringFormat format = new StringFormat();
            format.LineAlignment = StringAlignment.Center;
            // Vertical alignment is always centred. Only MiddleRight and MiddleCenter change the
            // horizontal alignment, and every other value draws left-aligned.
            if (cell.Style.Alignment == DataGridViewContentAlignment.MiddleRight)
                format.Alignment = StringAlignment.Far;
            else if (cell.Style.Alignment == DataGridViewContentAlignment.MiddleCenter)
                format.Alignment = StringAlignment.Center;
            else
                format.Alignment = StringAlignment.Near;
            if (cell.Value != null || hc.text!="")
            {
                // Merged cell: the painted block runs from this member to the end of the span,
                // measured as cols - col columns and rows - row rows.
                if (hc.cols > 0 && hc.rows > 0)
                {
                    int _width = 0, _height = 0;
                    // Column widths are added until the next one would exceed the control width.
                    // For example, with cols = 3 and widths 50, 60 and 70, the result is 180.
                    for (int i = 0; i < hc.cols - hc.col; i++)
                    {
                        if (_width + this.Columns[cell.ColumnIndex + i].Width > this.Width)
                            break;
                        _width += this.Columns[cell.ColumnIndex + i].Width;
                    }
                    for (int i = 0; i < hc.rows - hc.row; i++)
                    {
                        if (_height + this.Rows[cell.RowIndex + i].Height > this.Height)
                            break;
                        // The extra 1 per row covers the grid line that DrawRow leaves below each
                        // row, so two 20-pixel rows give 42.
                        _height += this.Rows[cell.RowIndex + i].Height + 1;
                    }
                    // Only the anchor (top-left member) paints the merged block. Other members
                    // paint nothing but still advance x.
                    if (hc.col == 0 && hc.row == 0)
                    {

                        g.FillRectangle(new SolidBrush(cell.Style.BackColor), new Rectangle(x, y, _width, _height));
                        g.DrawString(hc.text, _font, new SolidBrush(_color), new Rectangle(x, y, _width, _height), format);
                    }
                }
                else
                {
                    g.FillRectangle(new SolidBrush(cell.Style.BackColor), new Rectangle(x, y, w, height));
                    g.DrawString(cell.Value.ToString(), _font, new SolidBrush(_color),
                        new Rectangle(x, y, w, height), format);
                }
            }
            x += w;
        }
        /// <summary>
        /// Merge description kept in a cell's Tag. cols and rows are the span size, col and row are
        /// this cell's offset inside the span, and text is the merged content. When cols is 0, the
        /// cell is not merged.
        /// </summary>
        public struct HbCell
        {
            public int cols;
            public int rows;
            public int col;
            public int row;
            public string text;
        }
        /// <summary>
        /// Draws one row: first the locked columns, then scrollable columns from _column_inex until
        /// the next column would reach width. The grid lines are drawn afterwards from the x
        /// positions collected along the way.
        /// </summary>
        private void DrawRow(Graphics g, int width, DataGridViewRow row)
        {
            // list holds the x positions of vertical lines, one at the left edge of each cell
            // whose col is 0, plus the final right edge. list2 holds start/end x pairs for
            // bottom-border segments.
            List<int> list = new List<int>();
            List<int> list2 = new List<int>();
            x = 2;
            height = 0;
            list.Clear();
            list2.Clear();
            for (int i = 0; i < _item.LockColumn; i++)
            {
                DataGridViewCell cell = row.Cells[i];
                HbCell hc;
                if (cell.Tag != null)
                    hc = (HbCell)cell.Tag;
                else
                {
                    hc.rows = 0;
                    hc.col = 0;
                    hc.row = 0;
                }
                if (hc.col == 0)
                    list.Add(x);
                int z = 2;
                DrawCell(g, row, i);
                // A bottom border is drawn only under unmerged cells or under the last row of a
                // span. Inside a merged block, horizontal lines are skipped.
                if (hc.rows == 0 || hc.row == hc.rows - 1) {
                    list2.Add(z);
                    list2.Add(x);
                }
            }
            // Scrollable columns start at the page's first column. When the loop ends,
            // _current_column is the first column left undrawn, and NextPage uses it.
            _current_column = this._column_inex;
            while (_current_column < this.Columns.Count)
            {
                if (x + this.Columns[_current_column].Width >= width) break;
                DataGridViewCell cell = row.Cells[_current_column];
                HbCell hc;
                if (cell.Tag != null)
                    hc = (HbCell)cell.Tag;
                else
                {
                    hc.rows = 0;
                    hc.col = 0;
                    hc.row = 0;
                }
                if(hc.col==0)
                    list.Add(x);
                // The segment under this cell runs from its left edge, saved before DrawCell moves
                // x, to the new x.
                int z = x;
                DrawCell(g, row,_current_column);
                if (hc.rows == 0 || hc.row == hc.rows - 1)
                {
                    list2.Add(z);
                    list2.Add(x);
                }
                _current_column++;
                PageCol++;
            }
            list.Add(x);
            // The top border spans from the first vertical line to the right edge of this row.
            if (_top_line)
            {
                g.DrawLine(new Pen(_item.GridColor,1), list[0], y, x, y);
                _top_line = false;
            }
            foreach (int p in list)
                g.DrawLine(new Pen(_item.GridColor, 1), p, y, p, y + height);
            y += height;
            for (int i = 0; i < list2.Count / 2; i++)
                g.DrawLine(new Pen(_item.GridColor, 1), list2[i * 2], y, list2[i * 2 + 1], y);
            // Leaves one pixel for the horizontal grid line drawn just above.
            y++;
        }
        /// <summary>
        /// Paints the current page. The caption comes first, then every locked row, then scrollable
        /// rows from _row_index until y reaches the control height.
        /// </summary>
        public void DrawToDC(GDIDC dc)
        {
            if (_item == null) return;
            if (Rows.Count < 1) return;
            Graphics g = Graphics.FromHdc(dc.hDC);
            // The black clear and the 2-pixel start of y form the page background and top margin.
            g.Clear(Color.Black);
            y = 2;
            PageRow = 0;
            PageCol = 0;
            _current_row = _row_index;
            if (_item.DisplayCaption)
            {
                Font _font = BindItem.GetFont(_item.CaptionFont);
                g.DrawString(_item.Caption, _font, new SolidBrush(_item.CaptionColor),
                    new Rectangle(4, y, this.Width - 8, _font.Height));
                y += _font.Height + 2;
            }
            _top_line = true;
            for (int i = 0; i < _item.LockRow; i++)
                DrawRow(g, Width, Rows[i]);
            while (_current_row < this.RowCount && y < this.Height)
            {
                int prev=y;
                DrawRow(g, Width, Rows[_current_row]);
                // The row ran past the bottom edge. Its area is overpainted with the background
                // colour and _current_row is not advanced, so this row opens the next page.
                if (y >= this.Height)
                {
                    g.DrawLine(Pens.White, 2, prev, x, prev);
                    g.FillRectangle(new SolidBrush(_item.BgColor), new Rectangle(0, prev, this.Width, y-prev));
                    break;
                }
                _current_row++;
                PageRow++;
            }
            g.Dispose();
        }

        /// <summary>
        /// 如果有下一页返回False
        /// </summary>
        /// <returns></returns>
        public bool NextPage()
        {
            // Columns are paged before rows. While columns remain, the next page shows the next
            // column band of the same rows. For example, if columns 1 to 4 fit after locked column
            // 0, the next page starts at column 5.
            if (_current_column < this.ColumnCount)
            {
                _column_inex = _current_column;
                PageCol = 0;
            }
            else if (_current_row < this.RowCount)
            {
                // All columns are done, so the next page moves down to the first undrawn row and
                // goes back to the first scrollable column.
                _row_index = _current_row;
                _column_inex = _item.LockColumn;
                PageRow = 0;

            }
            else
                return true;
            return false;
        }
        /// <summary>
        /// 根据表格获取宽度
        /// </summary>
        public void GetWidths()
        {
            // Replaces the stored widths with the grid's current column widths, in column order.
            _item.Widths.Clear();
            foreach (DataGridViewColumn c in Columns)
                _item.Widths.Add(c.Width);
        }
        /// <summary>
        /// 根据表格获取高度
        /// </summary>
        public void GetHeights()
        {
            _item.Heights.Clear();
            foreach (DataGridViewRow c in Rows)
                _item.Heights.Add(c.Height);

        }
        /// <summary>
        /// 根据行取文本
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetRowText(int index)
        {
            // Each cell is written as its value, followed by style tags and a closing '|'. For
            // example, "Total" in red, right-aligned, gives "Total|<CFFFF0000>|<A64>|". An empty
            // cell gives just "|".
            StringBuilder sb = new StringBuilder();
            foreach (DataGridViewCell cell in this.Rows[index].Cells)
            {
                // Style tags are written only for cells that have a value or a Tag, so the styling
                // of an empty, untagged cell is not written out.
                if (cell.Value != null || cell.Tag != null)
                {
                    if (cell.Value != null)
                        sb.Append(cell.Value.ToString());
                    // Font and colour tags are written only when they differ from the table
                    // defaults. Colours are written as hexadecimal ARGB.
                    if (cell.Style.Font != null && !cell.Style.Font.Equals(this.DefaultCellStyle.Font))
                        sb.Append(string.Format("|<F{0}>", BindItem.GetFontText(cell.Style.Font, cell.Style.ForeColor)));
                    if (!cell.Style.ForeColor.IsEmpty && cell.Style.ForeColor != DefaultCellStyle.ForeColor)
                        sb.Append(string.Format("|<C{0:X}>", cell.Style.ForeColor.ToArgb()));
                    if (!cell.Style.BackColor.IsEmpty && cell.Style.BackColor != DefaultCellStyle.BackColor)
                        sb.Append(string.Format("|<B{0:X}>", cell.Style.BackColor.ToArgb()));
                    if (cell.Style.Alignment != DataGridViewContentAlignment.NotSet)
                        sb.Append(string.Format("|<A{0}>", (int)cell.Style.Alignment));
                    if (cell.Tag != null)
                    {
                        // Unboxing copies the struct, so refreshing the anchor's text here changes
                        // only the written string, not the Tag.
                        HbCell hc = (HbCell)cell.Tag;
                        if (hc.col == 0 && hc.row == 0)
                        {
                            if (cell.Value != null)
                                hc.text = cell.Value.ToString();
                            else
                                hc.text = "";
                        }
                        // The merge text goes last, so commas inside it are rejoined when the row
                        // is read back.
                        if (hc.cols > 0)
                            sb.Append(string.Format("|<X{0},{1},{2},{3},{4}>", hc.cols, hc.rows, hc.col, hc.row, hc.text));
                    }
                }
                sb.Append('|');
            }
            return sb.ToString();
        }
        /// <summary>
        /// 根据文本设置行
        /// </summary>
        /// <param name="index"></param>
        /// <param name="text"></param>
        public void SetRowText(int index, string text)
        {
            if (text == null) return;
            // Each '|' separates cells; a piece of the form <F...>, <C...>, <B...>, <A...> or
            // <X...> is a tag that applies to the cell read most recently, and any other piece,
            // including an empty one or cell text such as "<5", moves on to the next column. Tags
            // found before the first cell are ignored because cell is still
            // null.
            String[] __list = text.Split('|');
            int _pos = 0;
            DataGridViewCell cell = null;
            foreach (String s in __list)
            {
                // A piece counts as a tag only if it has at least three characters, is wrapped in
                // angle brackets and has F, C, B, A or X as its second character.
                if (s.Length > 2 && s[0] == '<' && s[s.Length - 1] == '>' && "FCBAX".IndexOf(s[1]) >= 0)
                {
                    if (cell != null)
                    {
                        // Hexadecimal ARGB written by GetRowText parses back to the same int,
                        // including negative values such as FFFF0000, so colours round-trip.
                        if (s[1] == 'C')
                            cell.Style.ForeColor = Color.FromArgb(
                                int.Parse(s.Substring(2, s.Length - 3),
                                System.Globalization.NumberStyles.AllowHexSpecifier));
                        else if (s[1] == 'F')
                            cell.Style.Font = BindItem.GetFont(s.Substring(2, s.Length - 3));
                        else if (s[1] == 'B')
                            cell.Style.BackColor = Color.FromArgb(
                                int.Parse(s.Substring(2, s.Length - 3),
                                System.Globalization.NumberStyles.AllowHexSpecifier));
                        else if (s[1] == 'A')
                            cell.Style.Alignment = (DataGridViewContentAlignment)int.Parse(s.Substring(2, s.Length - 3));
                        else if (s[1] == 'X')
                        {
                            // Strips "<X" and ">". The first four fields are cols, rows, col and
                            // row, and all remaining fields are joined with commas to form the
                            // text.
                            string ss = s.Substring(2);
                            ss = ss.Substring(0, ss.Length - 1);
                            string[] ext_list = ss.Split(',');
                            HbCell hc;
                            hc.cols = int.Parse(ext_list[0]);
                            hc.rows = int.Parse(ext_list[1]);
                            hc.col = int.Parse(ext_list[2]);
                            hc.row = int.Parse(ext_list[3]);
                            // Only the anchor of a span larger than one cell sets ColumnSpan and
                            // RowSpan.
                            if (hc.col == 0 && hc.row == 0)
                            {
                                if (hc.cols > 1 || hc.rows > 1)
                                {
                                    (cell as DataGridViewTextBoxCellEx).ColumnSpan = hc.cols;
                                    (cell as DataGridViewTextBoxCellEx).RowSpan = hc.rows;
                                }
                            }
                            hc.text = "";
                            for (int i = 4; i < ext_list.Length; i++)
                            {
                                if (i > 4)
                                    hc.text += ",";
                                hc.text += ext_list[i];
                            }
                            cell.Tag = hc;
                            // Every member of the span gets the Tag and shows the merged text as
                            // its value.
                            cell.Value = hc.text;
                        }
                    }
                }
                else
                {
                    // Extra cell pieces beyond the column count end parsing, so any tags after
                    // them are dropped.
                    if (_pos == this.ColumnCount) return;
                    cell = this.Rows[index].Cells[_pos];
                    // An empty piece leaves the existing value unchanged rather than clearing it.
                    if (s.Length > 0)
                        cell.Value = s;
                    _pos++;
                }
            }
        }
        /// <summary>
        /// 根据_item刷新
        /// </summary>
        public void RefreshItem()
        {
            char a = 'A';
            width_changing = true;
            // Columns are rebuilt from the stored widths and named with successive letters
            // starting at A.
            this.Columns.Clear();
            if (_item.Widths != null)
            {
                for (int i = 0; i < _item.Widths.Count; i++)
                {
                    this.Columns.Add(new DataGridViewColumn(new DataGridViewTextBoxCellEx()));
                    this.Columns[i].Name = string.Format("{0}", a++);
                    this.Columns[i].Width = _item.Widths[i];
                }
            }
            if (_item.Rows.Count > 0)
            {
                // Heights must have at least as many entries as Rows, because each row's height is
                // read by the same index.
                this.RowCount = _item.Rows.Count;
                for (int i = 0; i < _item.Rows.Count; i++)
                {
                    SetRowText(i, _item.Rows[i]);
                    Rows[i].Height = _item.Heights[i];
                }
            }
            width_changing = false;
            BackgroundColor = _item.BgColor;
            DefaultCellStyle.BackColor = _item.BgColor;
            // Paging restarts just past the locked rows and columns, because DrawToDC and DrawRow
            // always draw those first.
            _row_index = _item.LockRow;
            _column_inex = _item.LockColumn;
        }
        #endregion 函数

    }
}
