/*
 * Shows a borderless window that mirrors an LED screen. In it the user can drag or resize the
 * window itself, or drag and resize the selected page item by eight handle squares, and a context
 * menu aligns, sizes, tiles and re-layers items. Mouse messages reach MyDown, MyMove and MyUp
 * through an application-wide message filter. That filter is registered in Load and removed in
 * FormClosing. The three methods share _pushed, _pos, _state, _select, _sel and _rects, which say
 * what a press grabbed and how later moves reshape it. Draw renders the LED into one of two
 * offscreen buffers, optionally sends it over the network, and then blits it to the window.
 * SoundTick drives a background sound player.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.IO;
using WMPLib;

namespace CallaFen
{
    /// <summary>
    /// Also implements IMessageFilter, so PreFilterMessage sees this thread's messages before they
    /// are dispatched to any window.
    /// </summary>
    public class PlayForm : Form, IMessageFilter
    {
        /// <summary>
        /// Half the side of each handle square: handles are 2*DOT_SIZE wide and centred on the
        /// selection's corners and edge midpoints. It is also the width of the border band that
        /// resizes the window, and the size _set substitutes for a negative width or height.
        /// </summary>
        private static int DOT_SIZE = 3;
        public Page page;
        /// <summary>
        /// Maps an item's Border string to a pen width in pixels. Both DrawItemFrame overloads read
        /// it with the indexer, so a Border value missing from this map throws
        /// KeyNotFoundException.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, int> BorderBrushes = new System.Collections.Generic.Dictionary<string, int>()
        {
            { ZjStr.str_Null, 0 },
            { ZjStr.str_LineW_1, 1 },
            { ZjStr.str_LineW_2, 2 },
            { ZjStr.str_LineW_3, 3 }
        };
        /// <summary>
        /// Created on first use inside SoundTick and stopped when the form closes.
        /// </summary>
        public WMPLib.WindowsMediaPlayerClass BgSoundPlayer;
        /// <summary>
        /// Kept at the same position and size as this form whenever MyMove moves or resizes it. Its
        /// Locked flag blocks window dragging, and its Playing flag blocks item editing in MyDown
        /// and MyUp.
        /// </summary>
        public LEDWindow led_window;
        private MainForm main_form;
        /// <summary>
        /// While true, the right-click menu is suppressed, MyMove ignores edits, and drawing may
        /// rotate by iDegree.
        /// </summary>
        public bool Playing;
       
        /// <summary>
        /// Tiled behind the frame in Paint when the ShowBackImg setting is on. It stays null if
        /// loading failed and is disposed in FormClosing.
        /// </summary>
        public System.Drawing.Bitmap bmpTexture;
        /// <summary>
        /// Rotation handed to rotate and Draw2; it is only applied while Playing and when it is
        /// nonzero.
        /// </summary>
        public int iDegree;

        /// <summary>
        /// True from a press inside the client area (MyDown) until release (MyUp). _set also raises
        /// it briefly around writes to the selected item's size.
        /// </summary>
        public bool _pushed;
        /// <summary>
        /// Last mouse point in client coordinates. During an item or edge drag, MyMove takes deltas
        /// from it. During a whole-window drag it is the grab offset inside the form.
        /// </summary>
        private Point _pos;
        /// <summary>
        /// The page item being edited, or null when nothing is selected.
        /// </summary>
        private PlayItem _select;
        private Rectangle _sel;
        /// <summary>
        /// True when the press landed in the window's border band rather than on an item. Drags
        /// then resize the form, and MyUp then calls page.SetForm.
        /// </summary>
        private bool _set_led;
        /// <summary>
        /// _set fills index i with the handle that _state i drags in MyMove and _set_state. The two
        /// numberings must stay in step.
        /// </summary>
        private Rectangle[] _rects = new Rectangle[8];
        private int _state = -1;//-1无，0左上1正上2右上3正左4正右5左下6正下7右下，8移动

        /// <summary>
        /// Gates the non-recording network path in Draw. The recording path ignores it.
        /// </summary>
        public bool NetSendEnabled = true;
        /// <summary>
        /// The buffer that Draw rendered most recently and blits to the screen.
        /// </summary>
        private GDIDC tmp_dc;
        /// <summary>
        /// Incremented only when the recording path actually sends a frame.
        /// </summary>
        public int nRecFrmNum;//录屏完成的帧数


        /// <summary>
        /// Double-buffer flags for network sending while playing. True means that buffer holds no
        /// unsent frame and may be redrawn.
        /// </summary>
        private bool bAbuff = true, bBbuff = true;
        /// <summary>
        /// Makes the next Paint skip blitting gdi_dc. Paint resets it afterwards.
        /// </summary>
        private bool bClearScreen;

        /// <summary>
        /// Set while the cursor is hidden over a playing form. It stops _set_state from changing
        /// the cursor shape.
        /// </summary>
        private bool bHideCursor;

        public PlayForm(MainForm the_form)
        {
            main_form = the_form;
            InitializeComponent();

            Playing = false;

            #region ***背景图***
            // Uses the main form's pattern file if it names an existing file, and otherwise
            // lsppro6.bmp in the startup folder. Any load failure leaves bmpTexture null, so Paint
            // draws no background.
            try
            {
                if (string.IsNullOrEmpty(main_form.myPattern) || !System.IO.File.Exists(main_form.myPattern))
                    this.bmpTexture = new System.Drawing.Bitmap(System.Windows.Forms.Application.StartupPath + "\\lsppro6.bmp");
                else
                {
                    this.bmpTexture = new System.Drawing.Bitmap(main_form.myPattern);
                }
            }
            catch
            {
                this.bmpTexture = null;
            }
            #endregion
        }

        #region ***声音播放控制***
        /////比较old和new，相同返回false表示无需开始新的声音
        public bool SoundTick(string sound_name, bool bForceChange)
        {
            // Every exception is swallowed and reported as true, the same result as starting a new
            // sound.
            try
            {
                if (this.BgSoundPlayer == null) BgSoundPlayer = new WindowsMediaPlayerClass();

                // A null name stops playback, resets the main form's position display to 0/0 and
                // returns false.
                if (sound_name == null)
                {
                    BgSoundPlayer.stop();
                    main_form.SetSoundPosition(0, 0);
                    return false;
                }

                // A new URL is assigned when forced or when the player is undefined, waiting or
                // stopped. The requested name is never compared with the current one, so while
                // playing or paused an unforced call keeps the current media.
                if (bForceChange || BgSoundPlayer.playState == WMPLib.WMPPlayState.wmppsUndefined || BgSoundPlayer.playState == WMPLib.WMPPlayState.wmppsWaiting || BgSoundPlayer.playState == WMPLib.WMPPlayState.wmppsStopped)
                {
                    BgSoundPlayer.URL = sound_name;
                    return true;
                }

                // Only a playing player reports duration and position to the main form. A paused
                // one reports nothing.
                if (BgSoundPlayer.playState == WMPLib.WMPPlayState.wmppsPlaying)
                    this.main_form.SetSoundPosition(BgSoundPlayer.currentMedia.duration, BgSoundPlayer.currentPosition);
                return false;//播放中,播放暂停
            }
            catch { return true; }
        }
        #endregion

        #region ***焦点和鼠标事件***
        public bool PreFilterMessage(ref System.Windows.Forms.Message m)
        {
            // Message 0x0014 is discarded for every window on this thread. Apart from it, the
            // filter never consumes a message, so the handled mouse messages still reach their
            // windows.
            if (m.Msg == 0x0014) return true;

            // Only these four message numbers are handled, and only when aimed at the form itself
            // or one of its direct child controls.
            if (m.Msg == 0x0200 || m.Msg == 0x0201 || m.Msg == 0x0202 || m.Msg == 0x0205)
            {
                bool bHand = false;
                if (m.HWnd == this.Handle) bHand = true;
                else
                {
                    foreach (Control ctl in this.Controls)
                    {
                        if (ctl.Handle == m.HWnd)
                        {
                            bHand = true;
                            break;
                        }
                    }
                }
                if (bHand)
                {
                    switch (m.Msg)
                    {
                        // The point comes from Control.MousePosition converted to client
                        // coordinates, not from the message parameters.
                        case 0x0200: MyMove(PointToClient(Control.MousePosition)); break;
                        case 0x0201: MyDown(PointToClient(Control.MousePosition)); break;
                        case 0x0202: MyUp(PointToClient(Control.MousePosition)); break;
                        // Shows ControlMenu at the cursor, except while Playing.
                        case 0x0205: { if (this.Playing) return false; this.ControlMenu.Show(this, PointToClient(Control.MousePosition)); } break;

                    }
                }
            }
            return false;

        }

        private void PlayForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Removing the filter here pairs with AddMessageFilter in Load. Without it, the
            // application would keep routing messages to the closed form.
            if (this.BgSoundPlayer != null) this.BgSoundPlayer.stop();
            Application.RemoveMessageFilter(this);
            if (this.bmpTexture != null) this.bmpTexture.Dispose();
        }

        private void PlayForm_Load(object sender, EventArgs e)
        {
            Application.AddMessageFilter(this);
        }

        

        /// <summary>
        /// Decides what a point would grab. It checks the eight handles first, then the body of the
        /// selected item (state 8), then the window border band (states 0-7 with _set_led). It also
        /// records the point and sets the cursor. MyMove and MyDown call it before they act.
        /// </summary>
        private void _set_state(Point pos)
        {
            if (_select == null) _state = -1;
            else
            {
                int i = 0;
                // Stops at the first handle that contains the point, so where handles overlap on a
                // small item the lower index wins.
                for (; i < 8; i++) if (_rects[i].Contains(pos.X, pos.Y)) break;
                // No handle was hit; i stays 8 (move) only if the point is inside _sel and the
                // page hit-test returns the selected item there.
                if (i == 8)
                {
                    if (page.Select(pos, true) != _select || !_sel.Contains(pos.X, pos.Y))
                        i = -1;
                }
                if (_state != i) _state = i;
            }// if()
            // Records the point as the origin for the next MyMove delta and as the grab offset for
            // window dragging.
            _pos.X = pos.X;
            _pos.Y = pos.Y;
            this._set_led = false;

            // The band test runs only when no item part was hit and the window is not locked.
            // Example: DOT_SIZE 3, Width 200, point (198,1) gives X >= 197 and Y <= 3, so _state
            // becomes 2.
            if (_state == -1 && !led_window.Locked)
            {
                if (pos.X <= DOT_SIZE)
                {
                    if (pos.Y <= DOT_SIZE) _state = 0;
                    else if (pos.Y >= this.Height - DOT_SIZE && pos.Y <= this.Height) _state = 5;
                    else _state = 3;
                }
                else if (pos.X >= this.Width - DOT_SIZE && pos.X <= this.Width)
                {
                    if (pos.Y <= DOT_SIZE) _state = 2;
                    else if (pos.Y >= this.Height - DOT_SIZE && pos.Y <= this.Height) _state = 7;
                    else _state = 4;
                }
                else if (pos.Y <= DOT_SIZE) _state = 1;
                else if (pos.Y >= this.Height - DOT_SIZE && pos.Y <= this.Height) _state = 6;
                if (_state != -1) _set_led = true;
            }
            
            // While the cursor is hidden the state is still computed, but the cursor shape is left
            // alone.
            if (bHideCursor) return;
            

            // Opposite corners share a diagonal cursor and opposite edges share a straight one.
            // The move cursor appears only while the button is held.
            if (_state == 0 || _state == 7) { Cursor.Current = Cursors.SizeNWSE; return; }
            if (_state == 1 || _state == 6) { Cursor.Current = Cursors.SizeNS; return; }
            if (_state == 2 || _state == 5) { Cursor.Current = Cursors.SizeNESW; return; }
            if (_state == 3 || _state == 4) { Cursor.Current = Cursors.SizeWE; return; }
            if (_state == 8 && _pushed) { Cursor.Current = Cursors.SizeAll; return; }
            Cursor.Current = Cursors.Default;
            
        }
        /// <summary>
        /// Normalises a proposed selection rectangle into _sel and rebuilds the eight handle
        /// squares. Negative x and y become 0, and a negative width or height becomes DOT_SIZE.
        /// </summary>
        private void _set(int x, int y, int w, int h)
        {
            if (x < 0) x = 0; if (y < 0) y = 0;
            if (w < 0) w = PlayForm.DOT_SIZE;
            if (h < 0) h = PlayForm.DOT_SIZE;
            // Overflow past the right edge: a move drag (state 8) shifts x back and keeps the
            // width, while a resize trims the width. Example: Width 320, x 300, w 40 gives x 280
            // when moving, or w 20 when resizing.
            if (x + w > this.Width)
            {
                if (_pushed)
                {
                    if (_state == 8) x = this.Width - w;
                    else w = this.Width - x;
                }
                else
                {
                    w = this.Width - x;
                    // Outside a drag, the trimmed width is written straight back to the item.
                    // _pushed ends false again because this branch only runs when it was false.
                    if (_select != null)
                    {
                        _pushed = true;
                        _select.Width = w;
                        _pushed = false;
                    }
                }
            }
            // Same clipping against the bottom edge, with height in place of width.
            if (y + h > this.Height)
            {
                if (_pushed)
                {
                    if (_state == 8) y = this.Height - h;
                    else h = this.Height - y;
                }
                else
                {
                    h = this.Height - y;
                    if (_select != null)
                    {
                        _pushed = true;
                        _select.Height = h;
                        _pushed = false;
                    }
                }
            }
            // Each handle is centred on its anchor. Example: _sel (10,20,100,50) with DOT_SIZE 3
            // gives handle 0 at (7,17,6,6), handle 1 at (57,17,6,6) and handle 4 at (107,42,6,6).
            this._sel = new Rectangle(x, y, w, h);
            this._rects[0] = new Rectangle(x - PlayForm.DOT_SIZE, y - PlayForm.DOT_SIZE, PlayForm.DOT_SIZE + PlayForm.DOT_SIZE, PlayForm.DOT_SIZE + PlayForm.DOT_SIZE);
            this._rects[1] = new Rectangle(x + w / 2 - PlayForm.DOT_SIZE, y - PlayForm.DOT_SIZE, PlayForm.DOT_SIZE + PlayForm.DOT_SIZE, PlayForm.DOT_SIZE + PlayForm.DOT_SIZE);
            this._rects[2] = new Rectangle(x + w - PlayForm.DOT_SIZE, y - PlayForm.DOT_SIZE, PlayForm.DOT_SIZE + PlayForm.DOT_SIZE, PlayForm.DOT_SIZE + PlayForm.DOT_SIZE);
            this._rects[3] = new Rectangle(x - PlayForm.DOT_SIZE, y + h / 2 - PlayForm.DOT_SIZE, PlayForm.DOT_SIZE + PlayForm.DOT_SIZE, PlayForm.DOT_SIZE + PlayForm.DOT_SIZE);
            this._rects[4] = new Rectangle(x + w - PlayForm.DOT_SIZE, y + h / 2 - PlayForm.DOT_SIZE, PlayForm.DOT_SIZE + PlayForm.DOT_SIZE, PlayForm.DOT_SIZE + PlayForm.DOT_SIZE);
            this._rects[5] = new Rectangle(x - PlayForm.DOT_SIZE, y + h - PlayForm.DOT_SIZE, PlayForm.DOT_SIZE + PlayForm.DOT_SIZE, PlayForm.DOT_SIZE + PlayForm.DOT_SIZE);
            this._rects[6] = new Rectangle(x + w / 2 - PlayForm.DOT_SIZE, y + h - PlayForm.DOT_SIZE, PlayForm.DOT_SIZE + PlayForm.DOT_SIZE, PlayForm.DOT_SIZE + PlayForm.DOT_SIZE);
            this._rects[7] = new Rectangle(x + w - PlayForm.DOT_SIZE, y + h - PlayForm.DOT_SIZE, PlayForm.DOT_SIZE + PlayForm.DOT_SIZE, PlayForm.DOT_SIZE + PlayForm.DOT_SIZE);
        }

        /// <summary>
        /// Handles a mouse move. Without a press it only updates the hover state and cursor; with
        /// one it drags the window, an item or a window edge.
        /// </summary>
        public void MyMove(Point pos)
        {
            if (!this._pushed)
            {
                _set_state(pos);
                return;
            }

            Point pos2;
            // Nothing was grabbed and the window is unlocked, so form and led_window move together
            // and keep the grabbed point under the cursor. Example: grab offset (40,10), cursor at
            // screen (500,300) gives Left 460, Top 290.
            if (_state < 0 && !led_window.Locked)
            {

                pos2 = PointToScreen(pos);
                led_window.Left = this.Left = pos2.X - _pos.X;
                led_window.Top = this.Top = pos2.Y - _pos.Y;
                led_window.Refresh();
                return;
            }

            if (!this.Playing)
            {
                // Deltas are measured from the previous move, and _pos is updated each time, so
                // the changes add up step by step.
                int len_x = 0, len_y = 0;
                if (pos.X != _pos.X)
                {
                    len_x = pos.X - _pos.X; _pos.X = pos.X;
                }
                if (pos.Y != _pos.Y)
                {
                    len_y = pos.Y - _pos.Y; _pos.Y = pos.Y;
                }
                if (len_x != 0 || len_y != 0)
                {
                    // Each state moves only the edges it grabbed, and the opposite edges stay put.
                    // Example: _sel (10,10,100,50) with the top-left handle dragged by (+5,-2)
                    // calls _set(15,8,95,52).
                    if (_select != null && !_set_led)
                    {
                        if (_state == 0) this._set(_sel.X + len_x, _sel.Y + len_y, _sel.Width - len_x, _sel.Height - len_y);
                        else if (_state == 1) this._set(_sel.X, _sel.Y + len_y, _sel.Width, _sel.Height - len_y);
                        else if (_state == 2) this._set(_sel.X, _sel.Y + len_y, _sel.Width + len_x, _sel.Height - len_y);
                        else if (_state == 3) this._set(_sel.X + len_x, _sel.Y, _sel.Width - len_x, _sel.Height);
                        else if (_state == 4) this._set(_sel.X, _sel.Y, _sel.Width + len_x, _sel.Height);
                        else if (_state == 5) this._set(_sel.X + len_x, _sel.Y, _sel.Width - len_x, _sel.Height + len_y);
                        else if (_state == 6) this._set(_sel.X, _sel.Y, _sel.Width, _sel.Height + len_y);
                        else if (_state == 7) this._set(_sel.X, _sel.Y, _sel.Width + len_x, _sel.Height + len_y);
                        else if (_state == 8) this._set(_sel.X + len_x, _sel.Y + len_y, _sel.Width, _sel.Height);
                        // The clipped rectangle is copied back to the item, then the whole frame
                        // is redrawn.
                        _select.Left = _sel.X; _select.Top = _sel.Y;
                        _select.Width = _sel.Width; _select.Height = _sel.Height;
                        _select.Refresh();
                        if (page != null)
                        {
                            this.Draw();
                        }
                    }
                    else if (!led_window.Locked)
                    {
                        if (_state == 0)
                        {
                            this.Left += len_x; this.Top += len_y; this.Width -= len_x; this.Height -= len_y;
                        }
                        else if (_state == 1) { this.Top += len_y; this.Height -= len_y; }
                        else if (_state == 2) { this.Top += len_y; this.Width += len_x; this.Height -= len_y; }
                        else if (_state == 3) { this.Left += len_x; this.Width -= len_x; }
                        else if (_state == 4) this.Width += len_x;
                        else if (_state == 5) { this.Left += len_x; this.Width -= len_x; this.Height += len_y; }
                        else if (_state == 6) this.Height += len_y;
                        else if (_state == 7) { this.Width += len_x; this.Height += len_y; }
                        else if (_state == 8) { this.Left += len_x; this.Top += len_y; }
                        led_window.Left = Left; led_window.Top = Top;
                        led_window.Width = Width; led_window.Height = Height;
                        led_window.Refresh();
                    }
                }// if()
            }//if(!this.Playing)
        }// public void MyMove

        #endregion        

        #region ***绘图***

        public void DrawItemFrame(GDIDC dc, PlayItem item)
        {
            // With ShowCtrlDot on and the LED not playing, a borderless item still gets a 1-pixel
            // outline so it can be seen while editing.
            int lw = BorderBrushes[item.Border];
            if (MainForm.lspcfg.ShowCtrlDot && !this.led_window.GetLED().playing && (lw < 1)) lw = 1;
            if (lw > 0)
            {
                Graphics g = Graphics.FromHdc(dc.hDC);
                Pen p = new Pen(item.BorderColor, (float)lw);
                p.Alignment = System.Drawing.Drawing2D.PenAlignment.Inset;
                // A 1-pixel rectangle covers width+1 pixels, so 1 is subtracted to keep it inside
                // the item. Wider pens rely on Inset alignment instead.
                if (lw == 1) g.DrawRectangle(p, item.Left, item.Top, item.Width - 1, item.Height - 1);
                else g.DrawRectangle(p, item.Left, item.Top, item.Width, item.Height);
                p.Dispose();
                g.Dispose();
            }

            if (!this.led_window.GetLED().playing && _select == item && MainForm.lspcfg.ShowCtrlDot)
            {
                // Handle colour contrasts with the form background. An RGB sum of 384 or more
                // (average at least 128) gives black handles, otherwise white. The black BackColor
                // set in InitializeComponent sums to 0 and gives white.
                if (this.BackColor.R + this.BackColor.G + this.BackColor.B >= 384)
                    for (int i = 0; i < 8; i++)
                        dc.FillRect(Color.Black, _rects[i].X, _rects[i].Y, _rects[i].Width, _rects[i].Height);
                else
                    for (int i = 0; i < 8; i++)
                        dc.FillRect(Color.White, _rects[i].X, _rects[i].Y, _rects[i].Width, _rects[i].Height);
            }
        }
        /// <summary>
        /// Graphics variant: it tests this form's Playing instead of the LED's state, ignores
        /// ShowCtrlDot, and always shrinks the rectangle by one pixel.
        /// </summary>
        public void DrawItemFrame(Graphics g, PlayItem item)
        {
            int lw = BorderBrushes[item.Border];
            if (!Playing && (lw < 1)) lw = 1;
            if (lw > 0)
            {
                g.DrawRectangle(new Pen(item.BorderColor, lw), new Rectangle(item.Left, item.Top, item.Width - 1, item.Height - 1));
            }

            if (!Playing && _select == item)
            {
                if (this.BackColor.R + this.BackColor.G + this.BackColor.B >= 384)
                    for (int i = 0; i < 8; i++)
                        g.FillRectangle(Brushes.Black, _rects[i]);
                else
                    for (int i = 0; i < 8; i++)
                        g.FillRectangle(Brushes.White, _rects[i]);
            }
        }

        /// <summary>
        /// Recomputes _sel and the handles from the item's bounds. Passing null clears the
        /// selection and leaves _rects untouched.
        /// </summary>
        public void SelectItem(PlayItem item)
        {
            _select = item;
            if (_select != null) _set(item.Left, item.Top, item.Width, item.Height);
        }


        /// <summary>
        /// Only presses inside the client area start a drag. The first _set_state checks handles of
        /// the current selection before any reselection happens.
        /// </summary>
        public void MyDown(Point pos)
        {

            main_form.appFocus = true;
            if (new Rectangle(0, 0, this.Width, this.Height).Contains(pos))
            {
                this.led_window.Select();
                this._pushed = true;
                _set_state(pos);
                if (!led_window.Playing)
                {
                    // When nothing was grabbed, the page hit-test picks a new selection (possibly
                    // null), and the state is computed again so a press on that item's body gives
                    // 8.
                    if (_state < 0 && page != null) SelectItem(page.Select(pos, false));
                    _set_state(pos);
                    // The item stays hidden for the whole drag; MyUp shows it again.
                    if (_select != null) _select.Hide();
                }
            }
        }

        /// <summary>
        /// Ends a drag. Nothing is done if the press began outside the client area.
        /// </summary>
        public void MyUp(Point pos)
        {
            if (this._pushed)
            {
                this._pushed = false;
                if (!led_window.Playing)
                {
                    if (_select != null) _select.Show();
                    else if (_set_led && page != null) page.SetForm(null, this);
                    main_form.AdjustMyPosition(this);
                    // Focus returns to the main form unless it is in the msLEDSet state.
                    if (main_form.iMyMainStatu != MainForm.MyMainState.msLEDSet)
                        main_form.Focus();
                }
            }
        }

        #endregion

        #region ***右键菜单***
        /// <summary>
        /// Shared tail for the menu handlers that change the selected item's bounds. It rebuilds
        /// the handles, repaints the item and the form, then refreshes led_window.
        /// </summary>
        private void RefreshItemWnd()
        {
            if (_select != null)
            {
                _set(_select.Left, _select.Top, _select.Width, _select.Height);
                _select.Refresh();
            }
            if (page != null)
                this.Invalidate();
            led_window.Refresh();
        }

        /// <summary>
        /// Centres the item with integer division. Example: Width 200, item width 51 gives Left 74.
        /// An item wider than the form gets a negative Left.
        /// </summary>
        private void 居中放置Menu_Click(object sender, EventArgs e)
        {
            if (_select != null)
            {
                _select.Left = (Width - _select.Width) / 2;
                _select.Top = (Height - _select.Height) / 2;
                RefreshItemWnd();
            }
        }

        /// <summary>
        /// Centres horizontally only; Top is unchanged.
        /// </summary>
        private void 水平居中Menu_Click(object sender, EventArgs e)
        {
            if (_select != null)
            {
                _select.Left = (Width - _select.Width) / 2;
                RefreshItemWnd();
            }
        }

        private void 垂直居中Menu_Click(object sender, EventArgs e)
        {
            if (_select != null)
            {
                _select.Top = (Height - _select.Height) / 2;
                RefreshItemWnd();
            }
        }

        /// <summary>
        /// Snaps the item to the left edge.
        /// </summary>
        private void 靠左放置Menu_Click(object sender, EventArgs e)
        {
            if (_select != null)
            {
                _select.Left = 0;
                RefreshItemWnd();
            }
        }

        /// <summary>
        /// Puts the item's right edge on the form's right edge.
        /// </summary>
        private void 靠右放置Menu_Click(object sender, EventArgs e)
        {
            if (_select != null)
            {
                _select.Left = Width - _select.Width;
                RefreshItemWnd();
            }

        }

        private void 靠上放置Menu_Click(object sender, EventArgs e)
        {
            if (_select != null)
            {
                _select.Top = 0;
                RefreshItemWnd();
            }

        }

        /// <summary>
        /// Puts the item's bottom edge on the form's bottom edge.
        /// </summary>
        private void 靠下放置Menu_Click(object sender, EventArgs e)
        {
            if (_select != null)
            {
                _select.Top = Height - _select.Height;
                RefreshItemWnd();
            }

        }

        /// <summary>
        /// Splits the width evenly among all page items in list order, each at full height.
        /// Example: Width 320 and 3 items gives width 106 at Left 0, 106 and 212, leaving 2 pixels
        /// unused.
        /// </summary>
        private void 水平平铺Menu_Click(object sender, EventArgs e)
        {
            if (page != null)
            {
                if (page.Items.Count == 0) return;
                int wd = Width / page.Items.Count;
                int intXh = 0;
                foreach (PlayItem item in this.page.Items)
                {
                    item.Left = wd * intXh;
                    item.Top = 0;
                    item.Height = Height;
                    item.Width = wd;
                    intXh++;
                }

                // Finishes with page.SetForm rather than RefreshItemWnd, so the selection handles
                // are not rebuilt here.
                page.SetForm(null, this);
                led_window.Refresh();
            }
        }

        /// <summary>
        /// Same tiling along the height, each item at full width.
        /// </summary>
        private void 垂直平铺Menu_Click(object sender, EventArgs e)
        {
            if (page != null)
            {
                if (page.Items.Count == 0) return;
                int ht = Height / page.Items.Count;
                int intXh = 0;
                foreach (PlayItem item in this.page.Items)
                {
                    item.Top = ht * intXh;
                    item.Left = 0;
                    item.Width = Width;
                    item.Height = ht;
                    intXh++;
                }
                page.SetForm(null, this);
                led_window.Refresh();
            }
        }

        /// <summary>
        /// Makes the selected item fill the whole form.
        /// </summary>
        private void 全屏Menu_Click(object sender, EventArgs e)
        {
            if (_select != null)
            {
                _select.Left = _select.Top = 0;
                _select.Width = Width;
                _select.Height = Height;
                RefreshItemWnd();
            }

        }

        /// <summary>
        /// Shared by four menu items whose Tag string, "1" to "4", is the divisor for the width.
        /// Example: Width 300 with Tag "3" gives width 100, and a Left of 250 is pulled back to 200
        /// so the item fits.
        /// </summary>
        private void 水平全屏Menu_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null && _select != null)
            {
                int i = int.Parse((string)item.Tag);
                _select.Width = Width / i;
                if (i == 1) _select.Left = 0;
                else if (_select.Left + _select.Width > Width) _select.Left = Width - _select.Width;
                RefreshItemWnd();
            }

        }

        /// <summary>
        /// Same as the horizontal variant, applied to Top and Height.
        /// </summary>
        private void 垂直全屏Menu_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null && _select != null)
            {
                int i = int.Parse((string)item.Tag);
                _select.Height = Height / i;
                if (i == 1) _select.Top = 0;
                else if (_select.Top + _select.Height > Height) _select.Top = Height - _select.Height;
                RefreshItemWnd();
            }
        }

        /// <summary>
        /// Layer order changes are delegated to page; these four handlers do not refresh the form
        /// themselves.
        /// </summary>
        private void 置于顶层ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_select != null)
            {
                page.BringToFront(_select);
            }
        }

        private void 置于底层ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_select != null)
            {
                page.SendToBack(_select);
            }
        }

        private void 上浮一层ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_select != null)
            {
                page.MoveUp(_select);
            }
        }

        private void 下沉一层ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_select != null)
            {
                page.MoveDown(_select);
            }
        }

        #endregion

        #region ***显示和刷新控制***

        /// <summary>
        /// Primary offscreen frame, which Paint also blits. gdi_dcB is the second buffer, used only
        /// while playing with network sending.
        /// </summary>
        public GDIDC gdi_dc = new GDIDC();
        public GDIDC gdi_dcB = new GDIDC();
        /// <summary>
        /// Holds a desktop capture sent while not playing.
        /// </summary>
        private GDIDC dc_dsk = new GDIDC();
        /// <summary>
        /// Renders the LED, plus its notify overlay while that plays, into a buffer. The path
        /// depends on network state. While recording, it waits for the link and sends with a size
        /// ratio. While playing, it double-buffers and sends. While idle, it sends a desktop
        /// capture first. Otherwise it renders locally only.
        /// </summary>
        public void Draw()
        {
            gdi_dc.CreateBitmap(this.Width, this.Height);
            
            if (MainForm.lspcfg.EnableNetSend && this.main_form.net.Active && MainForm.bRecing)
            {
                led_window.Pause();
                this.gdi_dcB.CreateBitmap(this.Width, this.Height);

                this.led_window.GetLED().Draw(gdi_dc);
                if (led_window.GetLED().notify != null && led_window.GetLED().notify.Playing)
                {
                    led_window.GetLED().notify.Draw(gdi_dc);
                }
                tmp_dc = gdi_dc;
                DateTime dateStart = DateTime.Now;
                while (main_form.net.sending && DateTime.Now.Subtract(dateStart).TotalMilliseconds < 1000) Application.DoEvents();
                // If the link is still busy after the wait, this frame is neither sent nor
                // counted.
                if (!main_form.net.sending)
                {
                    // The ratio passed to Send is the hub's width times height divided by 32768.
                    float ratio = (float)(this.main_form.net.HubWidth * this.main_form.net.HubHeight) / 32768f;
                    gdi_dc.Send(main_form.net, ratio);
                    this.nRecFrmNum++;
                }
                led_window.Pause();
            }
            else if (MainForm.lspcfg.EnableNetSend && this.main_form.net.Active && this.NetSendEnabled && !MainForm.bRecing)
            {
                if (Playing)
                {
                    this.gdi_dcB.CreateBitmap(this.Width, this.Height);
                    // Trace: gdi_dc is drawn and sent. If Send succeeds, bAbuff is true again and
                    // the next frame reuses gdi_dc. If it fails, the next frame goes to gdi_dcB,
                    // and that call sends B and then retries A.
                    if (bAbuff)
                    {
                        this.led_window.GetLED().Draw(gdi_dc);
                        if (led_window.GetLED().notify != null && led_window.GetLED().notify.Playing)
                        {
                            led_window.GetLED().notify.Draw(gdi_dc);
                        }
                        tmp_dc = gdi_dc;
                        bAbuff = false;
                    }
                    else
                    {
                        this.led_window.GetLED().Draw(gdi_dcB);
                        if (led_window.GetLED().notify != null && led_window.GetLED().notify.Playing)
                        {
                            led_window.GetLED().notify.Draw(gdi_dcB);
                        }
                        tmp_dc = gdi_dcB;
                        bBbuff = false;
                    }

                    if (!bBbuff)
                    {
                        // Rotation is applied to the buffer in place just before sending.
                        if (this.iDegree != 0)
                            gdi_dcB.rotate(this.iDegree);
                        if (gdi_dcB.Send(main_form.net))
                            bBbuff = true;
                    }

                    if (!bAbuff)
                    {
                        if (this.iDegree != 0)
                            gdi_dc.rotate(this.iDegree);
                        if (gdi_dc.Send(main_form.net))
                            bAbuff = true;
                    }
                }
                else
                {
                    // Captures a desktop region at the form's position, sized CAP_WIDTH by
                    // CAP_HEIGHT, and sends it before the LED frame is drawn locally.
                    dc_dsk.CreateDesktopBitmap(this.Left, this.Top, main_form.CAP_WIDTH, main_form.CAP_HEIGHT);
                    dc_dsk.Send(main_form.net);
                    this.led_window.GetLED().Draw(gdi_dc);
                    if (led_window.GetLED().notify != null && led_window.GetLED().notify.Playing)
                    {
                        led_window.GetLED().notify.Draw(gdi_dc);
                    }
                    tmp_dc = gdi_dc;
                }
            }
            else
            {
                this.led_window.GetLED().Draw(gdi_dc);
                if (led_window.GetLED().notify != null && led_window.GetLED().notify.Playing)
                {
                    led_window.GetLED().notify.Draw(gdi_dc);
                }
                tmp_dc = gdi_dc;
            }
            
            // The frame reaches the screen when not playing, when playing without network send,
            // when NoDisplayOnNetSend is off, or whenever the network is inactive.
            bool bDrawI = false;
            if (Playing)
            {
                if (!MainForm.lspcfg.EnableNetSend) bDrawI = true;
                else if (!MainForm.lspcfg.NoDisplayOnNetSend)  bDrawI = true;
            }
            else
                bDrawI = true;

            if (bDrawI || !this.main_form.net.Active)
            {
                Graphics g = this.CreateGraphics();
                // An unrotated blit when not playing or at 0 degrees. Otherwise a rotated Draw2 on
                // black, skipped entirely while gdi_dc reports busy.
                if (!Playing || this.iDegree == 0)
                {
                    tmp_dc.Draw(g.GetHdc(), 0, 0, 0, 0);
                    g.ReleaseHdc();
                }
                else if (!this.gdi_dc.bIsBusy)
                {
                    tmp_dc.Draw2(g.GetHdc(), this.iDegree, Color.Black);
                    g.ReleaseHdc();
                }
                g.Dispose();
            }
        }

        /// <summary>
        /// Refresh paints at once, and the flag makes that paint leave only the background.
        /// </summary>
        public void ClearScreen()
        {
            this.bClearScreen = true;
            this.Refresh();
        }

        /// <summary>
        /// Draws the LED window's name in lime at the four corners and the centre. The measured
        /// text size puts the right and bottom copies flush against the edges.
        /// </summary>
        public void ShowLedName(Graphics g)
        {
            Font fm = new Font("Arail", 9);
            Brush bh = new SolidBrush(Color.Lime);
            SizeF sf = g.MeasureString(this.led_window.Name, fm);
            int wd = (int)sf.Width;
            int ht = (int)sf.Height;
            g.DrawString(this.led_window.Name, fm, bh, new Point(0, 0));
            g.DrawString(this.led_window.Name, fm, bh, new Point(this.Width - wd, 0));
            g.DrawString(this.led_window.Name, fm, bh, new Point(0, this.Height - ht));
            g.DrawString(this.led_window.Name, fm, bh, new Point(this.Width - wd, this.Height - ht));
            g.DrawString(this.led_window.Name, fm, bh, new Point((this.Width - wd) / 2, (this.Height - ht) / 2));
        }

        private void PlayForm_Paint(object sender, PaintEventArgs e)
        {
            // Unrotated paint: tiles the background and name overlay if enabled, then blits gdi_dc
            // unless a clear was requested. Rotated playback paints only the rotated frame.
            if (!Playing || this.iDegree == 0)
            {
                #region ***背景图***
                if (this.bmpTexture != null && MainForm.lspcfg.ShowBackImg)
                {
                    TextureBrush br1 = new TextureBrush(this.bmpTexture);
                    e.Graphics.FillRectangle(br1, new Rectangle(0, 0, this.Width, this.Height));
                    this.ShowLedName(e.Graphics);
                }
                #endregion
                if (!this.bClearScreen)
                {
                    gdi_dc.Draw(e.Graphics.GetHdc(), 0, 0, 0, 0);
                    e.Graphics.ReleaseHdc();
                }
                bClearScreen = false;
            }
            else if (!this.gdi_dc.bIsBusy)
            {
                gdi_dc.Draw2(e.Graphics.GetHdc(), iDegree, Color.Black);
                e.Graphics.ReleaseHdc();
            }
        }

        private void PlayForm_MouseEnter(object sender, EventArgs e)
        {
            // Hides the cursor only when the HideMouse setting is on and the form is playing;
            // MouseLeave always shows it again.
            if (MainForm.lspcfg.HideMouse && this.Playing)
            {
                Cursor.Hide();
                bHideCursor = true;
            }
        }
        private void PlayForm_MouseLeave(object sender, EventArgs e)
        {
            Cursor.Show();
            bHideCursor = false;
        }

        #endregion

        #region ***窗体***
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Owns ControlMenu, so Dispose releases the menu with the form.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Right-click menu with two submenus. One re-layers, aligns and tiles items; the other
        /// sets full size or a half, third or quarter of the width or height.
        /// </summary>
        private ContextMenuStrip ControlMenu;
        private ToolStripMenuItem wwwToolStripMenuItem;
        private ToolStripMenuItem 大小Menu;
        private ToolStripMenuItem 全屏Menu;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem 水平全屏Menu;
        private ToolStripMenuItem 水平2Menu;
        private ToolStripMenuItem 水平3Menu;
        private ToolStripMenuItem 水平4Menu;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem 垂直全屏Menu;
        private ToolStripMenuItem 垂直2Menu;
        private ToolStripMenuItem 垂直3Menu;
        private ToolStripMenuItem 垂直4Menu;
        private ToolStripMenuItem 置于顶层ToolStripMenuItem;
        private ToolStripMenuItem 上浮一层ToolStripMenuItem;
        private ToolStripMenuItem 下沉一层ToolStripMenuItem;
        private ToolStripMenuItem 置于底层ToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem 居中放置Menu;
        private ToolStripMenuItem 水平居中Menu;
        private ToolStripMenuItem 垂直居中Menu;
        private ToolStripMenuItem 靠左放置Menu;
        private ToolStripMenuItem 靠右放置Menu;
        private ToolStripMenuItem 靠上放置Menu;
        private ToolStripMenuItem 靠下放置Menu;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripMenuItem 水平平铺Menu;
        private ToolStripMenuItem 垂直平铺Menu;

        /// <summary>
        /// Builds both submenus and wires each handler. The fraction items share one handler per
        /// direction, with their divisor stored in Tag. It also makes the form borderless, black
        /// and absent from the taskbar, and hooks Load, Paint, MouseEnter, MouseLeave and
        /// FormClosing.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlayForm));
            this.ControlMenu = new ContextMenuStrip(this.components);
            this.wwwToolStripMenuItem = new ToolStripMenuItem();
            this.置于顶层ToolStripMenuItem = new ToolStripMenuItem();
            this.上浮一层ToolStripMenuItem = new ToolStripMenuItem();
            this.下沉一层ToolStripMenuItem = new ToolStripMenuItem();
            this.置于底层ToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem4 = new ToolStripSeparator();
            this.居中放置Menu = new ToolStripMenuItem();
            this.水平居中Menu = new ToolStripMenuItem();
            this.垂直居中Menu = new ToolStripMenuItem();
            this.靠左放置Menu = new ToolStripMenuItem();
            this.靠右放置Menu = new ToolStripMenuItem();
            this.靠上放置Menu = new ToolStripMenuItem();
            this.靠下放置Menu = new ToolStripMenuItem();
            this.toolStripMenuItem5 = new ToolStripSeparator();
            this.水平平铺Menu = new ToolStripMenuItem();
            this.垂直平铺Menu = new ToolStripMenuItem();
            this.大小Menu = new ToolStripMenuItem();
            this.全屏Menu = new ToolStripMenuItem();
            this.toolStripMenuItem1 = new ToolStripSeparator();
            this.水平全屏Menu = new ToolStripMenuItem();
            this.水平2Menu = new ToolStripMenuItem();
            this.水平3Menu = new ToolStripMenuItem();
            this.水平4Menu = new ToolStripMenuItem();
            this.toolStripMenuItem2 = new ToolStripSeparator();
            this.垂直全屏Menu = new ToolStripMenuItem();
            this.垂直2Menu = new ToolStripMenuItem();
            this.垂直3Menu = new ToolStripMenuItem();
            this.垂直4Menu = new ToolStripMenuItem();
            this.ControlMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // ControlMenu
            // 
            this.ControlMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.wwwToolStripMenuItem,
            this.大小Menu});
            this.ControlMenu.Name = "ControlMenu";
            resources.ApplyResources(this.ControlMenu, "ControlMenu");
            // 
            // wwwToolStripMenuItem
            // 
            this.wwwToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.置于顶层ToolStripMenuItem,
            this.上浮一层ToolStripMenuItem,
            this.下沉一层ToolStripMenuItem,
            this.置于底层ToolStripMenuItem,
            this.toolStripMenuItem4,
            this.居中放置Menu,
            this.水平居中Menu,
            this.垂直居中Menu,
            this.靠左放置Menu,
            this.靠右放置Menu,
            this.靠上放置Menu,
            this.靠下放置Menu,
            this.toolStripMenuItem5,
            this.水平平铺Menu,
            this.垂直平铺Menu});
            this.wwwToolStripMenuItem.Name = "wwwToolStripMenuItem";
            resources.ApplyResources(this.wwwToolStripMenuItem, "wwwToolStripMenuItem");
            // 
            // 置于顶层ToolStripMenuItem
            // 
            this.置于顶层ToolStripMenuItem.Name = "置于顶层ToolStripMenuItem";
            resources.ApplyResources(this.置于顶层ToolStripMenuItem, "置于顶层ToolStripMenuItem");
            this.置于顶层ToolStripMenuItem.Click += new System.EventHandler(this.置于顶层ToolStripMenuItem_Click);
            // 
            // 上浮一层ToolStripMenuItem
            // 
            this.上浮一层ToolStripMenuItem.Name = "上浮一层ToolStripMenuItem";
            resources.ApplyResources(this.上浮一层ToolStripMenuItem, "上浮一层ToolStripMenuItem");
            this.上浮一层ToolStripMenuItem.Click += new System.EventHandler(this.上浮一层ToolStripMenuItem_Click);
            // 
            // 下沉一层ToolStripMenuItem
            // 
            this.下沉一层ToolStripMenuItem.Name = "下沉一层ToolStripMenuItem";
            resources.ApplyResources(this.下沉一层ToolStripMenuItem, "下沉一层ToolStripMenuItem");
            this.下沉一层ToolStripMenuItem.Click += new System.EventHandler(this.下沉一层ToolStripMenuItem_Click);
            // 
            // 置于底层ToolStripMenuItem
            // 
            this.置于底层ToolStripMenuItem.Name = "置于底层ToolStripMenuItem";
            resources.ApplyResources(this.置于底层ToolStripMenuItem, "置于底层ToolStripMenuItem");
            this.置于底层ToolStripMenuItem.Click += new System.EventHandler(this.置于底层ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            resources.ApplyResources(this.toolStripMenuItem4, "toolStripMenuItem4");
            // 
            // 居中放置Menu
            // 
            this.居中放置Menu.Name = "居中放置Menu";
            resources.ApplyResources(this.居中放置Menu, "居中放置Menu");
            this.居中放置Menu.Click += new System.EventHandler(this.居中放置Menu_Click);
            // 
            // 水平居中Menu
            // 
            this.水平居中Menu.Name = "水平居中Menu";
            resources.ApplyResources(this.水平居中Menu, "水平居中Menu");
            this.水平居中Menu.Click += new System.EventHandler(this.水平居中Menu_Click);
            // 
            // 垂直居中Menu
            // 
            this.垂直居中Menu.Name = "垂直居中Menu";
            resources.ApplyResources(this.垂直居中Menu, "垂直居中Menu");
            this.垂直居中Menu.Click += new System.EventHandler(this.垂直居中Menu_Click);
            // 
            // 靠左放置Menu
            // 
            this.靠左放置Menu.Name = "靠左放置Menu";
            resources.ApplyResources(this.靠左放置Menu, "靠左放置Menu");
            this.靠左放置Menu.Click += new System.EventHandler(this.靠左放置Menu_Click);
            // 
            // 靠右放置Menu
            // 
            this.靠右放置Menu.Name = "靠右放置Menu";
            resources.ApplyResources(this.靠右放置Menu, "靠右放置Menu");
            this.靠右放置Menu.Click += new System.EventHandler(this.靠右放置Menu_Click);
            // 
            // 靠上放置Menu
            // 
            this.靠上放置Menu.Name = "靠上放置Menu";
            resources.ApplyResources(this.靠上放置Menu, "靠上放置Menu");
            this.靠上放置Menu.Click += new System.EventHandler(this.靠上放置Menu_Click);
            // 
            // 靠下放置Menu
            // 
            this.靠下放置Menu.Name = "靠下放置Menu";
            resources.ApplyResources(this.靠下放置Menu, "靠下放置Menu");
            this.靠下放置Menu.Click += new System.EventHandler(this.靠下放置Menu_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            resources.ApplyResources(this.toolStripMenuItem5, "toolStripMenuItem5");
            // 
            // 水平平铺Menu
            // 
            this.水平平铺Menu.Name = "水平平铺Menu";
            resources.ApplyResources(this.水平平铺Menu, "水平平铺Menu");
            this.水平平铺Menu.Click += new System.EventHandler(this.水平平铺Menu_Click);
            // 
            // 垂直平铺Menu
            // 
            this.垂直平铺Menu.Name = "垂直平铺Menu";
            resources.ApplyResources(this.垂直平铺Menu, "垂直平铺Menu");
            this.垂直平铺Menu.Click += new System.EventHandler(this.垂直平铺Menu_Click);
            // 
            // 大小Menu
            // 
            this.大小Menu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.全屏Menu,
            this.toolStripMenuItem1,
            this.水平全屏Menu,
            this.水平2Menu,
            this.水平3Menu,
            this.水平4Menu,
            this.toolStripMenuItem2,
            this.垂直全屏Menu,
            this.垂直2Menu,
            this.垂直3Menu,
            this.垂直4Menu});
            this.大小Menu.Name = "大小Menu";
            resources.ApplyResources(this.大小Menu, "大小Menu");
            // 
            // 全屏Menu
            // 
            this.全屏Menu.Name = "全屏Menu";
            resources.ApplyResources(this.全屏Menu, "全屏Menu");
            this.全屏Menu.Click += new System.EventHandler(this.全屏Menu_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // 水平全屏Menu
            // 
            this.水平全屏Menu.Name = "水平全屏Menu";
            resources.ApplyResources(this.水平全屏Menu, "水平全屏Menu");
            this.水平全屏Menu.Tag = "1";
            this.水平全屏Menu.Click += new System.EventHandler(this.水平全屏Menu_Click);
            // 
            // 水平2Menu
            // 
            this.水平2Menu.Name = "水平2Menu";
            resources.ApplyResources(this.水平2Menu, "水平2Menu");
            this.水平2Menu.Tag = "2";
            this.水平2Menu.Click += new System.EventHandler(this.水平全屏Menu_Click);
            // 
            // 水平3Menu
            // 
            this.水平3Menu.Name = "水平3Menu";
            resources.ApplyResources(this.水平3Menu, "水平3Menu");
            this.水平3Menu.Tag = "3";
            this.水平3Menu.Click += new System.EventHandler(this.水平全屏Menu_Click);
            // 
            // 水平4Menu
            // 
            this.水平4Menu.Name = "水平4Menu";
            resources.ApplyResources(this.水平4Menu, "水平4Menu");
            this.水平4Menu.Tag = "4";
            this.水平4Menu.Click += new System.EventHandler(this.水平全屏Menu_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // 垂直全屏Menu
            // 
            this.垂直全屏Menu.Name = "垂直全屏Menu";
            resources.ApplyResources(this.垂直全屏Menu, "垂直全屏Menu");
            this.垂直全屏Menu.Tag = "1";
            this.垂直全屏Menu.Click += new System.EventHandler(this.垂直全屏Menu_Click);
            // 
            // 垂直2Menu
            // 
            this.垂直2Menu.Name = "垂直2Menu";
            resources.ApplyResources(this.垂直2Menu, "垂直2Menu");
            this.垂直2Menu.Tag = "2";
            this.垂直2Menu.Click += new System.EventHandler(this.垂直全屏Menu_Click);
            // 
            // 垂直3Menu
            // 
            this.垂直3Menu.Name = "垂直3Menu";
            resources.ApplyResources(this.垂直3Menu, "垂直3Menu");
            this.垂直3Menu.Tag = "3";
            this.垂直3Menu.Click += new System.EventHandler(this.垂直全屏Menu_Click);
            // 
            // 垂直4Menu
            // 
            this.垂直4Menu.Name = "垂直4Menu";
            resources.ApplyResources(this.垂直4Menu, "垂直4Menu");
            this.垂直4Menu.Tag = "4";
            this.垂直4Menu.Click += new System.EventHandler(this.垂直全屏Menu_Click);
            // 
            // PlayForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this, "$this");
            this.CausesValidation = false;
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PlayForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.PlayForm_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.PlayForm_Paint);
            this.MouseEnter += new System.EventHandler(this.PlayForm_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.PlayForm_MouseLeave);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PlayForm_FormClosing);
            this.ControlMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }//form

}//namesapce
