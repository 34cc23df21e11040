/*
 * Holds a table item's layout and colours: the column count, one string per row, column widths,
 * row heights, how many rows and columns are locked, and caption settings. SetTable binds a
 * MyTable, gives an empty item a 5×5 grid, points the table back at this item and asks it to
 * refresh. Each Color is XML-ignored and saved through a matching *Html string attribute built
 * with ColorTranslator. The BgColor and GridColor setters also push the new colour to the bound
 * table, but the Html setters only store it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace CallaFen
{
    public class TableItemItem : EffectItem
    {
        private Color _BgColor = Color.Black;
        private Color _GridColor = Color.White;
        private MyTable _table;
        /// <summary>
        /// The defaults fill only a dimension that is still empty, so an item that already has
        /// columns or rows keeps its layout. They are filled before the table is linked and
        /// refreshed, so RefreshItem runs against a populated item.
        /// </summary>
        public void SetTable(MyTable the_table)
        {
            _table = the_table;
            if (ColumnCount == 0)
            {
                // ColumnCount and Widths are set together so there is one width per column: 5
                // columns of 64 pixels each.
                ColumnCount = 5;
                
                Widths = new List<int>() { 64,64,64,64, 64 };
            }
            if (Rows.Count == 0)
            {
                for (int i = 0; i < 5; i++)
                    Rows.Add(null);
                Heights = new List<int>() { 20,20,20,20,20 };
            }
            _table._item = this;
            _table.RefreshItem();
        }
        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Color BgColor
        {
            get
            {
                return _BgColor;
            }
            set
            {
                _BgColor = value;
                // Before SetTable runs there is no table, so only the field changes; SetTable does
                // not copy the colours into the table itself.
                if(_table != null)
                    _table.BackgroundColor = _BgColor;
            }
        }
        [System.Xml.Serialization.XmlAttribute("BgColor")]
        public string BgColorHtml
        {
            get
            {
                return ColorTranslator.ToHtml(_BgColor);
            }
            set
            {
                // This writes the field directly and skips BgColor's setter, so a bound table is
                // not updated from here.
                _BgColor = ColorTranslator.FromHtml(value);
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Color GridColor
        {
            get
            {
                return _GridColor;
            }
            set
            {
                _GridColor = value;
                if (_table != null)
                    _table.GridColor = _GridColor;
            }
        }
        [System.Xml.Serialization.XmlAttribute("GridColor")]
        public string GridColorHtml
        {
            get
            {
                return ColorTranslator.ToHtml(_GridColor);
            }
            set
            {
                _GridColor = ColorTranslator.FromHtml(value);
            }
        }
        public TableItemItem()
        {
            DisplayCaption = false;
            Caption = "";
            CaptionFont = ZjStr.str_Heiti16;
            // Rows is still empty here, so the LockRow setter stores 1 whatever value it is given.
            LockRow = LockColumn = 1;
        }
        public List<string> Rows = new List<string>();
        public List<int> Widths; 
        public List<int> Heights;

        private int _LockRow;
        public int LockRow
        {
            get
            {
                return _LockRow;
            }
            set
            {
                // Values that reach past the last row fall back to 1 when set. With 5 rows, 3 is
                // kept; with 3 rows, 3 becomes 1.
                if (value >= Rows.Count)
                    _LockRow = 1;
                else
                    _LockRow = value; 
            }
        }
        private int _LockColumn;
        public int LockColumn
        {
            get
            {
                // Same rule against ColumnCount, checked when read so the order of setting does not matter.
                if (_LockColumn >= ColumnCount)
                    return 1;
                return _LockColumn;
            }
            set
            {
                _LockColumn = value; 
            }
        }
        public int ColumnCount { get; set; }
        public string Caption { get; set; }
        public bool DisplayCaption { get; set; }
        public string CaptionFont { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public Color CaptionColor { get; set; }
        [System.Xml.Serialization.XmlAttribute("CaptionColor")]
        public string CaptionColorHtml
        {
            get
            {
                return ColorTranslator.ToHtml(CaptionColor);
            }
            set
            {
                CaptionColor = ColorTranslator.FromHtml(value);
            }
        }
    }
}
