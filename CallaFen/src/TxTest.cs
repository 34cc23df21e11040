/*
 * Holds the saved settings of a display test (colours, grid, line pattern, gray steps, monitor,
 * speed) and drives four test modes shown in a frmTest window. SetTestForm must run first: it
 * creates and places that window and its drawing surface. RunTest then switches the window into
 * position, gray, line or colour mode. The window calls back from then on: mouse moves feed
 * DrawPosTest, and timer ticks feed DrawGrayTest, DrawLnTest or DrawClrTest, which share
 * CurrentColor, CurrentValue and tmpBmp as running state. Close stops the timer, disposes the
 * window, cursor and bitmap, and tells the main form.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;
using System.ComponentModel;
using System.IO;

namespace CallaFen
{
	/// <summary>
	/// 测试类
	/// </summary>
	public class TxTest:BindItem
	{
		/// <summary>
		/// 测试窗口
		/// </summary>
		[XmlIgnore]
		public frmTest TestForm = null;
		/// <summary>
		/// 当前测试的类型
		/// </summary>
		[XmlIgnore]
		public TestType CurrentTestType;
		/// <summary>
		/// 是否显示调测
		/// </summary>
		public bool ShowModuleGrid{get;set;}
		/// <summary>
		/// 是否使用Desktop图像
		/// </summary>
		private bool _UseDesktop;
		/// <summary>
		/// 灰阶测试速度
		/// </summary>
		private int _Speed = 500;
		/// <summary>
		/// 是否正在测试
		/// </summary>
		[XmlIgnore]
		public bool Testing;
		/// <summary>
		/// 灰阶测试的灰阶数量
		/// </summary>
		private int _GrayLevel = 256;

		#region 灰阶测试的当前状态
		/// <summary>
		/// 当前色阶
		/// </summary>
		[XmlIgnore]
		public int CurrentColor;
		/// <summary>
		/// 当前灰阶
		/// </summary>
		[XmlIgnore]
		public int CurrentValue;

		/// <summary>
		/// Setting the speed while the test window exists changes its timer interval at once.
		/// Before SetTestForm the value is only stored, and the Do methods pass it to
		/// StartTestTimer later.
		/// </summary>
		public int Speed
		{
			get
			{
				return _Speed;
			}
			set
			{
				 _Speed = value;
				 if (TestForm != null)
				 {
					 TestForm.SetTestTimer(_Speed);
				 }
			}
		}
		#endregion

		#region 测试颜色选择
		/// <summary>
		/// 灰阶测试使用的颜色,15-全部，8-红，4-绿，2-蓝，1-白，（位运算实现3者组合)
		/// </summary>
		[DefaultValue(14)]
		public byte tgColor { get; set; }
		/// <summary>
		/// Each of the four channel flags reads or toggles one bit of tgColor. Clearing subtracts
		/// only when the bit is set, so the other bits stay intact; for example tgColor 14 with
		/// GtRed cleared becomes 6, and clearing it again leaves 6.
		/// </summary>
		[XmlIgnore]
		public bool GtRed
		{
			get
			{				
				if((tgColor & 8) == 8)
					return true;
				else
					return false;
			}
			set
			{
				if (value)
				{
					tgColor = (byte)(tgColor | 8);
				}
				else
				{
					if ((tgColor & 8) == 8) tgColor = (byte)(tgColor -8);
				}
			}
		}
		[XmlIgnore]
		public bool GtGreen
		{
			get
			{
				if((tgColor & 4) == 4)
					return true;
				else
					return false;
			}
			set
			{
				if (value)
				{
					tgColor = (byte)(tgColor | 4);
				}
				else
				{
					if ((tgColor & 4) == 4)
						tgColor = (byte)(tgColor - 4);
				}
			}
		}
		[XmlIgnore]
		public bool GtBlue
		{
			get
			{
				if((tgColor & 2) == 2)
					return true;
				else
					return false;
			}
			set
			{
				if (value)
				{
					tgColor = (byte)(tgColor | 2);
				}
				else
				{
					if ((tgColor & 2) == 2)
						tgColor =(byte) (tgColor - 2);
				}
			}
		}
		/// <summary>
		/// White uses bit 1, which the default of 14 leaves off, so the gray test cycles through
		/// red, green and blue only until this is set (14 | 1 = 15).
		/// </summary>
		[XmlIgnore]
		public bool GtWhite
		{
			get
			{
				if((tgColor & 1) == 1)
					return true;
				else
					return false;
			}
			set
			{
				if (value)
				{
					tgColor = (byte)(tgColor | 1);
				}
				else
				{
					if ((tgColor & 1) == 1)
						tgColor = (byte)(tgColor - 1);
				}
			}
		}
		#endregion

		#region 常规测试背景色，前景色
		/// <summary>
		/// 调测背景色
		/// </summary>
		[XmlIgnore]
		[DefaultValue(typeof(Color), "Black")]
		public Color BkColor{get;set;}
		/// <summary>
		/// BkColor is skipped by the serializer and saved through this string attribute instead,
		/// converted with ColorTranslator to and from its HTML form; FrColorHtml does the same for
		/// FrColor.
		/// </summary>
		[XmlAttribute("BkColor")]
		public string BkColorHtml
		{
			get
			{
				return ColorTranslator.ToHtml(BkColor);
			}
			set
            {
                BkColor = ColorTranslator.FromHtml(value);
			}
		}
		/// <summary>
		/// 调测前景色
		/// </summary>
		[DefaultValue(typeof(Color), "White")]
		[XmlIgnore]
        public Color FrColor { get; set; }
		[XmlAttribute("FrColor")]
		public string FrColorHtml
		{
			get
			{
				return ColorTranslator.ToHtml(FrColor);
			}
			set
            {
                FrColor = ColorTranslator.FromHtml(value);
			}
        }
		#endregion

		#region 线的测试参数
		/// <summary>
		/// 线的测试类型,16-横线，8-竖线，4-左斜线，2-右斜线，1-点(位运算实现3者组合)
		/// </summary>
		public int tlType{get;set;}
		/// <summary>
		/// DrawLnTest reads bits 16, 8, 4 and 2 of this value; the constructor default 24 is 16 +
		/// 8, horizontal plus vertical lines. The setters below use the same set-or-subtract rule
		/// as the colour flags.
		/// </summary>
		[XmlIgnore]
		public bool LtHLine
		{
			get
			{				
				if((tlType & 16) == 16)
					return true;
				else
					return false;
			}
			set
			{
				if (value)
				{
					tlType = tlType | 16;
				}
				else
				{
					if ((tlType & 16) == 16)
						tlType = tlType - 16;
				}
			}
		}
		[XmlIgnore]
		public bool LtVLine
		{
			get
			{
				if((tlType & 8) == 8)
					return true;
				else
					return false;
			}
			set
			{
				if (value)
				{
					tlType = tlType | 8;
				}
				else
				{
					if ((tlType & 8) == 8)
						tlType = tlType - 8;
				}
			}
		}
		[XmlIgnore]
		public bool LtLLine
		{
			get
			{
				if((tlType & 4) == 4)
					return true;
				else
					return false;
			}
			set
			{
				if (value)
				{
					tlType = tlType | 4;
				}
				else
				{
					if ((tlType & 4) == 4)
						tlType = tlType - 4;
				}
			}
		}
		[XmlIgnore]
		public bool LtRLine
		{
			get
			{
				if((tlType & 2) == 2)
					return true;
				else
					return false;
			}
			set
			{
				if (value)
				{
					tlType = tlType | 2;
				}
				else
				{
					if ((tlType & 2) == 2)
						tlType = tlType - 2;
				}
			}
		}
		[XmlIgnore]
		public bool LtDot
		{
			get
			{
				if((tlType & 1) == 1)
					return true;
				else
					return false;
			}
			set
			{
				if (value)
				{
					tlType = tlType | 1;
				}
				else
				{
					if ((tlType & 1) == 1)
						tlType = tlType - 1;
				}
			}
		}

		/// <summary>
		/// 偏移量
		/// </summary>
		public int tlSpace{get;set;}
		#endregion

		/// <summary>
		/// 是否使用屏幕桌面背景
		/// </summary>
		public bool UseDesktop
		{
			get
			{
				return _UseDesktop;
			}
			set
			{
				_UseDesktop = value;
			}
		}
		/// <summary>
		/// 灰阶测试使用的灰阶数量
		/// </summary>
		public string GrayLevel
		{
			get
			{
				// Zero selects the unstepped mode: it reads back as the ZjStr.str_Test_Chunse
				// text, DrawGrayTest shows each channel only at full intensity, and DrawClrTest
				// loads color256.bmp.
				if(_GrayLevel==0)
					return ZjStr.str_Test_Chunse;
				else
					return _GrayLevel.ToString();
			}
			set
			{
				try
				{
					// Text that int.Parse rejects ends in the catch below and selects the
					// unstepped mode (0).
					_GrayLevel = int.Parse(value);
				}
				catch
				{
					_GrayLevel = 0;
				}
			}
		}
		/// <summary>
		/// 调测窗口左起始位置
		/// </summary>
		public int tmLeft { get; set; }
		/// <summary>
		/// 调测窗口上起始位置
		/// </summary>
		public int tmTop { get; set; }
		/// <summary>
		/// 调测窗口宽度
		/// </summary>
		public int tmWidth { get; set; }
		/// <summary>
		/// 调测窗口高度
		/// </summary>
		public int tmHeight { get; set; }
		/// <summary>
		/// 当前监视器编号，从1开始
		/// </summary>
		public int iMonitor{get;set;}
		/// <summary>
		/// 是否使用全屏
		/// </summary>
		public bool FullScreen{get;set;}
		
        /// <summary>
        /// 构造函数
        /// </summary>
		public TxTest()
		{
			// Defaults: a 64x64 grid from the origin, red, green and blue gray channels (14),
			// horizontal and vertical lines (24) spaced 8 pixels, the first monitor, black
			// background and white foreground.
			tmLeft = 0;
			tmTop = 0;
            tmWidth = 64;
            tmHeight = 64;
            tgColor = 14;
            tlType = 24;

            CurrentTestType = TestType.ttNone;
            CurrentColor = 0;
			CurrentValue = 0;
            tlSpace = 8;
            UseDesktop = false;
			iMonitor = 1;
            FullScreen = false;
			// Speed goes through its setter, but TestForm is still null here, so the value is only
			// stored.
			this.Speed = 500;
			BkColor = Color.Black;
			FrColor = Color.White;
		}
		/// <summary>
		/// 析构函数
		/// </summary>
		~TxTest()
		{
			// If this object is collected while a test window still exists, the finalizer disposes
			// that window.
			if(TestForm != null)
				TestForm.Dispose();
		}
		/// <summary>
		/// 调测阶式
		/// </summary>
        public enum TestType : int
        {
			/// <summary>
			/// 无
			/// </summary>
			ttNone = 0,
			/// <summary>
			/// 位置调测
			/// </summary>
			ttPos  = 1,
			/// <summary>
			/// 灰阶调测
			/// </summary>
			ttGray = 2,
			/// <summary>
			/// 线型调测
			/// </summary>
			ttLine = 3,
			/// <summary>
			/// 真彩调测
			/// </summary>
			ttColor = 4
		}
        #region 设置测试窗口
        /// <summary>
        /// 设置调测窗口的位置
        /// </summary>
        /// <param name="x">水平位置</param>
        /// <param name="y">垂直位置</param>
        /// <param name="w">调测窗口宽度</param>
        /// <param name="h">调测窗口高度</param>
        public void SetTestForm(int x, int y, int w, int h)
        {
            // The window is created once and reused; later calls only move and resize it. SetGTest
            // then creates the picture-box Graphics that frmTest hands to every draw method.
            if (TestForm == null)
                TestForm = new frmTest(this);
            TestForm.TopMost = true;
            TestForm.Left = x;
            TestForm.Top = y;
            TestForm.Width = w;
            TestForm.Height = h;
            TestForm.SetGTest();
        }
        #endregion

		/// <summary>
		/// 获取调测窗口句柄
		/// </summary>
		/// <returns>调测窗口句柄，未创建时为零</returns>
		public IntPtr GetTestFormHandle()
		{
			// Reading Handle makes WinForms create the window handle if it does not exist yet.
			if (TestForm == null)
				return IntPtr.Zero;
			else
				return TestForm.Handle;
		}
        #region 开始调测
        /// <summary>
        /// 开始调测
        /// </summary>
        /// <param name="type">调测类型</param>
        public void RunTest(TestType type)
        {
            // ttNone or any other value does nothing. Each Do method dereferences TestForm, so
            // SetTestForm must have been called first.
            switch (type)
            {
                case TestType.ttPos: DoPositionTest(); break;
                case TestType.ttGray: DoGrayTest(); break;
                case TestType.ttLine: DoLineTest(); break;
                case TestType.ttColor: DoColorTest(); break;
            }
        }
        /// <summary>
        /// 调测位置
        /// </summary>
        private void DoPositionTest()
        {
            // Position mode keeps an image of the selected monitor, or a plain BkColor fill, in
            // tmpBmp. DrawPosTest erases its previous crosshair by copying pixels back from it.
            CurrentTestType = TestType.ttPos;
            Testing = true;

            // The test cursor is loaded from TxTest01.cur beside the executable and released again
            // in Close.
            myCursor = new Cursor(Path.GetDirectoryName(Application.ExecutablePath) + "\\TxTest01.cur");

            TestForm.Cursor = myCursor;

            // iMonitor is 1-based, hence the -1; the bitmap covers that whole monitor, not just
            // the window.
            tmpBmp = new Bitmap(Screen.AllScreens[iMonitor - 1].Bounds.Width, Screen.AllScreens[iMonitor - 1].Bounds.Height);
            Graphics g = Graphics.FromImage(tmpBmp);
            if (UseDesktop)
            {
                GDIDC dc = new GDIDC();
                dc.CreateDesktopBitmap(Screen.AllScreens[iMonitor - 1].Bounds.Left, Screen.AllScreens[iMonitor - 1].Bounds.Top,
                    Screen.AllScreens[iMonitor - 1].Bounds.Width, Screen.AllScreens[iMonitor - 1].Bounds.Height);
                // While GetHdc holds the device context the Graphics object cannot be used, so the
                // context is released right after the desktop image is drawn into it.
                IntPtr h = g.GetHdc();
                dc.Draw(h, 0, 0, 0, 0);
                g.ReleaseHdc(h);
                dc.Dispose();
            }
            else
                g.Clear(BkColor);

            int xp, yp;
            Pen p;

            if (ShowModuleGrid)
            {
                xp = tmLeft;
                yp = tmTop;
                p = new Pen(FrColor, 1.0f);

                // The grid is baked into tmpBmp, so crosshair erasing restores it too. Lines start
                // at tmLeft and tmTop and repeat every tmWidth and tmHeight; e.g. tmLeft 0 and
                // tmWidth 64 in a 1920-pixel-wide window give verticals at 0, 64, ..., 1920, 31 in
                // all.
                for (xp = tmLeft; xp <= TestForm.Width; xp += tmWidth)
                    g.DrawLine(p, xp, 0, xp, TestForm.Height);
                for (yp = tmTop; yp <= TestForm.Height; yp += tmHeight)
                    g.DrawLine(p, 0, yp, TestForm.Width, yp);
            }
            // (-1, -1) marks that no crosshair has been drawn yet, so the first DrawPosTest call
            // skips the erase step.
            TestForm.oldpnt = new Point(-1, -1);
            TestForm.SetImage(tmpBmp);
            g.Dispose();
            TestForm.Show();
        }
        /// <summary>
        /// 调测位置绘图函数
        /// </summary>
        /// <param name="g">绘图设备</param>
        /// <param name="pos">当前鼠标位置</param>
        public void DrawPosTest(Graphics g, Point pos)
        {
            // Called from frmTest on each mouse move over the window, with pos in client
            // coordinates.
            int xx = pos.X, yy = pos.Y;
            int xPos, yPos, iStrWidth, iStrHeight, iTsWidth, iTsHeight;
            Point old;
            Rectangle rect;

            // The size of the screen that holds the window sets the crosshair length and picks the
            // label side.
            iTsWidth = System.Windows.Forms.Screen.GetBounds(TestForm).Width;
            iTsHeight = System.Windows.Forms.Screen.GetBounds(TestForm).Height;

            old = TestForm.oldpnt;
            // Erases the previous crosshair and label by copying the same one-pixel strips and
            // label rectangle back from tmpBmp, instead of redrawing the whole window.
            if (old.X >= 0 && old.Y >= 0)
            {
                rect = new Rectangle(old.X, 0, 1, iTsHeight);
                g.DrawImage(tmpBmp, rect, rect, GraphicsUnit.Pixel);
                rect = new Rectangle(0, old.Y, iTsWidth, 1);
                g.DrawImage(tmpBmp, rect, rect, GraphicsUnit.Pixel);

                g.DrawImage(tmpBmp, TestForm.oldRect, TestForm.oldRect, GraphicsUnit.Pixel);
            }

            SolidBrush bBrush = new SolidBrush(Color.FromArgb(0, 0, 0));
            SolidBrush bBrush2 = new SolidBrush(FrColor);
            Pen p = new Pen(FrColor, 1.0f);
			
            Font ft = new Font("Arial", 12);

            string str = "(" + xx.ToString() + "," + yy.ToString() + ")";

            SizeF si = g.MeasureString(str, ft);
            iStrWidth = (int)si.Width; iStrHeight = (int)si.Height;

            // The label goes right of and below the cursor in the left and top halves, and left of
            // and above it otherwise, so it stays on screen; e.g. on a 1920-wide screen x = 1500
            // puts its left edge at 1500 - width - 1.
            if (xx < iTsWidth / 2)
                xPos = xx + 2;
            else
                xPos = xx - iStrWidth - 1;

            if (yy < iTsHeight / 2)
                yPos = yy + 2; //下方
            else
                yPos = yy - iStrHeight - 1; //上方

            g.DrawLine(p, new Point(pos.X, 0), new Point(pos.X, iTsHeight));
            g.DrawLine(p, new Point(0, pos.Y), new Point(iTsWidth, pos.Y));

            Point pt = new Point(xPos, yPos);
            // The text is drawn first in black one pixel down and right, then in FrColor at the
            // real spot, giving a shadow that stays readable on any background.
            pt.Offset(1, 1);
            g.DrawString(str, ft, bBrush, pt);

            pt.Offset(-1, -1);
            g.DrawString(str, ft, bBrush2, pt);
			
            ft.Dispose();
            p.Dispose();
            bBrush2.Dispose();

            // The next call erases oldpnt and oldRect. The rectangle grows by one pixel each way
            // to cover the shadow. frmTest also reads oldpnt when the arrow keys step the cursor.
            TestForm.oldpnt = pos;

            si.Width += 1.0f; si.Height += 1.0f;
            TestForm.oldRect = new Rectangle(pt, si.ToSize());
        }
        /// <summary>
        /// 灰阶调测
        /// </summary>
        private void DoGrayTest()
        {
            CurrentTestType = TestType.ttGray;
            Testing = true;

            CurrentColor = 0;
            // Starting at -1 means the first timer tick, which adds 1, shows level 0 of the first
            // channel.
            CurrentValue = -1;

            TestForm.Show();
            TestForm.StartTestTimer(Speed);
        }
        /// <summary>
        /// 灰阶绘图函数
        /// </summary>
        /// <param name="g">绘图设备</param>
        /// <param name="fxColor">前进>0，后退<0</param>
        /// <param name="fxValue">前进>0，后退<0</param>
        public void DrawGrayTest(Graphics g, int fxColor, int fxValue)
        {
            // fxValue steps the level within a channel. fxColor changes channel and restarts at
            // level 0, but only when fxValue is 0. Channels are 0 red, 1 green, 2 blue, 3 white.
            // Stepping below level 0 wraps to the last level; passing the last wraps to 0 and
            // moves to the next channel.
            Color c = Color.FromArgb(255, 0, 0, 0);
            CurrentValue += fxValue;

            if (CurrentValue < 0)
            {
                CurrentValue = _GrayLevel - 1;
            }
            else
                if (CurrentValue >= _GrayLevel)
            {
                CurrentValue = 0;
                CurrentColor++;
            }
            if (fxValue == 0)
            {
                CurrentColor += fxColor;
                CurrentValue = 0;
            }
            // Going below channel 0 wraps to the highest enabled channel; going above 3 wraps to
            // red.
            if (CurrentColor < 0)
            {
                if (GtWhite) CurrentColor = 3;
                else
                    if (GtBlue) CurrentColor = 2;
                else
                    if (GtGreen) CurrentColor = 1;
                else
                    CurrentColor = 0;
            }
            else
                if (CurrentColor > 3)
                CurrentColor = 0;

            // A single forward pass skips disabled channels; with the default tgColor 14, white
            // (3) is off and becomes red (0).
            if ((GtRed == false) && (CurrentColor == 0)) CurrentColor = 1;
            if ((GtGreen == false) && (CurrentColor == 1)) CurrentColor = 2;
            if ((GtBlue == false) && (CurrentColor == 2)) CurrentColor = 3;
            if ((GtWhite == false) && (CurrentColor == 3)) CurrentColor = 0;

            String str = "";
            if (_GrayLevel > 0)
            {
                int iPos;
                // Levels are spread over 0-255 by integer division; e.g. 16 levels and
                // CurrentValue 8 give 8*255/16 = 127.
                iPos = CurrentValue * 255 / _GrayLevel;
                if (CurrentColor == 0)
                {
                    c = Color.FromArgb(255, iPos, 0, 0);
                    str = string.Format("R{0}", CurrentValue);
                }
                else if (CurrentColor == 1)
                {
                    c = Color.FromArgb(255, 0, iPos, 0);
                    str = string.Format("G{0}", CurrentValue);
                }
                else if (CurrentColor == 2)
                {
                    c = Color.FromArgb(255, 0, 0, iPos);
                    str = string.Format("B{0}", CurrentValue);
                }
                else if (CurrentColor == 3)
                {
                    c = Color.FromArgb(255, iPos, iPos, iPos);
                    str = string.Format("W{0}", CurrentValue);
                }
            }
            else
            {
                // With _GrayLevel 0 the level arithmetic above resets to 0 and moves to the next
                // channel on every forward step, so each channel shows only once, at full
                // intensity.
                if (CurrentColor == 0)
                {
                    c = Color.FromArgb(255, 255, 0, 0);
                    str = "R";
                }
                else if (CurrentColor == 1)
                {
                    c = Color.FromArgb(255, 0, 255, 0);
                    str = "G";
                }
                else if (CurrentColor == 2)
                {
                    c = Color.FromArgb(255, 0, 0, 255);
                    str = "B";
                }
                else if (CurrentColor == 3)
                {
                    c = Color.FromArgb(255, 255, 255, 255);
                    str = "W";
                }
            }

            // Each step clears the whole surface to the colour, redraws the grid, then centres the
            // label in the window.
            g.Clear(c);
            int xp, yp;
            Pen p;

            if (ShowModuleGrid)
            {
                xp = tmLeft;
                yp = tmTop;
                p = new Pen(FrColor, 1.0f);

                for (xp = tmLeft; xp <= TestForm.Width; xp += tmWidth)
                    g.DrawLine(p, xp, 0, xp, TestForm.Height);
                for (yp = tmTop; yp <= TestForm.Height; yp += tmHeight)
                    g.DrawLine(p, 0, yp, TestForm.Width, yp);
            }

            SolidBrush bBrush = new SolidBrush(FrColor);
            Font ft = new Font("Arial", 12);
            SizeF si = g.MeasureString(str, ft);
            g.DrawString(str, ft, bBrush, ((float)TestForm.Width - si.Width) / 2,
                            ((float)TestForm.Height - si.Height) / 2);
        }
        /// <summary>
        /// 线性调测
        /// </summary>
        private void DoLineTest()
        {
            // Line mode redraws a window-sized tmpBmp on each tick; CurrentValue is the pattern's
            // pixel offset.
            CurrentTestType = TestType.ttLine;
            Testing = true;

            tmpBmp = new Bitmap(TestForm.Width, TestForm.Height);

            CurrentValue = 0;

            TestForm.Show();
            TestForm.StartTestTimer(Speed);
        }
        /// <summary>
        /// 真彩调测
        /// </summary>
        private void DoColorTest()
        {
            CurrentTestType = TestType.ttColor;
            Testing = true;

            TestForm.Show();
            TestForm.StartTestTimer(Speed);
            // -1 differs from the usual level counts, so the first DrawClrTest call loads and
            // draws the image.
            oldGrayLevel = -1;
        }
        /// <summary>
        /// 真彩调测绘图函数
        /// </summary>
        /// <param name="g">绘图设备</param>
        public void DrawClrTest(Graphics g)
        {
            // Draws only when the level count has changed since the last draw, so ticks after the
            // first do nothing until GrayLevel changes.
            if (oldGrayLevel == _GrayLevel) return;

            if (_GrayLevel == 0)
            {
                // The file is picked by level count, e.g. 64 levels loads color64.bmp beside the
                // executable; 0 uses color256.bmp.
                tmpBmp = new System.Drawing.Bitmap(Path.Combine(Path.GetDirectoryName(
                    Application.ExecutablePath), "color256.bmp"));
            }
            else
            {
                tmpBmp = new System.Drawing.Bitmap(Path.Combine(Path.GetDirectoryName(
                    Application.ExecutablePath), string.Format("color{0}.bmp", _GrayLevel)));
            }
            // The texture brush tiles the image over the client area when the image is smaller.
            TextureBrush tBrush = new TextureBrush(tmpBmp);
            g.FillRectangle(tBrush, TestForm.ClientRectangle);

            // The bitmap is released at once and tmpBmp cleared, so the window's Paint handler
            // does not put it into the picture box.
            tmpBmp.Dispose(); tmpBmp = null;
            oldGrayLevel = _GrayLevel;
        }
        /// <summary>
        /// 线型调测绘图函数
        /// </summary>
        /// <param name="g">绘图设备</param>
        public void DrawLnTest(Graphics g)
        {
            // Draws the pattern into tmpBmp first, then copies it to the window in one call.
            int i, j;
            Pen p = new Pen(FrColor, 1.0f);
            Graphics tmpg = Graphics.FromImage(tmpBmp);
            tmpg.Clear(BkColor);
            if (LtHLine)
                for (j = 0; j < TestForm.Height; j += tlSpace)
                {
                    tmpg.DrawLine(p, 0, j + CurrentValue, TestForm.Width, j + CurrentValue);
                }
            if (LtVLine)
                for (i = 0; i < TestForm.Width; i += tlSpace)
                {
                    tmpg.DrawLine(p, i + CurrentValue, 0, i + CurrentValue, TestForm.Height);
                }
            // Left diagonals run at 45 degrees from (i,0) to (i+Height,Height). Starting i at
            // -Height lets lines that begin left of the window still cross it.
            if (LtLLine)
                for (i = -TestForm.Height; i < TestForm.Width; i += tlSpace)
                {
                    tmpg.DrawLine(p, i + CurrentValue, 0, i + CurrentValue + TestForm.Height, TestForm.Height);
                }
            // Right diagonals go from (i,0) down to (i-Height,Height), with i counting down from
            // Width+Height, so lines that start past the right edge still cross the window.
            if (LtRLine)
                for (i = TestForm.Width + TestForm.Height; i > 0; i -= tlSpace)
                {
                    tmpg.DrawLine(p, i + CurrentValue, 0, i + CurrentValue - TestForm.Height, TestForm.Height);
                }
            g.DrawImage(tmpBmp, 0, 0);
            tmpg.Dispose();
            p.Dispose();

            // The offset advances one pixel per tick and wraps at tlSpace, so the pattern seems to
            // scroll; with tlSpace 8 it cycles 0 to 7.
            CurrentValue++;
            if (CurrentValue >= tlSpace) CurrentValue = 0;
        }
        #endregion
         /// <summary>
        /// 设置窗体
        /// </summary>
        /// <param name="fm">主窗体</param>
        public void SetMainform(MainForm fm)
        {
            // Close tells the main form stored here through UIEndTest.
            mainform = fm;
        }
        #region 关闭测试
        /// <summary>
        /// 关闭测试
        /// </summary>
        public void Close()
        {
            // Testing is cleared first so the window's timer and message filter stop acting on
            // this object. The timer is stopped before the window is closed and disposed; closing
            // it also removes the message filter and frees its Graphics. The window's own
            // right-click and Esc handling also lead here.
            CurrentTestType = TestType.ttNone;
            Testing = false;
            if (TestForm != null)
            {
                TestForm.StopTestTimer();
                TestForm.Cursor = Cursors.Default;
                TestForm.TopMost = false;
                TestForm.Visible = false;
                TestForm.Close();
                TestForm.Dispose();
                TestForm = null;
            }
            if (myCursor != null)
            {
                myCursor.Dispose(); myCursor = null;
            }
            // Releases the bitmap kept by position and line modes; colour mode has already
            // released its bitmap and cleared tmpBmp.
            if (tmpBmp != null)
            {
                tmpBmp.Dispose();
                tmpBmp = null;
            }
            if (this.mainform != null)
            {
                mainform.UIEndTest();
            }
        }
        #endregion
        #region 变量
        /// <summary>
        /// 用于保存窗口连接的父窗口
        /// </summary>
        private MainForm mainform;
        /// <summary>
        /// 临时位图
        /// </summary>
        [XmlIgnore]
        public Bitmap tmpBmp = null;
        /// <summary>
        /// 光标
        /// </summary>
        private Cursor myCursor;
        /// <summary>
        /// 上一次灰阶
        /// </summary>
        private int oldGrayLevel;
        #endregion
    }
}
