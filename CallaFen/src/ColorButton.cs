using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CallaFen
{
    /// <summary>
    /// 取色按钮：按下弹出常用颜色、“自动”和“更多颜色...”。按钮上画出当前颜色。
    /// Color 改变时发出 ColorChanged（数据绑定用）和 Changed。
    /// </summary>
    public class ColorButton : Button
    {
        /// <summary>
        /// The menu item text comes from Color.Name, so these must stay named colors.
        /// </summary>
        private static readonly Color[] StdColors = new Color[] {
            Color.Black, Color.White, Color.Red, Color.Lime, Color.Blue, Color.Yellow,
            Color.Cyan, Color.Magenta, Color.Orange, Color.Purple, Color.Gray, Color.Silver,
            Color.Maroon, Color.Green, Color.Navy, Color.Olive };

        private Color _color = Color.Black;
        private string _automatic = "自动";
        private string _more = "更多颜色...";

        public event EventHandler Changed;
        public event EventHandler ColorChanged;

        public Color Color
        {
            get { return _color; }
            set
            {
                // Writing the same color again, for example a binding write-back, raises no events
                // and causes no repaint.
                if (_color == value)
                    return;
                _color = value;
                Invalidate();
                if (ColorChanged != null)
                    ColorChanged(this, EventArgs.Empty);
                if (Changed != null)
                    Changed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// “自动”（黑色）菜单项的标题
        /// </summary>
        [Localizable(true)]
        public string Automatic
        {
            get { return _automatic; }
            set { _automatic = value; }
        }

        /// <summary>
        /// “更多颜色”菜单项的标题
        /// </summary>
        [Localizable(true)]
        public string MoreColors
        {
            get { return _more; }
            set { _more = value; }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            ContextMenuStrip menu = new ContextMenuStrip();
            // 自动 always means black. Choosing it when the color is already black does nothing.
            menu.Items.Add(_automatic, null, delegate { Color = Color.Black; });
            foreach (Color c in StdColors)
            {
                Bitmap bmp = new Bitmap(16, 16);
                using (Graphics g = Graphics.FromImage(bmp))
                    g.Clear(c);
                // Copied into a local so each handler keeps its own color, however the foreach
                // variable is scoped.
                Color cc = c;
                ToolStripItem it = menu.Items.Add(c.Name, bmp, delegate { Color = cc; });
            }
            menu.Items.Add(_more, null, delegate
            {
                using (ColorDialog dlg = new ColorDialog())
                {
                    dlg.Color = _color;
                    dlg.FullOpen = true;
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                        Color = dlg.Color;
                }
            });
            // Disposal is posted to run after the current event finishes, so the menu is never
            // disposed from inside its own Closed event.
            menu.Closed += delegate { BeginInvoke(new MethodInvoker(menu.Dispose)); };
            // Opens directly under the button.
            menu.Show(this, new Point(0, Height));
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            // The swatch is inset 4 px on every side. A button 8 px or narrower in either
            // direction shows no swatch.
            Rectangle r = new Rectangle(4, 4, Width - 8, Height - 8);
            if (r.Width > 0 && r.Height > 0)
            {
                using (SolidBrush br = new SolidBrush(_color))
                    pevent.Graphics.FillRectangle(br, r);
                pevent.Graphics.DrawRectangle(Pens.Gray, r);
            }
        }
    }
}
