using System;
using System.Drawing;
using System.Windows.Forms;

namespace CallaFen
{
    /// <summary>
    /// 可合并的表格单元：左上角的单元带 ColumnSpan/RowSpan，被它盖住的单元以 OwnerCell 指向它。
    /// 合并区由左上角单元一次画满，被盖住的单元不画。
    /// </summary>
    public class DataGridViewTextBoxCellEx : DataGridViewTextBoxCell
    {
        /// <summary>
        /// A span of 1 is the minimum. A cell with both spans at 1 and no owner paints as an
        /// ordinary cell.
        /// </summary>
        private int _columnSpan = 1;
        private int _rowSpan = 1;
        private DataGridViewTextBoxCellEx _owner;

        public int ColumnSpan
        {
            get { return _columnSpan; }
            set { SetSpan(value, _rowSpan); }
        }

        public int RowSpan
        {
            get { return _rowSpan; }
            set { SetSpan(_columnSpan, value); }
        }

        public DataGridViewTextBoxCellEx OwnerCell
        {
            get { return _owner; }
            private set { _owner = value; }
        }

        /// <summary>
        /// A copy claims no merge and points to no owner, so cloned cells never take part in
        /// another cell's merge.
        /// </summary>
        public override object Clone()
        {
            DataGridViewTextBoxCellEx c = (DataGridViewTextBoxCellEx)base.Clone();
            c._columnSpan = 1;
            c._rowSpan = 1;
            c._owner = null;
            return c;
        }

        /// <summary>
        /// 先放开原来盖住的单元，再把新范围内的单元指向自己
        /// </summary>
        private void SetSpan(int cols, int rows)
        {
            // Zero or negative spans are raised to 1.
            if (cols < 1) cols = 1;
            if (rows < 1) rows = 1;
            DataGridView dgv = DataGridView;
            // Outside a grid only the numbers are stored. Covered cells are marked by a later span
            // change made while in a grid.
            if (dgv == null || RowIndex < 0)
            {
                _columnSpan = cols;
                _rowSpan = rows;
                return;
            }
            // Only cells owned by this cell are released, so cells claimed by another merge keep
            // their owner. Releasing before resizing clears cells that fall outside the new range.
            ForEachCovered(delegate (DataGridViewTextBoxCellEx c) { if (c._owner == this) c._owner = null; });
            _columnSpan = cols;
            _rowSpan = rows;
            ForEachCovered(delegate (DataGridViewTextBoxCellEx c) { c._owner = this; });
            dgv.Invalidate();
        }

        private void ForEachCovered(Action<DataGridViewTextBoxCellEx> act)
        {
            DataGridView dgv = DataGridView;
            // The range is cut at the grid edge, so a span past the last row or column covers only
            // existing cells.
            for (int r = RowIndex; r < RowIndex + _rowSpan && r < dgv.RowCount; r++)
            {
                for (int c = ColumnIndex; c < ColumnIndex + _columnSpan && c < dgv.ColumnCount; c++)
                {
                    // The top-left cell is skipped, so a cell is never its own owner.
                    if (r == RowIndex && c == ColumnIndex)
                        continue;
                    // Cells of other types inside the range are left alone and still paint
                    // themselves.
                    DataGridViewTextBoxCellEx cell = dgv[c, r] as DataGridViewTextBoxCellEx;
                    if (cell != null)
                        act(cell);
                }
            }
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {
            DataGridView dgv = DataGridView;
            if (_owner != null && dgv != null)
            {
                // 被盖住的单元：由主单元画整个合并区
                DataGridViewTextBoxCellEx o = _owner;
                Rectangle ob = MergedBounds(o);
                Rectangle own = dgv.GetCellDisplayRectangle(ColumnIndex, rowIndex, false);
                // The merged rectangle is in grid display coordinates. The offset moves it into
                // the coordinate space of cellBounds. For example, display X 120 with cellBounds X
                // 0 shifts it by -120.
                ob.Offset(cellBounds.X - own.X, cellBounds.Y - own.Y);
                // Each covered cell paints only its own slice, clipped to cellBounds, using the
                // owner's style and value. Together the slices make up the whole merged area.
                PaintMerged(o, graphics, ob, cellBounds);
                return;
            }
            if ((_columnSpan > 1 || _rowSpan > 1) && dgv != null)
            {
                Rectangle mb = MergedBounds(this);
                Rectangle own = dgv.GetCellDisplayRectangle(ColumnIndex, rowIndex, false);
                mb.Offset(cellBounds.X - own.X, cellBounds.Y - own.Y);
                PaintMerged(this, graphics, mb, cellBounds);
                return;
            }
            // Mono 的单元格在文字高过单元格时整段不画；文字由这里自己画（超出部分裁掉）
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText,
                cellStyle, advancedBorderStyle, paintParts & ~DataGridViewPaintParts.ContentForeground);
            // Skipped while editing, because the editing control shows the text.
            if ((paintParts & DataGridViewPaintParts.ContentForeground) != 0 && !IsInEditMode)
            {
                Region old = graphics.Clip;
                // Intersected with the existing clip, so text taller than the cell is cut at the
                // cell edge.
                graphics.SetClip(cellBounds, System.Drawing.Drawing2D.CombineMode.Intersect);
                // 2 px of padding on each side, and 1 px left clear at the bottom for the grid
                // line.
                Rectangle tb = new Rectangle(cellBounds.X + 2, cellBounds.Y, cellBounds.Width - 4, cellBounds.Height - 1);
                DrawCellText(graphics, formattedValue == null ? "" : formattedValue.ToString(), cellStyle, tb,
                    (cellState & DataGridViewElementStates.Selected) != 0);
                graphics.Clip = old;
            }
        }

        private static void DrawCellText(Graphics g, string text, DataGridViewCellStyle st, Rectangle r, bool sel)
        {
            // Text is always wrapped and vertically centered. Alignments other than center and
            // right fall back to left.
            TextFormatFlags f = TextFormatFlags.WordBreak | TextFormatFlags.VerticalCenter;
            if (st.Alignment == DataGridViewContentAlignment.MiddleCenter || st.Alignment == DataGridViewContentAlignment.TopCenter
                || st.Alignment == DataGridViewContentAlignment.BottomCenter)
                f |= TextFormatFlags.HorizontalCenter;
            else if (st.Alignment == DataGridViewContentAlignment.MiddleRight || st.Alignment == DataGridViewContentAlignment.TopRight
                || st.Alignment == DataGridViewContentAlignment.BottomRight)
                f |= TextFormatFlags.Right;
            TextRenderer.DrawText(g, text, st.Font, r, sel ? st.SelectionForeColor : st.ForeColor, f);
        }

        private static Rectangle MergedBounds(DataGridViewTextBoxCellEx o)
        {
            DataGridView dgv = o.DataGridView;
            Rectangle first = dgv.GetCellDisplayRectangle(o.ColumnIndex, o.RowIndex, false);
            int w = 0, h = 0;
            // Sums column widths. For example, a span of 2 over widths 100 and 80 gives 180.
            for (int c = o.ColumnIndex; c < o.ColumnIndex + o._columnSpan && c < dgv.ColumnCount; c++)
                w += dgv.Columns[c].Width;
            for (int r = o.RowIndex; r < o.RowIndex + o._rowSpan && r < dgv.RowCount; r++)
                h += dgv.Rows[r].Height;
            return new Rectangle(first.X, first.Y, w, h);
        }

        private static void PaintMerged(DataGridViewTextBoxCellEx o, Graphics g, Rectangle mb, Rectangle clip)
        {
            DataGridView dgv = o.DataGridView;
            DataGridViewCellStyle st = o.InheritedStyle;
            bool sel = o.Selected;
            Region old = g.Clip;
            g.SetClip(clip);
            using (SolidBrush bg = new SolidBrush(sel ? st.SelectionBackColor : st.BackColor))
                g.FillRectangle(bg, mb);
            using (Pen p = new Pen(dgv.GridColor))
                g.DrawRectangle(p, mb.X - 1, mb.Y - 1, mb.Width, mb.Height);
            DrawCellText(g, o.Value == null ? "" : o.Value.ToString(), st, mb, sel);
            g.Clip = old;
        }
    }
}
