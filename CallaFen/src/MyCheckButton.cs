/*
 * A button that keeps a checked state of its own, toggled by a mouse release or the space key,
 * shown through its back color and announced through a CheckedChanged event stored in the
 * control's Events list.
 */
using System;
using System.Windows.Forms;

namespace CallaFen
{
    public class MyCheckButton : Button
    {
        private bool isChecked;
        public virtual bool Checked
        {
            get
            {
                return isChecked;
            }
            set
            {
                // Assigning the current value returns early, so Checked = true on a button that is
                // already checked changes no color and raises nothing.
                if (this.Checked == value)
                    return;

                isChecked = value;
                // Checked shows as the fixed color 255,200,150, and unchecked goes back to the
                // system Control color by name.
                if (isChecked)
                    BackColor = System.Drawing.Color.FromArgb(255, 200, 150);
                else
                    BackColor = System.Drawing.Color.FromName("Control");

                UpdateButtonState();
                RaiseCheckedChanged();
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
        }


        //事件
        private static object checkedChanged;
        public event EventHandler CheckedChanged
        {
            add { Events.AddHandler(checkedChanged, value); }
            remove { Events.RemoveHandler(checkedChanged, value); }
        }

        /// <summary>
        /// The static key object is shared by all instances and identifies this event in each
        /// control's Events list.
        /// </summary>
        static MyCheckButton()
        {
            checkedChanged = new object();
        }

        public MyCheckButton()
        {
            this.isChecked = false;
        }
        public MyCheckButton(bool check)
            : this()
        {
            // This constructor stores the state directly, so an initial true neither sets the
            // checked back color nor raises CheckedChanged.
            isChecked = check;
        }
        protected virtual void UpdateButtonState()
        {
            this.Refresh();
        }
        public virtual void Toggle()
        {
            Checked = !Checked;
        }
        protected virtual void RaiseCheckedChanged()
        {
            EventHandler handler = (EventHandler)Events[checkedChanged];
            if (handler != null)
                handler(this, new EventArgs());
        }
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            // KeyData must equal Space alone, so Shift+Space does not toggle.
            if (e.KeyData == Keys.Space)
            {
                this.Toggle();
            }
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // A release of any mouse button toggles, including the right button.
            this.Toggle();
        }

    }

}
