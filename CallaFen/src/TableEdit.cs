/*
 * Edits a table item through a form that holds a settings panel and a grid (myTable1). The
 * constructor hands the grid to the TableItemItem, fills the effect list and binds the panel's
 * controls to the item. From then on the handlers keep the item in step with the grid: after a
 * content, merge or format change they rewrite entries of item.Rows from MyTable.GetRowText, and
 * after adding or removing a row or column they call GetHeights or GetWidths. A merged area has an
 * owner cell whose RowSpan and ColumnSpan cover it. The font, colour and alignment handlers find
 * that owner through OwnerCell or the spans and apply the change to every cell in the area.
 * Closing the form ends any open cell edit before it unbinds the item.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace CallaFen
{
    public partial class TableEdit : Form
    {

        /// <summary>
        /// The table item being edited. item.Rows holds one text entry per grid row, and the
        /// handlers write to it by grid row index, so its length has to follow the grid's row
        /// count.
        /// </summary>
        TableItemItem item;
        
        public TableEdit(TableItemItem the_item)
        {
            InitializeComponent();

            item = the_item;
            item.SetTable(myTable1);

            //绑定出现效果
            Table_EffectName.Items.Add(ZjStr.str_Eff_Suiji);
            // The two fixed choices go in first, so names from Effect.Effects start at index 2 in
            // the combo box.
            Table_EffectName.Items.Add(ZjStr.str_Eff_Jingzhi);
            foreach(KeyValuePair<string,Type> ke in Effect.Effects)
            {
                Table_EffectName.Items.Add(ke.Key);
            }

            //注意控件必须放在Table_Panel中，不能放在Form里面，否则就绑定失败了。
            item.Bind(new List<Panel> { Table_Panel });

        }

        private void TableEdit_SizeChanged(object sender, EventArgs e)
        {
            // Puts the grid directly below the settings panel. Its height is the client height
            // less 55, so a client height of 400 gives a 345-pixel grid.
            this.myTable1.Top = this.Table_Panel.Height;
            this.myTable1.Height = this.ClientSize.Height - 55;
        }

        //添加行
        private void AddRowButton_Click(object sender, EventArgs e)
        {
            // The grid row is added before item.Rows grows. A CellValueChanged raised between the
            // two steps is ignored by that handler's row-count check.
            this.myTable1.Rows.Add();
            item.Rows.Add("");
            this.myTable1.GetHeights();
        }

        //编辑表单元格时，应当全选中所有的合并列
        private void myTable1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Skips rows that item.Rows has no entry for yet, so the index below stays in range.
            if (e.RowIndex >= item.Rows.Count)
            {
                return;
            }
            // Every cell is cast to DataGridViewTextBoxCellEx, which holds because columns are
            // created with that cell type.
            DataGridViewTextBoxCellEx cellEx_this = (DataGridViewTextBoxCellEx)myTable1[e.ColumnIndex, e.RowIndex];
            DataGridViewTextBoxCellEx cellEx_owner = null;
            // A covered cell takes its OwnerCell, and a cell with a span above 1 is its own owner.
            // A plain cell leaves the owner null, so nothing is copied and only its row text is
            // rewritten.
            if (cellEx_this.OwnerCell != null)
            {
                cellEx_owner = cellEx_this.OwnerCell;
            }
            else if (cellEx_this.ColumnSpan > 1 || cellEx_this.RowSpan > 1)
            {
                cellEx_owner = cellEx_this;
            }
            if (cellEx_owner != null)
            {
                //所有者单元格有值
                for (int rows = cellEx_owner.RowIndex; rows < cellEx_owner.RowIndex + cellEx_owner.RowSpan; rows++)
                {
                    for (int cols = cellEx_owner.ColumnIndex; cols < cellEx_owner.ColumnIndex + cellEx_owner.ColumnSpan; cols++)
                    {
                        DataGridViewTextBoxCellEx cellEx = myTable1[cols, rows] as DataGridViewTextBoxCellEx;
                        // Only cells that carry a merge record in Tag get the owner's text. The
                        // owner itself is skipped.
                        if (cellEx != cellEx_owner && cellEx.Tag != null)
                        {
                            MyTable.HbCell xx = (MyTable.HbCell)(cellEx.Tag);
                            // A null owner value becomes an empty string.
                            xx.text = cellEx_owner.Value != null ? cellEx_owner.Value.ToString() : "";
                            cellEx.Tag = xx;
                        }

                    }
                }
            }
            //Format
            item.Rows[e.RowIndex] = myTable1.GetRowText(e.RowIndex);
        }

        //进入单元格，进行绑定
        private void myTable1_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            //单元格字体
            DataGridViewCell cell = ((DataGridView)sender).Rows[e.RowIndex].Cells[e.ColumnIndex];
            if (cell != null)
            {
                // A cell with no font of its own shows the grid's default font, and an empty
                // ForeColor falls back to the default colour.
                Font ft = cell.Style.Font == null ? this.myTable1.DefaultCellStyle.Font : cell.Style.Font;
                Color cl = cell.Style.ForeColor.IsEmpty ? this.myTable1.DefaultCellStyle.ForeColor : cell.Style.ForeColor;
                this.Table_TextFont.FontText = BindItem.GetFontText(ft,cl);
            }
        }

        private void Table_TextFont_OnFontTextChanged(object sender, EventArgs e)
        {
            // Sets only the font, not the colour, on the selected cells. It then rewrites
            // item.Rows for every grid row.
            if (this.myTable1.SelectedCells.Count > 0)
            {
                foreach (DataGridViewCell cell in this.myTable1.SelectedCells)
                {
                    cell.Style.Font = BindItem.GetFont(this.Table_TextFont.FontText);
                }
                //Format
                for (int rows = 0; rows < this.myTable1.Rows.Count; ++rows )
                {
                    item.Rows[rows] = this.myTable1.GetRowText(rows);
                }
            }
        }

        //表格宽度发送改变时，应当更新绑定的宽度序列
        private void myTable1_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            // While MyTable's width_changing flag is set, width changes are not read back, so
            // GetWidths is not re-run in the middle of that change.
            if (this.myTable1.width_changing == true)
            {
                return;
            }
            
            this.myTable1.GetWidths();
        }

        private void TableEdit_FormClosed(object sender, FormClosedEventArgs e)
        {
            //强制结束编辑
            this.Table_Caption.Focus();
            // Moving focus to the caption box and then back to the grid ends a cell edit that is
            // still open. The value is committed through CellValueChanged before Unbind runs.
            this.myTable1.Focus();

            //解除绑定
            item.Unbind();
        }

        //添加列
        private void AddColumnButton_Click(object sender, EventArgs e)
        {
            // Each new column is named by a letter offset from 'A' by the current column count:
            // with 3 columns the new one is "D".
            char c = 'A';
            c += (char)(this.myTable1.Columns.Count);
            // The new column uses DataGridViewTextBoxCellEx as its template, which the casts in
            // the other handlers depend on.
            DataGridViewTextBoxCellEx cellEx = new DataGridViewTextBoxCellEx();
            this.myTable1.Columns.Add(new DataGridViewColumn(cellEx));
            this.myTable1.Columns[this.myTable1.ColumnCount - 1].Name = String.Format("{0}", c);

            for (int rows = 0; rows < this.myTable1.Rows.Count; ++rows)
            {
                // Each row gains a cell, so every row's text is rebuilt.
                item.Rows[rows] = this.myTable1.GetRowText(rows);
            }

            this.myTable1.GetWidths();
            
            
        }

        private void RemoveRowButton_Click(object sender, EventArgs e)
        {
            // With no current row there is nothing to remove.
            if (this.myTable1.CurrentRow == null)
            {
                return;
            }
            this.myTable1.Rows.RemoveAt(this.myTable1.CurrentRow.Index);

            //Format
            item.Rows.Clear();
            // item.Rows was just cleared. It is rebuilt here with one empty entry per remaining
            // grid row, each then overwritten, so its length matches the grid after the removal.
            for (int rows = 0; rows < this.myTable1.Rows.Count; ++rows)
            {
                item.Rows.Add("");
                item.Rows[rows] = this.myTable1.GetRowText(rows);
            }
            this.myTable1.GetHeights();
        }

        private void RemoveColumnButton_Click(object sender, EventArgs e)
        {
            if (this.myTable1.CurrentCell == null)
            {
                return;
            }
            // Removes the column of the current cell, not every selected column.
            this.myTable1.Columns.RemoveAt(this.myTable1.CurrentCell.ColumnIndex);

            //Format
            for (int rows = 0; rows < item.Rows.Count; ++rows)
            {
                // Row texts are rebuilt because every row has lost a cell.
                item.Rows[rows] = this.myTable1.GetRowText(rows);
            }

            this.myTable1.GetWidths();
        }

        private void Table_TextFont_OnFontTextChanged_1(object sender, EventArgs e)
        {
            if (this.myTable1 != null && this.myTable1.SelectedCells.Count > 0)
            {
                // Each selected cell is cast in the foreach, so all selected cells must be
                // DataGridViewTextBoxCellEx.
                foreach (DataGridViewTextBoxCellEx cell in this.myTable1.SelectedCells)
                {
                    DataGridViewTextBoxCellEx cellEx_Owner = null;

                    // Spans are checked first, so a selected owner is used directly. Only a cell
                    // without spans looks up its OwnerCell.
                    if (cell.RowSpan > 1 || cell.ColumnSpan > 1)
                    {
                        cellEx_Owner = cell;
                    }
                    else if(cell.OwnerCell != null)
                    {
                        cellEx_Owner = cell.OwnerCell; 
                    }
                    
                    //有所有者的情况
                    if(cellEx_Owner != null)
                    {
                        // The owner gets the colour and font first. The loop then applies them to
                        // the other cells of the area.
                        cellEx_Owner.Style.ForeColor = BindItem.GetFontColor(this.Table_TextFont.FontText);
                        cellEx_Owner.Style.Font = BindItem.GetFont(this.Table_TextFont.FontText);

                        //处理范围内的所有单元格
                        for (int rows = cellEx_Owner.RowIndex; rows < cellEx_Owner.RowIndex + cellEx_Owner.RowSpan; rows++)
                        {
                            for (int cols = cellEx_Owner.ColumnIndex; cols < cellEx_Owner.ColumnIndex + cellEx_Owner.ColumnSpan; cols++)
                            {
                                DataGridViewTextBoxCellEx cellEx = (DataGridViewTextBoxCellEx)myTable1[cols, rows];
                                if (cellEx != cellEx_Owner)
                                {
                                    cellEx.Style.ForeColor = BindItem.GetFontColor(this.Table_TextFont.FontText);
                                    cellEx.Style.Font = BindItem.GetFont(this.Table_TextFont.FontText);
                                }
                                
                            }
                        }

                        
                    }
                    else//无所有者的情况
                    {
                        cell.Style.ForeColor = BindItem.GetFontColor(this.Table_TextFont.FontText);
                        cell.Style.Font = BindItem.GetFont(this.Table_TextFont.FontText);
                    }
                }
                //Format
                for (int rows = 0; rows < item.Rows.Count; ++rows)
                {
                    // Row texts are rebuilt after the styles change.
                    item.Rows[rows] = this.myTable1.GetRowText(rows);
                }
            }
        }

        private void Table_CaptionFont_OnFontTextChanged(object sender, EventArgs e)
        {
            // The font text is stored as is, and the colour is read from the same text for
            // CaptionColor.
            item.CaptionFont = this.Table_CaptionFont.FontText;
            item.CaptionColor = BindItem.GetFontColor(this.Table_CaptionFont.FontText);
        }

        //表格高度发生改变时，应当更新绑定的高度序列
        private void myTable1_RowHeightChanged(object sender, DataGridViewRowEventArgs e)
        {
            // The same width_changing flag also guards row heights.
            if (this.myTable1.width_changing == true)
            {
                return;
            }
            this.myTable1.GetHeights();
        }

        private void myTable1_SelectionChanged(object sender, EventArgs e)
        {
            //实现合并按钮的锁定功能
            if (this.myTable1.SelectedCells.Count > 1)
            {
                // Merging needs at least two selected cells.
                this.btnCellsMerge.Enabled = true;
            }
            else
            {
                this.btnCellsMerge.Enabled = false;
            }
            
            //如果只选了一个点，那么便把颜色现在到该颜色上面去
            if (this.myTable1.SelectedCells.Count == 1)
            {
                // With a single cell selected, the colour button shows that cell's BackColor.
                DataGridViewCell cell = this.myTable1.SelectedCells[0];
                this.colorButton1.Color = cell.Style.BackColor;
            }
        }

        private void myTable1_CellStateChanged(object sender, DataGridViewCellStateChangedEventArgs e)
        {

        }

        private void btnCellsMerge_Click(object sender, EventArgs e)
        {
            // left and top are a cell's offset inside the selection. cols and rows give the size
            // of the merged area.
            int left = 0; int top = 0; int cols = 0; int rows = 0;
            object objText = "";

            //计算列数
            for (int row = 0; row < this.myTable1.RowCount; ++row)
            {
                // First pass: cols counts the selected cells in the first row that has any, and
                // rows counts the rows that hold a selected cell.
                bool ia = false;
                for (int col = 0; col < this.myTable1.ColumnCount; ++col)
                {
                    DataGridViewCell cell = this.myTable1[col, row];
                    if (this.myTable1.SelectedCells.Contains(cell))
                    {
                        ia = true;
                        // Once a row has been counted, a later row stops at its first selected
                        // cell. For a selection of rows 1–2 and columns 0–2, this gives cols 3 and
                        // rows 2. The selection is assumed to be a rectangle.
                        if (rows != 0) break;
                        cols++;
                    }
                }
                if (ia) rows++;
            }

            DataGridViewTextBoxCellEx cellEx_owner = null;
            
            //处理
            for (int row = 0; row < this.myTable1.RowCount; ++row)
            {
                bool ia = false;
                for (int col = 0; col < this.myTable1.ColumnCount; ++col)
                {
                    // Second pass: the selected cells are visited row by row, left to right.
                    DataGridViewTextBoxCellEx cellEx = (DataGridViewTextBoxCellEx)this.myTable1[col, row];
                    if (this.myTable1.SelectedCells.Contains(cellEx))
                    {
                        ia = true;

                        // Each selected cell gets a merge record holding the area size and its own
                        // offset in the area.
                        MyTable.HbCell xx = new MyTable.HbCell();
                        xx.cols = cols; xx.rows = rows;
                        xx.col = left; xx.row = top;
                        
                        // The top-left selected cell becomes the owner. Its spans cover the area,
                        // and its value is the merged text.
                        if (left == 0 && top == 0)
                        {
                            objText = cellEx.Value != null ? cellEx.Value.ToString() : "";
                            cellEx.ColumnSpan = cols;
                            cellEx.RowSpan = rows;
                            cellEx_owner = cellEx;
                        }
                        else
                        {
                            // If the owner is empty, the first later cell with a value supplies
                            // the text, and the owner takes that value.
                            if (((string)objText) == "" && cellEx.Value != null)
                            {
                                objText = cellEx.Value.ToString();
                                cellEx_owner.Value = objText;
                            }
                        }
                        xx.text = ((string)objText);
                        cellEx.Tag = xx;
                        left++;
                    }
                }
                // The column offset restarts on each row, and the row offset grows only for rows
                // that held a selected cell.
                left = 0;
                if (ia) top++;
            }

            //Format
            for (int rows2 = 0; rows2 < this.myTable1.Rows.Count; ++rows2)
            {
                // Row texts are rebuilt so the new merge records are included.
                item.Rows[rows2] = this.myTable1.GetRowText(rows2);
            }
            
        }

        private void btnCellsUnmerge_Click(object sender, EventArgs e)
        {
            if (this.myTable1 != null && this.myTable1.SelectedCells.Count > 0)
            {
                foreach (DataGridViewTextBoxCellEx cell in this.myTable1.SelectedCells)
                {


                    DataGridViewTextBoxCellEx cellEx_Owner = null;

                    // An owner is found the same way as in the style handlers, spans first and
                    // then OwnerCell.
                    if (cell.RowSpan > 1 || cell.ColumnSpan > 1)
                    {
                        cellEx_Owner = cell;
                    }
                    else if (cell.OwnerCell != null)
                    {
                        cellEx_Owner = cell.OwnerCell;
                    }

                    //有所有者的情况
                    if (cellEx_Owner != null)
                    {
                        //处理范围内的所有单元格
                        for (int rows = cellEx_Owner.RowIndex; rows < cellEx_Owner.RowIndex + cellEx_Owner.RowSpan; rows++)
                        {
                            for (int cols = cellEx_Owner.ColumnIndex; cols < cellEx_Owner.ColumnIndex + cellEx_Owner.ColumnSpan; cols++)
                            {
                                DataGridViewTextBoxCellEx cellEx = (DataGridViewTextBoxCellEx)myTable1[cols, rows];
                                // Tag is cleared for every cell in the area, the owner included.
                                // The spans are reset only after this loop, because the loop
                                // bounds read them.
                                cellEx.Tag = null;
                            }
                        }
                        //所有者复原
                        cellEx_Owner.ColumnSpan = 1;
                        cellEx_Owner.RowSpan = 1;
                    }
                }
                //Format
                for (int rows = 0; rows < item.Rows.Count; ++rows)
                {
                    // Row texts are rebuilt without the merge records.
                    item.Rows[rows] = this.myTable1.GetRowText(rows);
                }
            }
            
        }

        private void colorButton1_Click(object sender, EventArgs e)
        {
            
        }

        private void btnCellAlignL_Click(object sender, EventArgs e)
        {
            // All three alignment buttons share this handler. Each one's Tag must be a numeric
            // string, or int.Parse throws.
            ToolStripButton tsb = (ToolStripButton)sender;
            if (tsb == null || this.myTable1 == null || this.myTable1.SelectedCells.Count < 1)
            {
                return;
            }
            int level = int.Parse((string)tsb.Tag);
            DataGridViewContentAlignment align;
            // Tag 3 gives right alignment, 2 gives centre, and any other number gives left.
            if (level == 3)
            {
                align = DataGridViewContentAlignment.MiddleRight;
            }
            else if (level == 2)
            {
                align = DataGridViewContentAlignment.MiddleCenter;
            }
            else
            {
                align = DataGridViewContentAlignment.MiddleLeft;
            }
            foreach (DataGridViewTextBoxCellEx cell in this.myTable1.SelectedCells)
            {
                DataGridViewTextBoxCellEx cellEx_Owner = null;

                if (cell.RowSpan > 1 || cell.ColumnSpan > 1)
                {
                    cellEx_Owner = cell;
                }
                else if (cell.OwnerCell != null)
                {
                    cellEx_Owner = cell.OwnerCell;
                }

                //有所有者的情况
                if (cellEx_Owner != null)
                {
                    // A merged area is aligned through its owner and all the cells it covers.
                    cellEx_Owner.Style.Alignment = align;

                    //处理范围内的所有单元格
                    for (int rows = cellEx_Owner.RowIndex; rows < cellEx_Owner.RowIndex + cellEx_Owner.RowSpan; rows++)
                    {
                        for (int cols = cellEx_Owner.ColumnIndex; cols < cellEx_Owner.ColumnIndex + cellEx_Owner.ColumnSpan; cols++)
                        {
                            DataGridViewTextBoxCellEx cellEx = (DataGridViewTextBoxCellEx)myTable1[cols, rows];
                            if (cellEx != cellEx_Owner)
                            {
                                cellEx.Style.Alignment = align;
                            }

                        }
                    }
                }
                else//无所有者的情况
                {
                    // A plain cell is aligned on its own.
                    cell.Style.Alignment = align;

                }
            }
            //更新格式
            for (int rows = 0; rows < item.Rows.Count; ++rows)
            {
                // Row texts are rebuilt after the alignment changes.
                item.Rows[rows] = this.myTable1.GetRowText(rows);
            }
        }

        private void colorButton1_Changed(object sender, EventArgs e)
        {
            // Applies the chosen background colour to the selection. A merged area is coloured as
            // a whole, the same way the font and alignment handlers treat it.
            if (this.myTable1 != null && this.myTable1.SelectedCells.Count > 0)
            {
                foreach (DataGridViewTextBoxCellEx cell in this.myTable1.SelectedCells)
                {
                    DataGridViewTextBoxCellEx cellEx_Owner = null;

                    if (cell.RowSpan > 1 || cell.ColumnSpan > 1)
                    {
                        cellEx_Owner = cell;
                    }
                    else if (cell.OwnerCell != null)
                    {
                        cellEx_Owner = cell.OwnerCell;
                    }

                    //有所有者的情况
                    if (cellEx_Owner != null)
                    {
                        // The owner is coloured first, then the other cells of its area.
                        cellEx_Owner.Style.BackColor = colorButton1.Color;

                        //处理范围内的所有单元格
                        for (int rows = cellEx_Owner.RowIndex; rows < cellEx_Owner.RowIndex + cellEx_Owner.RowSpan; rows++)
                        {
                            for (int cols = cellEx_Owner.ColumnIndex; cols < cellEx_Owner.ColumnIndex + cellEx_Owner.ColumnSpan; cols++)
                            {
                                DataGridViewTextBoxCellEx cellEx = (DataGridViewTextBoxCellEx)myTable1[cols, rows];
                                if (cellEx != cellEx_Owner)
                                {
                                    cellEx.Style.BackColor = colorButton1.Color;
                                }

                            }
                        }


                    }
                    else//无所有者的情况
                    {
                        // A plain cell is coloured on its own.
                        cell.Style.BackColor = colorButton1.Color;
                    }
                }
                //Format
                for (int rows = 0; rows < item.Rows.Count; ++rows)
                {
                    // Row texts are rebuilt after the colour change.
                    item.Rows[rows] = this.myTable1.GetRowText(rows);
                }
            }
        }
    }
}
