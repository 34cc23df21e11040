/*
 * Base class for items shown on a page: it keeps the item's bounds, colors, border, optional
 * transition effect, background image and text mask, and renders them with GDI device contexts.
 * SaveImage fills gdi_dc with the item's content. Draw then moves that content into gdi_buf_dc,
 * either directly or through the effect, and blits the result onto the player's DC at Left and
 * Top, using color_key for transparent areas, the background and the mask. _process is called per
 * tick to decide when an item's play has ended. Property setters push changes to the hosted
 * control and ask the parent page to refresh, and the XmlInclude list lets XmlSerializer read and
 * write the listed subclasses.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.IO;
using AxShockwaveFlashObjects;

namespace CallaFen
{
    //静态类型
    [XmlInclude(typeof(TimerItem)),
    XmlInclude(typeof(TextItem)),
    XmlInclude(typeof(WebItem)),
    XmlInclude(typeof(MyWeather)),
    XmlInclude(typeof(LspCopyBox)),
    XmlInclude(typeof(DVDItem)),
    XmlInclude(typeof(SLTextItem)),
    XmlInclude(typeof(FileItem)),
    XmlInclude(typeof(TableItem)),
    XmlInclude(typeof(VideoInputItem))]

    public class PlayItem : BindItem
    {
        //属性
        #region public members
        public Color color_key = Color.FromArgb(255, 1, 1, 1);
        /// <summary>
        /// Item content at Width x Height, filled by SaveImage or by the control's DrawToDC.
        /// </summary>
        protected GDIDC gdi_dc = new GDIDC();
        /// <summary>
        /// Frame that Draw blits: a copy of gdi_dc, or the effect's output when one is set;
        /// SaveImage always allocates it together with gdi_dc.
        /// </summary>
        protected GDIDC gdi_buf_dc = new GDIDC();
        #endregion
        #region private members
        private bool bSelected = false;
        /// <summary>
        /// Transition effect; null means the content is shown as is.
        /// </summary>
        protected Effect effect;
        /// <summary>
        /// Seconds the current item has been on screen, advanced in _process only after the effect
        /// has finished.
        /// </summary>
        protected float stay_time;
        /// <summary>
        /// Hosted WinForms control; its type selects the branches taken in Draw, SaveImage and
        /// _process.
        /// </summary>
        protected Control control = null;
        private Color _BgColor = Color.Black;
        
        protected Color _BorderColor = Color.Blue;

       
        private bool _Transparent = false;
        protected int _Left;
        protected int _Top;
        protected int _Width;
        protected int _Height;
        protected string _Border = ZjStr.str_Null;

        /// <summary>
        /// Owning page; it is null until SetParent, and the setters check it before refreshing.
        /// </summary>
        protected Page Parent;
        /// <summary>
        /// Player size seen at the last SetParent, used to rescale the bounds when the player size
        /// changes; zero means the item has not been attached yet.
        /// </summary>
        public int oldPlayerWidth = 0, oldPlayerHeight = 0;
        /// <summary>
        /// Set by Open and used by _process to read the media position at most about once a second.
        /// </summary>
        private DateTime startTime;
        #endregion

        //效果
        public virtual void SetEffect(string effect_name, float speed)
        {
            // Effects are sized from the control, so without a control no effect is kept.
            if (control == null)
            {
                effect = null;
                return;
            }
            try
            {
                if (effect_name == ZjStr.str_Eff_Suiji)
                {
                    Random rand = new Random((int)System.DateTime.Now.Ticks);
                    // Picks the i-th entry of Effect.Effects: with three effects and i = 1, the
                    // loop passes the first entry and takes the second. An empty table throws
                    // here, and the catch turns that into no effect.
                    int i = rand.Next() % (Effect.Effects.Count);
                    System.Type effect_type = null;
                    foreach (KeyValuePair<string, Type> kv in Effect.Effects)
                    {
                        if (i-- == 0)
                        {
                            effect_type = kv.Value;
                            break;
                        }
                        else if (effect_type == null)
                        {
                            effect_type = kv.Value;
                        }
                    }
                    this.effect = Activator.CreateInstance(effect_type) as Effect;
                    effect.SetSize(control.Width, control.Height);
                }
                else if (effect_name == ZjStr.str_Eff_Jingzhi)
                {
                    effect = null;
                }
                else
                {
                    // A name that is not in Effect.Effects throws KeyNotFoundException, which is
                    // caught below so the item plays without an effect.
                    this.effect = Activator.CreateInstance(Effect.Effects[effect_name]) as Effect;
                    effect.SetSize(control.Width, control.Height);
                }
            }
            catch (Exception)
            {
                effect = null;
            }

            if (effect != null)
            {
                // Speed is truncated to an int, so 2.9 becomes 2; the reset here passes null, and
                // Open resets again with gdi_buf_dc.
                effect.speed = (int)speed;
                effect.reset(null);
            }

        }

        #region Get/Set Property
        [XmlIgnore]
        public Color BgColor
        {
            get { return _BgColor; }
            set
            {
                // A transparent text or web box is painted with color_key instead of the
                // background, so later transparent blits leave that color out.
                _BgColor = value;
                if (control != null)
                {
                    if (control is MyTextBox)
                    {
                        MyTextBox c = control as MyTextBox;
                        if (_Transparent)
                            c.BgColor = color_key;
                        else
                            c.BgColor = BgColor;

                    }
                    else if (control is MyWebBox)
                    {
                        MyWebBox c = control as MyWebBox;
                        if (_Transparent)
                            c.BgColor = color_key;
                        else
                            c.BgColor = BgColor;
                    }
                }
                if (Parent != null)
                    Parent.Refresh();
            }
        }
        [XmlAttribute("BgColor")]
        public string BgColorHtml
        {
            get { return ColorTranslator.ToHtml(_BgColor); }
            // Writes the field directly, so loading from XML neither touches the control nor
            // refreshes the page.
            set { _BgColor = ColorTranslator.FromHtml(value); }
        }
        [XmlIgnore]
        public Color BorderColor
        {
            get { return _BorderColor; }
            set
            {
                _BorderColor = value;
                if (Parent != null)
                    Parent.Refresh();
            }
        }
        [XmlAttribute("BorderColor")]
        public string BorderColorHtml
        {
            get { return ColorTranslator.ToHtml(BorderColor); }
            // Unlike BgColorHtml, this goes through BorderColor, so an attached page refreshes.
            set { BorderColor = ColorTranslator.FromHtml(value); }
        }

        /// <summary>
        /// Background image pre-rendered at the item size by SetBackground and drawn under the
        /// content in Draw.
        /// </summary>
        protected GDIDC  _bg_dc = null;
        private string _bg_mode;

        [XmlAttribute]
        public bool Transparent
        {
            get { return _Transparent; }
            set
            {
                _Transparent = value;
                if (control != null)
                {
                    if (control is MyTextBox)
                    {
                        MyTextBox c = control as MyTextBox;
                        if (_Transparent)
                            c.BgColor = color_key;
                        else
                            c.BgColor = BgColor;
                        // The text box's own BackColor follows as well, so the control paints the
                        // key color while transparent.
                        c.BackColor = c.BgColor;
                    }
                    else if (control is MyWebBox)
                    {
                        MyWebBox c = control as MyWebBox;
                        if (_Transparent)
                        {
                            c.BgColor = color_key;
                            if (c.Document != null)
                                c.Document.BackColor = color_key;
                        }
                        else
                        {
                            c.BgColor = BgColor;
                            if (c.Document != null)
                                c.Document.BackColor = BgColor;
                        }

                    }
                }
                // The content is re-rendered so that gdi_dc is cleared with the new color, then
                // the player is invalidated to repaint.
                if (Parent != null)
                {
                    SaveImage();
                    Parent.GetPlayer().Invalidate();
                }
            }
        }
        [XmlAttribute]
        public int Left
        {
            get { return this._Left; }
            set
            {
                // Only a real change moves the control, refreshes text-box content through
                // RefreshWeather and refreshes the page; Top follows the same pattern.
                if (value != _Left)
                {
                    this._Left = value;
                    if (control != null)
                    {
                        control.Left = value;
                        if (control is MyTextBox)
                        {
                            RefreshWeather();
                        }
                    }
                    if (Parent != null)
                        Parent.Refresh();
                }
            }
        }
        [XmlAttribute]
        public int Top
        {
            get { return this._Top; }
            set
            {
                if (value != this._Top)
                {
                    this._Top = value;
                    if (control != null)
                    {
                        control.Top = value;
                        if (control is MyTextBox)
                        {
                            RefreshWeather();
                        }
                    }
                    if (Parent != null)
                        Parent.Refresh();
                }
            }
        }
        [XmlAttribute]
        public int Width
        {
            get { return this._Width; }
            set
            {
                if (value != this._Width)
                {
                    // A new width makes SaveImage reallocate both buffers at the new size, and the
                    // item is then re-selected on the player unless _pushed is set; Height does
                    // the same and also refreshes the page.
                    this._Width = value;

                    if (control != null)
                    {
                        control.Width = value;
                        if (control is MyTextBox)
                        {
                            RefreshWeather();
                        }
                    }
                    SaveImage();
                    if (Parent != null)
                    {
                        if (!Parent.GetPlayer()._pushed)
                            Parent.GetPlayer().SelectItem(this);
                    }
                }
            }
        }
        [XmlAttribute]
        public int Height
        {
            get { return this._Height; }
            set
            {
                if (value != this._Height)
                {
                    this._Height = value;

                    if (control != null)
                    {
                        control.Height = value;
                        if (control is MyTextBox)
                        {
                            RefreshWeather();
                        }
                    }
                    SaveImage();
                    if (Parent != null)
                    {
                        Parent.Refresh();
                        if (!Parent.GetPlayer()._pushed)
                            Parent.GetPlayer().SelectItem(this);
                    }
                }
            }
        }
        [XmlAttribute]
        public string Border
        {
            get { return this._Border; }
            set
            {
                this._Border = value;
                if (Parent != null)
                    Parent.Refresh();
            }
        }
        #endregion
        public PlayItem()
        {
            //create
            this.Border = ZjStr.str_Null;
            // Border and BorderColor go through their setters, which skip the refresh because
            // Parent is still null.
            this.BorderColor = System.Drawing.Color.Blue;
            oldPlayerWidth = 0;
            oldPlayerHeight = 0;
            Parent = null;
            effect = null;
            control = null;
            bSelected = false;
            _bg_dc = null;
            _mask_dc = null;
        }

        /// <summary>
        /// Attaches the item to a page and rescales its bounds by the ratio of the new player size
        /// to the one recorded last time. For example, with a stored width of 640 and a new width
        /// of 1280, _Left 100 and _Width 50 become 200 and 100. The fields are written directly, so
        /// no control moves and no refresh runs; page must not be null.
        /// </summary>
        public void SetParent(Page page)
        {
            Parent = page;
            int w = Parent.GetPlayer().Width;
            int h = Parent.GetPlayer().Height;
            if (oldPlayerHeight != 0 && oldPlayerHeight != h)
            {
                _Top = (int)((float)h / (float)oldPlayerHeight * _Top);
                _Height = (int)((float)h / (float)oldPlayerHeight * _Height);
            }
            if (oldPlayerWidth != 0 && oldPlayerWidth != w)
            {
                _Left = (int)((float)w / (float)oldPlayerWidth * _Left);
                _Width = (int)((float)w / (float)oldPlayerWidth * _Width);
            }
            oldPlayerWidth = w;
            oldPlayerHeight = h;
        }
        #region public override function
        public Page GetParent()
        {
            return Parent;
        }
        [XmlAttribute]
        public override string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                // Each rename is reported to the parent page through ChangeItemName.
                _Name = value;
                if (Parent != null)
                    Parent.ChangeItemName(this);
            }
        }

        public virtual void RefreshWeather()
        { }

        public virtual void Open()
        {
            // Restarts the timing: stay_time and startTime are reset, and the effect restarts on
            // gdi_buf_dc.
            stay_time = 0;
            startTime = DateTime.Now;
            if (effect != null)
            {
                effect.reset(gdi_buf_dc);
            }
        }
        public override void Play()
        {
            base.Play();
        }
        public virtual void Show()
        {}
        public virtual void Hide()
        { }
        public virtual void Close()
        {
            
            // Releases resources in order: media stopped, image freed, effect disposed, then the
            // control disposed; the background and mask DCs go too, while gdi_dc and gdi_buf_dc
            // stay until Del.
            Opened = false;

            Stop();
            if (control != null)
            {
                if (control is MyMediaBox)
                {
                    ((control as MyMediaBox)).Stop();
                }
                if (control is MyImageBox && (control as MyImageBox).Image != null)
                {
                    (control as MyImageBox).Image.Dispose();
                    (control as MyImageBox).Image = null;
                }
                // The effect is disposed here only when a control exists; with no control it stays
                // set.
                if (effect != null)
                {
                    effect.Dispose();
                    effect = null;
                }
                control.Dispose();
                control = null;
            }
            if (_bg_dc != null && _bg_dc.hDC != IntPtr.Zero)
            {
                _bg_dc.Dispose();
                _bg_dc = null;
            }
            if (_mask_dc != null && _mask_dc.hDC != IntPtr.Zero)
            {
                _mask_dc.Dispose();
                _mask_dc = null;
            }
        }
        public override void Del()
        {
            // SaveImage creates both buffers together, so the handle of one stands for both.
            if (gdi_buf_dc.hDC != IntPtr.Zero)
            {
                gdi_dc.Dispose();
                gdi_buf_dc.Dispose();
            }
            if (_bg_dc != null && _bg_dc.hDC != IntPtr.Zero)
            {
                _bg_dc.Dispose();
                _bg_dc = null;
            }
            if (_mask_dc != null && _mask_dc.hDC != IntPtr.Zero)
            {
                _mask_dc.Dispose();
                _mask_dc = null;
            }
        }
        public override void Tick()
        {}
        #endregion

        #region 背景图片
        /// <summary>
        /// Pre-renders the image file at the current Width x Height in the given mode; an empty or
        /// missing path, or an image that fails to load, leaves no background.
        /// </summary>
        public void SetBackground(string name, string mode)
        {
            if (!string.IsNullOrEmpty(name) && System.IO.File.Exists(name))
            {
                _bg_mode = mode;
                if (_bg_dc != null && _bg_dc.hDC != IntPtr.Zero)
                {
                    _bg_dc.Dispose();
                    _bg_dc = null;
                }
                _bg_dc = new GDIDC();
                _bg_dc.CreateBitmap(Width, Height);
                Image image = null;
                try
                {
                    image = Image.FromFile(name);
                }
                catch
                {
                    image = null;
                }
                if (image != null)
                {
                    Graphics graph = Graphics.FromHdc(_bg_dc.hDC);
                    // Blue is filled first and stays visible wherever the image does not cover,
                    // for example around a small centered image.
                    graph.FillRectangle(new SolidBrush(System.Drawing.Color.Blue), 0, 0, Width, Height);
                    if (_bg_mode == ZjStr.str_Imgmode_Suofang)
                    {
                        graph.DrawImage(image, new Rectangle(0, 0, Width, Height));
                    }
                    else if (_bg_mode == ZjStr.str_Imgmode_Juzhong)
                    {
                        // Centered at native size; an image larger than the item gets negative
                        // offsets and is cropped evenly, e.g. a width of 300 inside 200 gives x =
                        // -50.
                        graph.DrawImage(image, (Width - image.Width) / 2, (Height - image.Height) / 2, image.Width, image.Height);
                    }
                    else
                    {
                        // Any other mode tiles the image across the item.
                        TextureBrush tb = new TextureBrush(image);
                        graph.FillRectangle(tb, new Rectangle(0, 0, Width, Height));
                    }
                    image.Dispose();
                    image = null;
                    graph.Dispose();
                }
                else
                {
                    _bg_dc.Dispose();
                    _bg_dc = null;
                }
            }
            else
            {
                if (_bg_dc != null && _bg_dc.hDC != IntPtr.Zero)
                {
                    _bg_dc.Dispose();
                    _bg_dc = null;
                }
            }
        }
        #endregion

        /// <summary>
        /// Maps text mask names to PNG files under the application's res folder; the str_Null entry
        /// maps to an empty path, which SetTextMask treats as no mask.
        /// </summary>
        public static Dictionary<string, string> TextMasks = new Dictionary<string, string>
        {
            {ZjStr.str_Null, ""},
            {ZjStr.str_tm_Xuanli, MainForm.myAppPath+"res\\mskCai.png"},
            {ZjStr.str_tm_Caihong, MainForm.myAppPath+"res\\mskCaihong.png"},
            {ZjStr.str_tm_Chun, MainForm.myAppPath+"res\\mskChun.png"},
            {ZjStr.str_tm_Xia, MainForm.myAppPath+"res\\mskXia.png"},
            {ZjStr.str_tm_Qiu, MainForm.myAppPath+"res\\mskQiu.png"},
            {ZjStr.str_tm_Dong, MainForm.myAppPath+"res\\mskDong.png"},
            {ZjStr.str_tm_Lan, MainForm.myAppPath+"res\\mskLan.png"},
            {ZjStr.str_tm_Tong, MainForm.myAppPath+"res\\mskTong.png"},
            {ZjStr.str_tm_Tiandi, MainForm.myAppPath+"res\\mskTiandi.png"},
        };

        #region 文本遮罩

        private GDIDC _mask_dc = null;
        /// <summary>
        /// A name that is not in TextMasks throws KeyNotFoundException from the indexer; an empty
        /// path or a missing file removes the current mask.
        /// </summary>
        public void SetTextMask(string sMaskName)
        {
            if (!string.IsNullOrEmpty(sMaskName) && !string.IsNullOrEmpty(TextMasks[sMaskName]) && File.Exists(TextMasks[sMaskName]))
            {
                string sMaskFileName = TextMasks[sMaskName];

                if (_mask_dc != null && _mask_dc.hDC != IntPtr.Zero)
                {
                    _mask_dc.Dispose();
                    _mask_dc = null;
                }
                _mask_dc = new GDIDC();
                _mask_dc.CreateBitmap(Width, Height);
                Graphics graph = Graphics.FromHdc(_mask_dc.hDC);
                // The mask is stretched to the item size at the time of the call.
                graph.DrawImage(new Bitmap(sMaskFileName.Replace('\\', '/')), new Rectangle(0, 0, Width, Height));
                graph.Dispose();
            }
            else
            {
                if (_mask_dc != null && _mask_dc.hDC != IntPtr.Zero)
                {
                    _mask_dc.Dispose();
                    _mask_dc = null;
                }
            }
        }
        #endregion


        //绘制播放
        public virtual void Draw(GDIDC dc)
        {
            // Media controls draw themselves while playing; when stopped, or paused for video
            // input, the buffer is filled with the background color and blitted instead.
            if (control != null && control is MyMediaBox)
            {
                MyMediaBox media = (control as MyMediaBox);
                if ( media.state == MyMediaBox.VideoState.vsStop
                    || (this is VideoInputItem && media.state == MyMediaBox.VideoState.vsPause))
                {
                    gdi_buf_dc.Clear(BgColor);
                    gdi_buf_dc.Draw(dc.hDC, Left, Top, 0, 0);
                }
                else
                {
                    media.Draw(dc.hDC);
                }
            }
            else if (control != null && control is AxShockwaveFlash)
            {
                AxShockwaveFlash flash = control as AxShockwaveFlash;
                if (flash != null)
                {
                    // Flash content is read from the control's window DC and copied straight to
                    // the target; the finally block releases the DC even if the copy fails.
                    System.Drawing.Graphics graph = flash.CreateGraphics();
                    IntPtr global_dc = IntPtr.Zero;
                    try
                    {
                        global_dc = graph.GetHdc();
                        if (global_dc != IntPtr.Zero)
                            dc.Copy(global_dc, Left, Top, flash.Width, flash.Height);
                    }
                    finally
                    {
                        graph.ReleaseHdc(global_dc);
                        graph.Dispose();
                    }
                }
            }
            else
            {
                // Renders lazily when the content buffer was never allocated.
                if (gdi_dc.hDC == IntPtr.Zero)
                {
                    this.SaveImage();
                }
                if (effect != null)
                {
                    // The effect draws from gdi_dc into a buffer cleared to color_key, so areas it
                    // has not revealed yet keep the key color.
                    gdi_buf_dc.Clear(color_key);
                    effect.refresh(gdi_buf_dc, gdi_dc);
                }
                else
                {
                    gdi_dc.Draw(gdi_buf_dc.hDC, 0, 0, 0, 0);
                }
                if (_mask_dc != null && _mask_dc.hDC != IntPtr.Zero)
                {
                    // A temporary bitmap takes a copy of the frame for MaskCopy with the mask and
                    // color_key, leaving gdi_buf_dc untouched; it is allocated and freed on every
                    // Draw.
                    GDIDC align = new GDIDC();
                    align.CreateBitmap(Width, Height);
                    gdi_buf_dc.Draw(align.hDC, 0, 0, 0, 0);
                    align.MaskCopy(_mask_dc.hDC, color_key);
                    // Over a background the key color is passed as transparent; without one it is
                    // only when Transparent is set, and otherwise the frame is copied opaque.
                    if (_bg_dc != null && _bg_dc.hDC != IntPtr.Zero)
                    {
                        _bg_dc.Draw(dc.hDC, Left, Top, 0, 0);
                        align.DrawTransparent(dc.hDC, Left, Top, 0, 0, color_key);
                    }
                    else if (Transparent == true)
                        align.DrawTransparent(dc.hDC, Left, Top, 0, 0, color_key);
                    else
                        align.Draw(dc.hDC, Left, Top, 0, 0);
                    align.Dispose();
                }
                else if (_bg_dc != null && _bg_dc.hDC != IntPtr.Zero)
                {
                    // Without a mask, the frame is laid over the background with color_key passed
                    // as the transparent color.
                    _bg_dc.Draw(dc.hDC, Left, Top, 0, 0);
                    gdi_buf_dc.DrawTransparent(dc.hDC, Left, Top, 0, 0, color_key);
                }
                else
                {
                    if (Transparent == true)
                        gdi_buf_dc.DrawTransparent(dc.hDC, Left, Top, 0, 0, color_key);
                    else
                        gdi_buf_dc.Draw(dc.hDC, Left, Top, 0, 0);
                }
            }
        }

        //处理播放
        protected bool _process(EffectItem item)
        {
            
            // Returns true when the item's play has finished and false while it should keep
            // playing; the branch taken depends on the item type.
            if (item is MediaFileItem)
            {
                MyMediaBox media = control as MyMediaBox;
                if ((item as MediaFileItem).videostate == (int)MyMediaBox.VideoState.vsPlay)
                {
                    // The position is sampled at most once per second of wall time and stored only
                    // if it does not exceed the video length.
                    TimeSpan naSpan = DateTime.Now.Subtract(startTime);
                    if (naSpan.TotalSeconds>1)
                    {
                        startTime = DateTime.Now;
                        long l = media.GetCurrentPos();
                        if (l <= (item as MediaFileItem).GetVideoLen())
                            (item as MediaFileItem).LCurrentPos = l;
                    }
                    return false;
                }
                else
                    return true;
            }
            if (item is FlashFileItem)
            {
                AxShockwaveFlash FLASH = control as AxShockwaveFlash;
                // At the end the movie is stopped; otherwise a movie that is not playing is
                // started again.
                if ((item as FlashFileItem).IsPlayEnd())
                {
                    FLASH.Stop();
                    return true;
                }

                if (FLASH.Playing == false)
                    FLASH.Play();
                return false;
            }
            if (item is PptFileItem)
            {
                // A PptFileItem is done once its state is back at the default value.
                if (item.state != default(BindItem.State))
                    return false;
                else
                    return true;
            }
            // An item in the default state counts as finished without any timing.
            if (item.state == default(BindItem.State))
                return true;
            // While the effect still runs, stay_time does not advance, so the stay time counts
            // from the end of the transition.
            if (effect!=null && !effect.tick())
            {
                return false;
            }
            // Ticknum is divided by 1000, so a value of 40 adds 0.04 seconds per call.
            stay_time += Effect.Ticknum / 1000.0f;
            float play_time = 0;
            try
            {
                // float.Parse uses the current culture; an unparsable value becomes 0 and is
                // written back, so the stay is over on this call.
                play_time = float.Parse(item.StayTime);
            }
            catch
            {
                play_time = 0;
                item.StayTime = "0";
            }
            
            if (stay_time >= play_time)
            {
                
               
                // The local control hides the field; items whose control is not a MyDrawControl
                // never finish here and keep returning false.
                MyDrawControl control = this.control as MyDrawControl;
                if (control != null)
                {
                    // When NextPage returns false, the timer and effect restart and the content is
                    // re-rendered, and the method returns false; when it returns true, the item
                    // ends.
                    if (!control.NextPage())
                    {
                        if (effect != null)
                            effect.reset(gdi_buf_dc);
                        stay_time = 0;
                        SaveImage();
                    }
                    else
                    {
                        if (item is TextItemItem)
                        {
                            TextItemItem ii = item as TextItemItem;
                            // A text item is stopped only when its SLTextItem parent holds more
                            // than one item; true is returned either way.
                            SLTextItem share = ii.GetParent() as SLTextItem;
                            //FREE PLAY
                            if ((share != null) && (share.Items.Count > 1)) //enough to free play
                                item.Stop();
                        }
                        else
                        {
                            item.Stop();
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        public void Select()
        {
            if(!bSelected)
                bSelected = true;
        }
        public void UnSelect()
        {
            if(bSelected)
                bSelected = false;
        }

        /// <summary>
        /// Set to false by Close.
        /// </summary>
        public bool Opened { get; set; }

        //绘制控件
        public virtual void DrawItem(GDIDC dc)
        {
        }
        //截图
        public void SaveImage()
        {
            // Buffers are recreated when missing or when Width or Height has changed, and both
            // start cleared to color_key.
            if (gdi_dc.hDC == IntPtr.Zero || gdi_dc.Width != Width || gdi_dc.Height != Height)
            {
                if (gdi_dc.hDC != IntPtr.Zero)
                {
                    gdi_dc.Dispose();
                    gdi_buf_dc.Dispose();
                }
                gdi_dc.CreateBitmap(Width, Height);
                gdi_dc.Clear(color_key);
                gdi_buf_dc.CreateBitmap(Width, Height);
                gdi_buf_dc.Clear(color_key);
                gdi_buf_dc.SetStretchMode(3);
            }

            AxShockwaveFlash flash = control as AxShockwaveFlash;
            if (flash != null)
            {
                System.Drawing.Graphics graph = flash.CreateGraphics();
                IntPtr global_dc = IntPtr.Zero;
                global_dc = graph.GetHdc();
                if (global_dc != IntPtr.Zero)
                    gdi_dc.Copy(global_dc, 0, 0, flash.Width, flash.Height);

                graph.ReleaseHdc(global_dc);
                graph.Dispose();
            }
            else
            {
                //强制绘制
                if (control != null && control is MyDrawControl)
                {
                    (control as MyDrawControl).DrawToDC(gdi_dc);
                    // Controls that draw themselves fill gdi_dc, and the render ends here.
                    return;
                }

                //线程内部绘制
                if (this is TimerItem)
                {
                    // TimerItem content comes from its DrawItem override.
                    DrawItem(gdi_dc);
                    return;
                }


                // Other items get gdi_dc cleared to the key color or to the background; gdi_buf_dc
                // is cleared too, except for FileItem, which keeps its previous frame.
                if (Transparent)
                {
                    gdi_dc.Clear(color_key);
                }
                else
                {
                    gdi_dc.Clear(BgColor);
                }
                if (!(this is FileItem))
                    gdi_buf_dc.Clear(color_key);
            }
        }
    }
}
