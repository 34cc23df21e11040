using System;
using System.Collections.Generic;
using System.Drawing;

namespace CallaFen
{
    /// <summary>
    /// 表格窗：依次播放若干表格项（TableItemItem），由 MyTable 绘制并分页。
    /// </summary>
    public class TableItem : PlayItem
    {
        /// <summary>
        /// -1 means nothing is selected. Open and Close keep this either inside Items or at -1.
        /// </summary>
        int Selected = -1;
        public List<TableItemItem> Items = new List<TableItemItem>();

        public TableItem()
        {
            Name = ZjStr.str_Biaogexiang;
            _Left = 0;
            _Top = 0;
            _Width = 256;
            _Height = 128;
        }

        public override void Refresh()
        {
            base.Refresh();
            // Drawing only happens with a valid selection and a created control.
            if (Selected < 0 || Selected >= Items.Count || control == null)
                return;
            MyTable table = control as MyTable;
            Items[Selected].SetParent(this);
            Items[Selected].SetTable(table);
            // When Transparent is set, the table is filled with color_key instead of the item's
            // BgColor.
            table.BackgroundColor = Transparent ? color_key : Items[Selected].BgColor;
            SaveImage();
            if (Parent != null)
                Parent.Refresh();
        }

        public override void Open()
        {
            color_key = Color.FromArgb(255, 1, 1, 1);
            if (control == null)
                control = new MyTable();
            control.Width = Width;
            control.Height = Height;
            // Open selects the first item when nothing is selected, and clears the selection when
            // the list is empty.
            if (Selected == -1 && Items.Count > 0)
                Selected = 0;
            if (Items.Count == 0)
                Selected = -1;
            if (Selected >= 0)
            {
                Refresh();
                float speed;
                // An EffectTime that does not parse falls back to speed 1.
                if (!float.TryParse(Items[Selected].EffectTime, out speed))
                    speed = 1;
                SetEffect(Items[Selected].EffectName, speed);
            }
            base.Open();
        }

        public override void Play()
        {
            // Play always restarts from the first item.
            Select(0);
            base.Play();
        }

        public override void Stop()
        {
            if (Selected >= 0 && Selected < Items.Count)
                Items[Selected].Stop();
            base.Stop();
        }

        public override void Close()
        {
            base.Close();
            Selected = -1;
            if (Parent != null)
                Parent.Refresh();
        }

        public override void Select(int index)
        {
            // A negative index is accepted and leaves nothing selected; Open then skips drawing.
            if (index >= Items.Count)
                return;
            Selected = index;
            if (Selected >= 0)
                Items[Selected].Play();
            Open();
        }

        public override void Remove()
        {
            if (Selected >= 0 && Selected < Items.Count)
            {
                Items.RemoveAt(Selected);
                Selected = -1;
                Close();
            }
        }

        public override void Up()
        {
            if (Selected > 0 && Selected < Items.Count)
            {
                TableItemItem t = Items[Selected];
                Items.RemoveAt(Selected);
                // The pre-decrement keeps Selected on the item that moved, and the same holds for
                // the pre-increment in Down.
                Items.Insert(--Selected, t);
            }
        }

        public override void Down()
        {
            if (Selected >= 0 && Selected < Items.Count - 1)
            {
                TableItemItem t = Items[Selected];
                Items.RemoveAt(Selected);
                Items.Insert(++Selected, t);
            }
        }

        /// <summary>
        /// 与文本窗相同：当前表格项翻完所有页后换下一项，一轮结束进入 Looping。
        /// </summary>
        public override void Tick()
        {
            if (Items.Count == 0 || Selected < 0)
                return;
            // Nothing advances until _process reports that the current item has finished.
            if (!_process(Items[Selected]))
                return;
            // In Binding state the same item is played again instead of moving on.
            if (state == State.Binding)
            {
                Select(Selected);
                return;
            }
            Selected++;
            if (Selected >= Items.Count)
            {
                state = State.Looping;
                // After a full round the window closes only when Parent reports complete;
                // otherwise playback wraps to the first item.
                if (Parent != null && Parent.IsComplete())
                {
                    Close();
                    return;
                }
                Selected = 0;
            }
            Select(Selected);
        }
    }
}
