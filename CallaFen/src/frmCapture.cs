/*
 * Shows a borderless overlay over one screen so the user can pick either a window or a free
 * rectangle. On load the form installs itself as an application message filter, captures the
 * screen under the cursor into tmpBmp, and builds matching lists of visible, non-maximized window
 * handles and their rectangles. PreFilterMessage handles the mouse messages. In window mode,
 * hovering highlights the window under the pointer and a left click stores it. In rectangle mode,
 * dragging creates, resizes or moves newRect through MyMove, _set_state and _set, and the OK
 * button confirms. All painting is done straight onto the form with CreateGraphics: the screenshot
 * is dimmed with translucent grey, and the selection is redrawn undimmed with a red border. After
 * the form closes, the caller reads bCancel, destRect and destWndHandle.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace CallaFen
{
    [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
    public partial class frmCapture : System.Windows.Forms.Form, System.Windows.Forms.IMessageFilter
    {
        private const int WM_PAINT = 0x000F;
        private const int WM_ERASEBKGND = 0x0014;
        private const int WM_TIMER = 0x0113;
        private const int WM_MOUSEMOVE = 0x0200;
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONUP = 0x0202;
        private const int WM_RBUTTONUP = 0x0205;
        private const int WM_MOUSELEAVE = 0x02A3;

        /// <summary>
        /// The confirmed selection. In window mode it is relative to the top-left of the captured
        /// screen; the OK button path converts it to screen coordinates.
        /// </summary>
        public System.Drawing.Rectangle destRect = new Rectangle();
        /// <summary>
        /// True from left-button-down to left-button-up in rectangle mode; MyMove uses it to choose
        /// between hover hit-testing and dragging.
        /// </summary>
        public bool _pushed=false;
        /// <summary>
        /// Last pointer position in client coordinates. Drag deltas are measured from it; in a
        /// fresh-rectangle drag it stays fixed as the anchor corner.
        /// </summary>
        private Point _pos;
        public bool bCaptureWnd = true;
        /// <summary>
        /// Stays true unless a selection is confirmed, so a right-click close or any other close
        /// reports cancel.
        /// </summary>
        public bool bCancel = true;
        public IntPtr destWndHandle = IntPtr.Zero;
        /// <summary>
        /// Half the side of each handle square (each square is 6×6) and the tolerance, in pixels,
        /// for edge hits in _set_state.
        /// </summary>
        static int DOT_SIZE = 3;
        /// <summary>
        /// wndrects and hwnds run in parallel: after the filtering in frmCapture_Load, wndrects[i]
        /// is the rectangle of hwnds[i].
        /// </summary>
        List<Rectangle> wndrects = new List<Rectangle>();
        List<string> wndnames = new List<string>();
        List<IntPtr> hwnds = new List<IntPtr>();

        /// <summary>
        /// Values 0 to 7 match the indexes of the handle squares in _rects; Inside is the body of
        /// the selection and None is outside it.
        /// </summary>
        enum State
        {
            None = -1,
            NorthWest = 0,
            North = 1,
            NorthEast = 2,
            West = 3,
            East = 4,
            SouthWest = 5,
            South = 6,
            SouthEast = 7,
            Inside = 8,
        }
        Rectangle[] _rects = new Rectangle[8];
        State _state = State.None;
        /// <summary>
        /// Current selection in client coordinates. The form's bounds equal the screen's bounds, so
        /// these are also offsets from the screen's top-left.
        /// </summary>
        Rectangle newRect = new Rectangle(0, 0, 1, 1);
        public frmCapture()
        {
            InitializeComponent();
            this.SetStyle(ControlStyles.UserPaint, false);
        }

        private void frmCapture_Load(object sender, EventArgs e)
        {
            // The filter sees this application's queued messages before they are dispatched; it is
            // removed again in FormClosing.
            Application.AddMessageFilter(this);            
            DrawBackground();

            
            hwnds.Clear();
            // Fills hwnds through the enumwindowfunc callback, one call per top-level window.
            WinApi.EnumWindows(enumwindowfunc, IntPtr.Zero);

            wndrects.Clear();
            bool bZero = false;
            int totalwidth, totalheight;
            Rectangle rc;
            List<IntPtr> lstRemove = new List<IntPtr>();
            foreach (IntPtr hwnd in hwnds)
            {
                rc = WinApi.GetWindowRect(hwnd);
                // Windows one pixel wide are discarded.
                if (rc.Width != 1)//忽略尺寸為1的無用窗口
                {
                    bZero = false;
                    // A window is dropped if its rectangle equals a screen's bounds. Otherwise it
                    // is compared with the summed width and height of all screens: with two
                    // 1920×1080 screens, a window 3840 wide or 2160 tall is dropped.
                    totalwidth = totalheight = 0;
                    //如果該窗口是RDP/VNC的,界面會有問題,因此要去掉(忽略)
                    foreach (Screen scr in Screen.AllScreens)
                    {
                        if (scr.Bounds == rc)
                        {
                            bZero = true;
                            break;
                        }
                        totalwidth += scr.Bounds.Width;
                        totalheight += scr.Bounds.Height;
                    }
                    if (!bZero)
                    {
                        if (rc.Width >= totalwidth || rc.Height >= totalheight)
                        {
                            bZero = true;
                        }
                    }
                    if (bZero)
                    {
                        lstRemove.Add(hwnd);
                    }
                    else
                    {
                        wndrects.Add(rc);
                    }
                }                
                else
                {
                    lstRemove.Add(hwnd);
                }
            }
            // Removal happens after the loop because changing hwnds inside its own foreach would
            // throw, and the kept order has to stay aligned with wndrects.
            foreach (IntPtr hwnd in lstRemove)
            {
                hwnds.Remove(hwnd);
            }
        
            // The OK button is only used to confirm a rectangle; in window mode the left-button-up
            // confirms.
            if (bCaptureWnd)
            {
                btnOK.Visible = false;
            }
            else
            {
                btnOK.Visible = true;
            }
             
        }
        /// <summary>
        /// Returning true keeps the enumeration going. Only visible, non-maximized windows other
        /// than the desktop are collected.
        /// </summary>
        public bool enumwindowfunc(IntPtr hwnd, IntPtr lParam)
        {
            if (hwnd != IntPtr.Zero && WinApi.IsWindow(hwnd) && WinApi.IsWindowVisible(hwnd)
                && !WinApi.IsZoomed(hwnd)//不支持最大化的窗口
                && hwnd != WinApi.GetDesktopWindow())
            {
                hwnds.Add(hwnd);
            }
            return true;
        }

        private void frmCapture_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Removing the filter stops PreFilterMessage from seeing messages once the form is
            // closing; the screenshot bitmap is released here.
            Application.RemoveMessageFilter(this);
            if(tmpBmp != null)
            {
                tmpBmp.Dispose();
            }
        }
        /// <summary>
        /// Snapshot of the current screen. Undimmed selections are copied from it, and old frames
        /// are restored from it.
        /// </summary>
        Bitmap tmpBmp;

        /// <summary>
        /// The rectangle drawn last time, kept so its area can be restored before a new frame is
        /// drawn.
        /// </summary>
        Rectangle nextRect;

        /// <summary>
        /// Set once the dimmed background has been painted. DrawBackground clears it, so the next
        /// paint or mouse move repaints.
        /// </summary>
        bool bkok = false;

        /// <summary>
        /// Centres the hint in red on the bitmap size, which matches the form size after
        /// DrawBackground.
        /// </summary>
        void DrawText(Graphics gg)
        {
            string text;
            if (bCaptureWnd)
                text = ZjStr.str_CB_DrawText_Wnd;
            else
                text = ZjStr.str_CB_DrawText_Rect;
            Font font = BindItem.GetFont(ZjStr.str_Heiti16);
            SizeF sizef = gg.MeasureString(text, font);
            gg.DrawString(text, font, new SolidBrush(Color.Red), (tmpBmp.Width - sizef.Width) / 2, (tmpBmp.Height - sizef.Height) / 2);
        }

        void drawbk()
        {
            if(tmpBmp == null || bkok)
                return;
            Graphics g = this.CreateGraphics();
            g.DrawImage(tmpBmp, 0, 0);
            //给屏幕蒙上一层灰色背景
            Color skycolor = Color.FromArgb(128, 64, 64, 64);
            g.FillRectangle(new SolidBrush(skycolor), 0, 0, tmpBmp.Width, tmpBmp.Height);

            //再在這上面繪圖顯示提醒字符
            DrawText(g);
            g.Dispose();
            bkok = true;
        }
        /// <summary>
        /// Returning true swallows a message; returning false lets normal dispatch continue.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            // Timer and erase-background messages are swallowed while the form is open, so erasing
            // cannot wipe the overlay painted directly on the form.
            if (m.Msg == WM_TIMER)
            {
                return true;
            }
            if (m.Msg == WM_ERASEBKGND)
                return true;

            

            //繪畫維持鼠標那點的窗口
            if (m.Msg == WM_MOUSELEAVE)
            {
                // When the pointer has left the form and the leave message belongs to the form or
                // one of its controls, the background is rebuilt on the screen now under the
                // pointer. Leave messages for other windows are swallowed. If the pointer is still
                // inside the form, the message falls through.
                Rectangle rect = this.Bounds;
                if (!rect.Contains(Control.MousePosition))
                {
                    bool find = false;
                    if (m.HWnd == this.Handle)
                    {
                        find = true;
                    }
                    else
                    {
                        foreach (Control ctl in this.Controls)
                        {
                            if (ctl.Handle == m.HWnd)
                            {
                                find = true;
                                break;
                            }
                        }
                    }
                    if (find)
                    {
                        DrawBackground();
                    }
                    else
                        return true;

                    return false;
                }
            }

            
            // Only the first paint after a new background draws the overlay; later paints fall
            // through to the default return.
            if(m.Msg == WM_PAINT && !bkok)
            {
                drawbk();
                return false;
            }


            Point pt = Control.MousePosition;
            if (m.Msg == WM_MOUSEMOVE)
            {
                bool find = false;
                // Only messages addressed to the form itself count, so moves over btnOK are
                // ignored.
                if (m.HWnd == this.Handle)
                {
                    find = true;
                }
                if (find)
                {
                    if(!bkok)
                    {
                        drawbk();
                    }
                    if (bCaptureWnd)
                    {
                        Screen scr = Screen.FromPoint(pt);
                        // wndrects hold screen coordinates; the first containing rectangle wins,
                        // and IndexOf picks the first handle whose rectangle is equal. If nothing
                        // contains the point, newRect keeps its previous value.
                        foreach (Rectangle r in wndrects)
                        {
                            //排除整屏幕大小窗口
                            if(scr.Bounds == r)
                            {
                                continue;
                            }
                            if(r.Contains(pt))
                            {
                                this.newRect = r;
                                destWndHandle = hwnds[wndrects.IndexOf(r)];
                                // Converts to form coordinates. On a screen at (1920,0), a window
                                // at (2000,100,400,300) becomes (80,100,400,300).
                                newRect.Offset(-scr.Bounds.Left, -scr.Bounds.Top);
                                break;
                            }
                        }
                        // Repaints only when the highlighted rectangle changes.
                        if (nextRect != newRect)
                        {
                            Graphics g = this.CreateGraphics();

                            //恢復上次矩形“原本的顏色”
                            if (!newRect.Contains(nextRect))
                            {
                                // The old frame is restored only when the new rectangle does not
                                // cover it. The area grows by 2 pixels on each side to cover the
                                // 2-pixel pen, and it is re-dimmed after the snapshot is copied
                                // back.
                                Rectangle next = new Rectangle(nextRect.Left - 2, nextRect.Top - 2, nextRect.Width + 4, nextRect.Height + 4);
                                g.DrawImage(tmpBmp, next, next, GraphicsUnit.Pixel);
                                Color skycolor = Color.FromArgb(128, 64, 64, 64);
                                g.FillRectangle(new SolidBrush(skycolor), new Rectangle(nextRect.Left - 2, nextRect.Top - 2, nextRect.Width + 4, nextRect.Height + 4));
                            }
                            //繪畫此次的矩形
                            g.DrawImage(tmpBmp, newRect, newRect, GraphicsUnit.Pixel);
                            // The new area is copied undimmed, and its border is drawn 1 pixel
                            // smaller so it stays inside the rectangle.
                            g.DrawRectangle(new Pen(Color.Red, 2), new Rectangle(newRect.Left, newRect.Top, newRect.Width - 1, newRect.Height - 1));

                            //繪畫此矩形的“用法顯示文字”

                            DrawText(g);

                            g.Dispose();

                            nextRect = newRect;
                        }
                    }
                    else
                    {
                        MyMove(this.PointToClient(pt));
                    }
                }
            }
            else if (m.Msg == WM_LBUTTONDOWN)
            {
                bool find = false;
                if (m.HWnd == this.Handle)
                {
                    find = true;
                }
                if (find)
                {
                    // In window mode, left-button-down does nothing; the choice is made on
                    // button-up.
                    if (bCaptureWnd)
                    {
                        return false;
                    }
                    _pushed = true;
                    // A press outside the selection and its handles (state None) starts a new 1×1
                    // rectangle anchored at the pointer. A press on a handle or inside keeps the
                    // state, so MyMove resizes or moves.
                    if (_state < 0)
                    {
                        pt = this.PointToClient(pt);
                        _set(pt.X, pt.Y, 1, 1);
                        _pos = pt;
                    }

                }
            }
            else if (m.Msg == WM_LBUTTONUP)
            {
                bool find = false;
                if (m.HWnd == this.Handle)
                {
                    find = true;
                }
                if (find)
                {
                    if (bCaptureWnd)
                    {
                        // Stored without conversion, so destRect is relative to the captured
                        // screen's top-left.
                        destRect = newRect;
                        bCancel = false;
                        this.Close();
                     
               
                    }
                    else if (_pushed)
                    {
                        // Release ends the drag; the rectangle stays until OK is pressed.
                        _pushed = false;
                        
                    }
                }
            }
            else if (m.Msg == WM_RBUTTONUP)//right button 取消
            {
                // Closing here leaves bCancel true.
                this.Close();
            }
            return false;
        }
        public int screenindex = 0;
        /// <summary>
        /// Returns the index of the first screen containing p; if none contains it, the previous
        /// screenindex is returned.
        /// </summary>
        int GetScreenIndex(Point p)
        {
            for (int i = 0; i < Screen.AllScreens.Length; i++)
            {
                if (Screen.AllScreens[i].Bounds.Contains(p))
                {
                    screenindex = i;
                    break;
                }
            }
            return screenindex;
        }

        void DrawBackground()
        {
            // The form is hidden first so the screenshot does not include the overlay itself.
            this.Hide();

            Screen scr = Screen.FromPoint(Control.MousePosition);
            if (tmpBmp != null)
            {
                tmpBmp.Dispose();
            }
            tmpBmp = new Bitmap(scr.Bounds.Width, scr.Bounds.Height, PixelFormat.Format32bppArgb);
            Graphics g = Graphics.FromImage(tmpBmp);
            g.CopyFromScreen(scr.Bounds.Location, new Point(0, 0), scr.Bounds.Size);
            g.Dispose();
            
            // Makes the form cover exactly the captured screen, so client coordinates map
            // one-to-one onto tmpBmp pixels.
            this.Bounds = scr.Bounds;

            bkok = false;


            // The OK button is centred horizontally and placed 30 pixels below the vertical
            // middle.
            btnOK.Left = (this.Width - btnOK.Width) / 2;
            btnOK.Top = (this.Height - btnOK.Height) / 2 + 30;

            this.Show();
        }

        /// <summary>
        /// Hit-tests the pointer. The handle squares are checked in index order, then the selection
        /// body (i stays 8, meaning Inside), else None. Then it sets the matching resize cursor.
        /// </summary>
        void _set_state(Point pos)
        {
            int i = 0;
            for (; i < 8; ++i)
            {
                /*
                     0 1 2   
                     3 w 4
                     5 6 7
                */
                if (_rects[i].Contains(pos.X, pos.Y))
                {
                    break;
                }
            }
            if (i == 8 && !newRect.Contains(pos.X, pos.Y))
            {
                i = -1;
            }
            if ((int)_state != i)
            {
                _state = (State)i;
            }
            _pos.X = pos.X;
            _pos.Y = pos.Y;
            // Pointers within DOT_SIZE of the form edges map to edge or corner states even with no
            // handle there. On a 1920×1080 form, (1918,500) gives East, so a drag started there
            // resizes newRect from its east side.
            if (_state == State.None)
            {
                if (pos.X <= DOT_SIZE)
                {
                    if (pos.Y <= DOT_SIZE)
                    {
                        _state = State.NorthWest;
                    }
                    else if (pos.Y >= (this.Height - DOT_SIZE) && pos.Y <= this.Height)
                    {
                        _state = State.SouthWest;
                    }
                    else
                    {
                        _state = State.West;
                    }
                }
                else if (pos.X >= (this.Width - DOT_SIZE) && pos.X <= this.Width)
                {
                    if (pos.Y <= DOT_SIZE)
                    {
                        _state = State.NorthEast;
                    }
                    else if (pos.Y >= (this.Height - DOT_SIZE) && pos.Y <= this.Height)
                    {
                        _state = State.SouthEast;
                    }
                    else
                    {
                        _state = State.East;
                    }
                }
                else
                {
                    if (pos.Y <= DOT_SIZE)
                    {
                        _state = State.North;
                    }
                    else if (pos.Y >= (this.Height - DOT_SIZE) && pos.Y <= this.Height)
                    {
                        _state = State.South;
                    }
                }
            }
            if (_state == State.NorthWest || _state == State.SouthEast)
            {
                System.Windows.Forms.Cursor.Current = Cursors.SizeNWSE;
            }
            else if (_state == State.North || _state == State.South)
            {
                System.Windows.Forms.Cursor.Current = Cursors.SizeNS;
            }
            else if (_state == State.NorthEast || _state == State.SouthWest)
            {
                System.Windows.Forms.Cursor.Current = Cursors.SizeNESW;
            }
            else if (_state == State.West || _state == State.East)
            {
                System.Windows.Forms.Cursor.Current = Cursors.SizeWE;
            }
            else if (_state == State.Inside)
            {
                System.Windows.Forms.Cursor.Current = Cursors.SizeAll;
            }
            else
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Clamps and stores the selection, then rebuilds the eight handle squares centred on its
        /// corners and edge midpoints. A negative position becomes 0, and a negative size becomes
        /// DOT_SIZE.
        /// </summary>
        void _set(int x, int y, int w, int h)
        {
            if (x < 0)
            {
                x = 0;
            }
            if (y < 0)
            {
                y = 0;
            }
            if (w < 0)
            {
                w = DOT_SIZE;
            }
            if (h < 0)
            {
                h = DOT_SIZE;
            }
            // Overflow past the right edge shifts x when moving (Inside while pushed), keeping the
            // width; otherwise the width is trimmed. With width 1920, x=1900 and w=50, moving
            // gives x=1870, and resizing gives w=20.
            if ((x + w) > this.Width)
            {
                if (this._pushed)
                {
                    if (this._state == State.Inside)
                    {
                        x = this.Width - w;
                    }
                    else
                    {
                        w = this.Width - x;
                    }
                }
                else
                {
                    w = this.Width - x;
                }
            }
            if ((y + h) > this.Height)
            {
                if (this._pushed)
                {
                    if (this._state == State.Inside)
                    {
                        y = this.Height - h;
                    }
                    else
                    {
                        h = this.Height - y;
                    }
                }
                else
                {
                    h = this.Height - y;
                }
            }
            newRect = new Rectangle(x, y, w, h);
            _rects[0] = new Rectangle(x - DOT_SIZE, y - DOT_SIZE, DOT_SIZE + DOT_SIZE, DOT_SIZE + DOT_SIZE);
            _rects[1] = new Rectangle(x + w / 2 - DOT_SIZE, y - DOT_SIZE, DOT_SIZE + DOT_SIZE, DOT_SIZE + DOT_SIZE);
            _rects[2] = new Rectangle(x + w - DOT_SIZE, y - DOT_SIZE, DOT_SIZE + DOT_SIZE, DOT_SIZE + DOT_SIZE);
            _rects[3] = new Rectangle(x - DOT_SIZE, y + h / 2 - DOT_SIZE, DOT_SIZE + DOT_SIZE, DOT_SIZE + DOT_SIZE);
            _rects[4] = new Rectangle(x + w - DOT_SIZE, y + h / 2 - DOT_SIZE, DOT_SIZE + DOT_SIZE, DOT_SIZE + DOT_SIZE);
            _rects[5] = new Rectangle(x - DOT_SIZE, y + h - DOT_SIZE, DOT_SIZE + DOT_SIZE, DOT_SIZE + DOT_SIZE);
            _rects[6] = new Rectangle(x + w / 2 - DOT_SIZE, y + h - DOT_SIZE, DOT_SIZE + DOT_SIZE, DOT_SIZE + DOT_SIZE);
            _rects[7] = new Rectangle(x + w - DOT_SIZE, y + h - DOT_SIZE, DOT_SIZE + DOT_SIZE, DOT_SIZE + DOT_SIZE);
        }

        /// <summary>
        /// Without a press, only the hover state and cursor change. While pressed, the pointer
        /// delta since _pos is applied to the sides named by the state: North with dy=-10 moves y
        /// up by 10 and grows the height by 10.
        /// </summary>
        public void MyMove(Point pos)
        {
            if (!this._pushed)
            {
                this._set_state(pos);
            }
            else
            {
                if (this._state >= 0)
                {
                    int dx = 0, dy = 0;
                    if (pos.X != _pos.X)
                    {
                        dx = pos.X - _pos.X;
                        _pos.X = pos.X;
                    }
                    if (pos.Y != _pos.Y)
                    {
                        dy = pos.Y - _pos.Y;
                        _pos.Y = pos.Y;
                    }
                    if (dx != 0 || dy != 0)
                    {
                        switch (this._state)
                        {
                            case State.North:
                                _set(newRect.X, newRect.Y + dy, newRect.Width, newRect.Height - dy);
                                break;
                            case State.South:
                                _set(newRect.X, newRect.Y, newRect.Width, newRect.Height + dy);
                                break;
                            case State.West:
                                _set(newRect.X + dx, newRect.Y, newRect.Width - dx, newRect.Height);
                                break;
                            case State.East:
                                _set(newRect.X, newRect.Y, newRect.Width + dx, newRect.Height);
                                break;
                            case State.NorthEast:
                                _set(newRect.X, newRect.Y + dy, newRect.Width + dx, newRect.Height - dy);
                                break;
                            case State.NorthWest:
                                _set(newRect.X + dx, newRect.Y + dy, newRect.Width - dx, newRect.Height - dy);
                                break;
                            case State.SouthEast:
                                _set(newRect.X, newRect.Y, newRect.Width + dx, newRect.Height + dy);
                                break;
                            case State.SouthWest:
                                _set(newRect.X + dx, newRect.Y, newRect.Width - dx, newRect.Height + dy);
                                break;
                            case State.Inside:
                                _set(newRect.X + dx, newRect.Y + dy, newRect.Width, newRect.Height);
                                break;
                            default:
                                break;
                        }
                    }
                }
                else
                {
                    // Fresh-rectangle drag: the rectangle spans the fixed anchor _pos and the
                    // pointer. Min and Abs let it be dragged in any direction, so anchor (100,100)
                    // and pointer (40,160) give (40,100,60,60).
                    _set(
                        Math.Min(pos.X, _pos.X),
                        Math.Min(pos.Y, _pos.Y),
                        Math.Abs(pos.X - _pos.X),
                        Math.Abs(pos.Y - _pos.Y)
                        );
                }
                this.DrawItemFrame();
            }
        }
        /// <summary>
        /// Restores the previous frame's area, grown by DOT_SIZE on each side to cover its handles,
        /// from the snapshot, and dims it again. Then it draws the new selection undimmed with a
        /// red border, white handles and the hint. nextRect is updated before the next call.
        /// </summary>
        private void DrawItemFrame()
        {           
            Graphics g = this.CreateGraphics();

            Rectangle next = new Rectangle(nextRect.Left - DOT_SIZE, nextRect.Top - DOT_SIZE, nextRect.Width + DOT_SIZE * 2, nextRect.Height + DOT_SIZE * 2);
            g.DrawImage(tmpBmp, next, next, GraphicsUnit.Pixel);//恢復上次矩形“原本的顏色”
            Color skycolor = Color.FromArgb(128, 64, 64, 64);
            g.FillRectangle(new SolidBrush(skycolor), next);

            g.DrawImage(tmpBmp, newRect, newRect, GraphicsUnit.Pixel);//繪畫此次的矩形
            g.DrawRectangle(new Pen(Color.Red, 2), new Rectangle(newRect.Left, newRect.Top, newRect.Width - 1, newRect.Height - 1));

            //在矩形上繪畫8個小白色控制方塊
            nextRect = newRect;
            for (int i = 0; i < 8; ++i)
            {
                g.FillRectangles(new SolidBrush(Color.White), _rects);
            }

            //顯示捕捉窗口/自由選定屏幕域的用法提示文字
            DrawText(g);

            g.Dispose();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // newRect is in client coordinates; since the form covers the screen,
            // RectangleToScreen gives desktop coordinates.
            destRect = RectangleToScreen(newRect);
            bCancel = false;
            this.Close();
        }
    }
}
