/*
 * Borderless test window that shows the TxTest patterns and turns user input into test actions.
 * While loaded it acts as an application-wide message filter: mouse moves over it feed the
 * position test, a left click pauses or resumes the gray test, and a right click ends the test.
 * Key presses are handled in DefWndProc, where arrows step the cursor or the gray test, Shift
 * selects 8-pixel steps and Esc ends the test. On each tick its timer calls the gray, line or
 * colour draw method of the TxTest, passing the picture-box Graphics that SetGTest created.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace CallaFen
{
	/// <summary>
	/// 测试窗口
	/// </summary>
	[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
	public class frmTest : System.Windows.Forms.Form,IMessageFilter
	{
        //键盘消息
		const int WM_KEYDOWN = 256;
		const int WM_KEYUP = 257;

		/// <summary>
		/// 类指针
		/// </summary>
		TxTest txtest;
		/// <summary>
		/// Moves the mouse pointer through Cursor.Position, taking screen coordinates; it always
		/// returns true.
		/// </summary>
		private static bool SetCursorPos(
			int x, //cursor's horizontal position
			int y  //cursor's vertical position
			)
		{
			Cursor.Position = new Point(x, y);
			return true;
		}

		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Timer tmrTest;

		//记录上次位置的变量
		public Point oldpnt;

		//记录上次矩形框
		public Rectangle oldRect;

		Graphics gTest;
        /// <summary>
        /// Set on Shift key-down and cleared on its key-up, so arrow keys move 8 pixels instead of
        /// 1 while Shift is held.
        /// </summary>
        bool bShift = false;
        private System.ComponentModel.IContainer components;

		/// <summary>
		/// 初始化构造函数
		/// </summary>
		/// <param name="tt">测试类</param>
		public frmTest(TxTest tt)
		{
			this.txtest = tt;

			//
			// Required for Windows Form Designer support
			//

            // 将当前的窗口样式改为自定义模式。 当发生 paint 消息时，
            // 正常的窗口非客户区的绘制将被禁用；
            // 标准的事件次序将发送给绘制消息
            InitializeComponent();
            // These styles make the form paint only during WM_PAINT and into a double buffer,
            // which avoids separate background erases and flicker.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
		}
		
		/// <summary>
		/// 窗口消息捕获函数
		/// </summary>
		/// <param name="m">窗口消息</param>
		public bool PreFilterMessage(ref Message m)
		{
			// The filter sees messages for every window of the application, so it acts only while
			// a test runs. It always returns false, so each message is still dispatched normally.
			if (txtest.Testing)
			{
				Point mpt = this.PointToClient(MousePosition);
				switch (m.Msg)
				{
					case (int)WindowsMessages.MOUSEMOVE:
						if (txtest.CurrentTestType == TxTest.TestType.ttPos)
						{
							bool bm = false;

							// Only moves over this window or one of its child controls count; the
							// docked picture box usually receives them.
							if (m.HWnd == this.Handle)
								bm = true;
							else
							{
								foreach (Control ctl in this.Controls)
								{					
									if (ctl.Handle == m.HWnd)
									{
										bm = true;
										break;
									}
								}
							}

							// The point comes from the current pointer position converted to
							// client coordinates, not from the message itself.
							if (bm) txtest.DrawPosTest(gTest, mpt);
						}
						break;
					case (int)WindowsMessages.LBUTTONUP:
						bool bl = false;

						if (m.HWnd == this.Handle)
							bl = true;
						else
						{
							foreach (Control ctl in this.Controls)
							{					
								if (ctl.Handle == m.HWnd)
								{
									bl = true;
									break;
								}
							}
						}
						// A left click toggles the timer, pausing or resuming the automatic gray
						// sequence.
						if (bl && txtest.Testing && txtest.CurrentTestType == TxTest.TestType.ttGray)
						{
							//暂停调测
							tmrTest.Enabled = !tmrTest.Enabled;
						}
						break;						
					case (int)WindowsMessages.RBUTTONUP:
						// A right click ends the test whichever window received it.
						if (txtest.Testing)
						{
							txtest.Close();
						}
						break;
					default:
						break;
				}
			}
			return false;
		}
		/// <summary>
		/// 截取默认的消息处理过程
		/// </summary>
		/// <param name="m">窗口消息</param>
		protected override void DefWndProc(ref System.Windows.Forms.Message m)
		{
			int nKeycode;
			Point pt;
			Rectangle sr;
			switch (m.Msg)
			{
				// Key messages are handled here and are not passed on to the base procedure.
				case WM_KEYDOWN:
					if (txtest.Testing)
					{
						sr=Screen.GetBounds(this);
						int tdcx=sr.Width;
						int tdcy=Screen.GetBounds(this).Height;
						// wParam holds the virtual-key code: 0x25 to 0x28 are the arrow keys and
						// 0x10 is Shift.
						nKeycode =(int) m.WParam ;
						switch(nKeycode)
						{
							case 0x25:	//LEFT KEY DOWN
                                if (txtest.CurrentTestType == TxTest.TestType.ttPos)
                                {
                                    // Position mode starts from the last drawn crosshair point,
                                    // moves it one pixel (eight with Shift) and places the pointer
                                    // there in screen coordinates. Redrawing is left to the
                                    // mouse-move path.
                                    pt = oldpnt;
                                    if (!bShift) pt.Offset(-1, 0);
                                    else pt.Offset(-8, 0);
                                    pt = PointToScreen(pt);
                                    SetCursorPos(pt.X, pt.Y);
                                }
                                else if (txtest.CurrentTestType == TxTest.TestType.ttGray)
                                {
                                    // Gray mode stops the timer so ticks do not override manual
                                    // stepping: left and right step one level back or forward, up
                                    // and down change the channel.
                                    StopTestTimer();
                                    txtest.DrawGrayTest(gTest,0,-1);
                                }
                                break;
							case 0x26:	//UP KEY DOWN
                                if (txtest.CurrentTestType == TxTest.TestType.ttPos)
                                {
                                    pt = oldpnt;
                                    if (!bShift) pt.Offset(0, -1);
                                    else pt.Offset(0, -8);
                                    pt = PointToScreen(pt);
                                    SetCursorPos(pt.X, pt.Y);
                                }
                                else if (txtest.CurrentTestType == TxTest.TestType.ttGray)
                                {
                                    StopTestTimer();
                                    txtest.DrawGrayTest(gTest,1,0);
                                }
                                break;
							case 0x27:	//RIGHT KEY DOWN
                                if (txtest.CurrentTestType == TxTest.TestType.ttPos)
                                {
                                    pt = oldpnt;
                                    if (!bShift) pt.Offset(1, 0);
                                    else pt.Offset(8, 0);
                                    pt = PointToScreen(pt);
                                    SetCursorPos(pt.X, pt.Y);
                                }
                                else if (txtest.CurrentTestType == TxTest.TestType.ttGray)
                                {
                                    StopTestTimer();
                                    txtest.DrawGrayTest(gTest,0,1);
                                }
                                break;
							case 0x28:	//DOWN KEY DOWN
                                if (txtest.CurrentTestType == TxTest.TestType.ttPos)
                                {
                                    pt = oldpnt;
                                    if (!bShift) pt.Offset(0, 1);
                                    else pt.Offset(0, 8);
                                    pt = PointToScreen(pt);
                                    SetCursorPos(pt.X, pt.Y);
                                }
                                else if (txtest.CurrentTestType == TxTest.TestType.ttGray)
                                {
                                    StopTestTimer();
                                    txtest.DrawGrayTest(gTest,-1,0);
                                }
                                break;
                            case 0x10: //SHIFT
                                bShift = true;
                                break;
						}
					}
					break;
				case WM_KEYUP:
					nKeycode =(int) m.WParam ;
                    if (nKeycode == 0x10)
                    {
                        bShift = false;
                        break;
                    }
                    // Esc ends the test even when no test is running.
                    if (nKeycode == 0x1B)
                    {
						txtest.Close();
					}
					break;
				default :
					base.DefWndProc(ref m);
					break;
			}
		}

		/// <summary>
		/// Registering here and removing in FormClosing keeps the filter active only while the
		/// window is open.
		/// </summary>
		private void frmTest_Load(object sender, System.EventArgs e)
		{
            //激活消息筛选器
            Application.AddMessageFilter(this);
		}

		private void frmTest_FormClosing(object sender, FormClosingEventArgs e)
		{
            //消除消息筛选器
            Application.RemoveMessageFilter(this);
			// The Graphics from SetGTest is freed along with the window.
			if (gTest != null)
			{
				gTest.Dispose();
				gTest = null;
			}
		}

        /// <summary>
        /// 绘图
        /// </summary>
		private void frmTest_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			//显示图像
            if (txtest.tmpBmp != null)
            {
                // Shows the position or line bitmap kept by TxTest; the colour test clears it
                // after drawing, so nothing is assigned in that mode.
                pictureBox1.Image = txtest.tmpBmp;
            }
		}
		#region 刷新画面
        /// <summary>
        /// 设置图像
        /// </summary>
        /// <param name="img">图像</param>
		public void SetImage(Image img)
		{
			pictureBox1.Image = img;
		}
        /// <summary>
        /// 设置刷新时间
        /// </summary>
        /// <param name="ms">毫秒</param>
		public void SetTestTimer(int ms)
		{
			tmrTest.Interval = ms;
		}
        /// <summary>
        /// 开始刷新
        /// </summary>
        /// <param name="ms">毫秒</param>
		public void StartTestTimer(int ms)
		{
			// Stopping before changing the interval makes the countdown restart from the new
			// value.
			tmrTest.Stop();
			tmrTest.Interval = ms;
			tmrTest.Start();
		}
        /// <summary>
        /// 停止刷新
        /// </summary>
		public void StopTestTimer()
		{
			tmrTest.Stop();
		}
        /// <summary>
        /// 设置绘图设备
        /// </summary>
		public void SetGTest()
		{
			// The test draw methods draw straight onto this picture-box Graphics from outside the
			// Paint event.
			gTest = pictureBox1.CreateGraphics();
		}
		#endregion

		/// <summary>
		/// 定时刷新测试画面
		/// </summary>
		private void tmrTest_Tick(object sender, System.EventArgs e)
		{
			// A tick after the test has ended stops the timer. Otherwise it dispatches on the
			// current mode, and position mode draws nothing here.
			if (!txtest.Testing)
				tmrTest.Stop();
			else
			{
				//灰阶，线，色阶测试
                if (txtest.CurrentTestType == TxTest.TestType.ttGray)
                    txtest.DrawGrayTest(gTest, 0, +1);
                else if (txtest.CurrentTestType == TxTest.TestType.ttLine)
                    txtest.DrawLnTest(gTest);
                else if (txtest.CurrentTestType == TxTest.TestType.ttColor)
                    txtest.DrawClrTest(gTest);
			}
		}

        #region 自动生成的控件代码
        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing">是否释放托管资源</param>
        protected override void Dispose( bool disposing )
        {
                if( disposing )
                {
                        if (components != null)
                        {
                                components.Dispose();
                        }
                }
                base.Dispose( disposing );
        }
        /// <summary>
        /// 设计器必需的方法——不要使用代码编辑器
        /// 修改此方法的内容
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tmrTest = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(284, 139);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // tmrTest
            // 
            this.tmrTest.Tick += new System.EventHandler(this.tmrTest_Tick);
            // 
            // frmTest
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(284, 139);
            this.ControlBox = false;
            this.Controls.Add(this.pictureBox1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTest";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "frmTest";
            this.Load += new System.EventHandler(this.frmTest_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmTest_Paint);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmTest_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
