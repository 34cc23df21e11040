/*
 * Models one LED screen as a bindable item that owns a PlayForm window and an LED playback object.
 * CreatePlayer builds both and must run before Play, Pause, Stop, Close or Select, which use
 * _player, _led or _main_form without null checks. The geometry setters keep the backing fields as
 * the source of truth, copy them onto the player once it exists, and call GetCapSize on the main
 * form. On multi-monitor setups the background-play flag moves the player off the primary screen
 * while playing.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
namespace CallaFen
{
	public class LEDWindow : BindItem
	{
		/// <summary>
		/// Null until CreatePlayer runs, which is why the property setters check it before copying
		/// values across.
		/// </summary>
		private PlayForm _player;
		[XmlIgnore]
		public MainForm _main_form;
		/// <summary>
		/// Replaced by SetLED, which also points the LED's ledwindow back at this window so both
		/// sides stay paired.
		/// </summary>
		private LED _led;
		/// <summary>
		/// Play sets Playing and clears Pauseing, Pause flips only Pauseing, and Stop clears both.
		/// </summary>
		public bool Playing;
		public bool Pauseing;
		private int _Left;
		private int _Top;
		private int _Degree;
		/// <summary>
		/// The page last opened by SelectPage; Pause forwards to it alongside the global page.
		/// </summary>
		private Page CurrentPage;
		public bool Locked
		{
			get;
			set;
		}
		private string _CurrentFileName = "";
		private int _Width = 256;
		private int _Height = 192;
		private bool _BackPlay;
		public void CreatePlayer(MainForm main_form)
		{
			this._player = new PlayForm(main_form);
			this._player.led_window = this;
			this._led = new LED();
			this._led.ledwindow = this;
			this._main_form = main_form;
			// 播放窗口要出现在设定的位置上 (Mono 对 WindowsDefaultLocation 的窗体会忽略先设的位置)
			this._player.StartPosition = FormStartPosition.Manual;
			this._player.Left = this._Left;
			this._player.Top = this._Top;
			this._player.iDegree = this._Degree;
			// The minimum of 8 is applied only here; the Width and Height setters pass any value
			// through.
			if (this._Width < 8)
			{
				this._Width = 8;
			}
			if (this._Height < 8)
			{
				this._Height = 8;
			}
			this._player.Width = this._Width;
			this._player.Height = this._Height;
			this._player.Text = this.Name;
			// Read once at creation, so a later config change does not reach an open player.
			this._player.TopMost = MainForm.lspcfg.TopMostPlayWnd;
			this._player.Show();
		}
		public PlayForm GetPlayer()
		{
			return this._player;
		}
		public void SetCurFileName(string sFileName)
		{
			this._CurrentFileName = sFileName;
		}
		public string GetCurFileName()
		{
			return this._CurrentFileName;
		}
		public void SetLED(LED led)
		{
			this._led = led;
			this._led.ledwindow = this;
		}
		public LED GetLED()
		{
			return this._led;
		}
		/// <summary>
		/// With background play on and a player still on the primary screen, Left grows by the
		/// primary working-area width, e.g. 100 becomes 2020 on a 1920-wide area; without it the
		/// stored Left is restored.
		/// </summary>
		public override void Play()
		{
			this._led.Play();
			this.Playing = true;
			this.Pauseing = false;
			this._player.Playing = true;
			if (Screen.AllScreens.Length > 1)
			{
				if (this._BackPlay)
				{
					if (Screen.FromControl(this._player).Equals(Screen.PrimaryScreen))
					{
						this._player.Left += Screen.PrimaryScreen.WorkingArea.Width;
					}
				}
				else
				{
					this._player.Left = this.Left;
				}
			}
		}
		/// <summary>
		/// Works as a toggle: the first call pauses and the next resumes. Both branches call Pause
		/// on the global and current page, and Playing stays true throughout.
		/// </summary>
		public override void Pause()
		{
			if (!this.Pauseing)
			{
				this._player.Playing = false;
				this.Pauseing = true;
				if (this._led.GlobalPage != null)
				{
					this._led.GlobalPage.Pause();
				}
				if (this.CurrentPage != null)
				{
					this.CurrentPage.Pause();
					return;
				}
			}
			else
			{
				this._player.Playing = true;
				this.Pauseing = false;
				if (this._led.GlobalPage != null)
				{
					this._led.GlobalPage.Pause();
				}
				if (this.CurrentPage != null)
				{
					this.CurrentPage.Pause();
				}
			}
		}
		/// <summary>
		/// Left is put back only when background play could have shifted the player.
		/// </summary>
		public override void Stop()
		{
			this._player.Playing = false;
			this.Playing = false;
			this.Pauseing = false;
			this._led.Stop();
			if (Screen.AllScreens.Length > 1 && this._BackPlay)
			{
				this._player.Left = this.Left;
			}
		}
		public int Left
		{
			get
			{
				return this._Left;
			}
			// Runs its side effects on every assignment, even an unchanged value, unlike Width,
			// Height and Degree.
			set
			{
				this._Left = value;
				if (this._player != null)
				{
					this._player.Left = this._Left;
				}
				base.Refresh();
				if (this._main_form != null)
				{
					this._main_form.GetCapSize();
				}
			}
		}
		public int Top
		{
			get
			{
				return this._Top;
			}
			set
			{
				this._Top = value;
				if (this._player != null)
				{
					this._player.Top = this._Top;
				}
				base.Refresh();
				if (this._main_form != null)
				{
					this._main_form.GetCapSize();
				}
			}
		}
		public int Width
		{
			get
			{
				return this._Width;
			}
			set
			{
				// An equal value skips everything. newWidth runs before _Width changes, so the
				// items are stamped while the old size is still stored.
				if (this._Width != value)
				{
					if (this._led != null)
					{
						this.newWidth(this._Width, value);
					}
					this._Width = value;
					if (this._player != null)
					{
						this._player.Width = this._Width;
					}
					base.Refresh();
					if (this._main_form != null)
					{
						this._main_form.GetCapSize();
					}
				}
			}
		}
		/// <summary>
		/// Writes neww as oldPlayerWidth on every item of the global page, if there is one, and of
		/// each page.
		/// </summary>
		private void newWidth(int oldw, int neww)
		{
			if (this._led.GlobalPage != null)
			{
				foreach (PlayItem current in this._led.GlobalPage.Items)
				{
					current.oldPlayerWidth = neww;
				}
			}
			foreach (Page current2 in this._led.Pages)
			{
				foreach (PlayItem current3 in current2.Items)
				{
					current3.oldPlayerWidth = neww;
				}
			}
		}
		public int Height
		{
			get
			{
				return this._Height;
			}
			set
			{
				if (this._Height != value)
				{
					if (this._led != null)
					{
						this.newHeight(this._Height, value);
					}
					this._Height = value;
					if (this._player != null)
					{
						this._player.Height = this._Height;
					}
					base.Refresh();
					if (this._main_form != null)
					{
						this._main_form.GetCapSize();
					}
				}
			}
		}
		/// <summary>
		/// Unlike the other geometry properties, a rotation change does not call GetCapSize.
		/// </summary>
		public int Degree
		{
			get
			{
				return this._Degree;
			}
			set
			{
				if (this._Degree != value)
				{
					this._Degree = value;
					if (this._player != null)
					{
						this._player.iDegree = this._Degree;
					}
					base.Refresh();
				}
			}
		}
		/// <summary>
		/// Same walk as newWidth, stamping neww's counterpart newh as oldPlayerHeight.
		/// </summary>
		private void newHeight(int oldh, int newh)
		{
			if (this._led.GlobalPage != null)
			{
				foreach (PlayItem current in this._led.GlobalPage.Items)
				{
					current.oldPlayerHeight = newh;
				}
			}
			foreach (Page current2 in this._led.Pages)
			{
				foreach (PlayItem current3 in current2.Items)
				{
					current3.oldPlayerHeight = newh;
				}
			}
		}
		public void Select()
		{
			this._main_form.SelectLEDWindow(this);
		}
		/// <summary>
		/// The previous page is closed only when a different one is chosen, but the current page is
		/// reopened on every call. The LED is told even when the_page is null.
		/// </summary>
		public void SelectPage(Page the_page)
		{
			if (the_page != this.CurrentPage)
			{
				if (this.CurrentPage != null)
				{
					this.CurrentPage.Close();
				}
				this.CurrentPage = the_page;
			}
			if (this.CurrentPage != null)
			{
				this.CurrentPage.Open();
			}
			this._led.SelectPage(the_page);
		}
		public Page GetCurrentPage()
		{
			return this.CurrentPage;
		}
		/// <summary>
		/// Stops first so the LED halts before its window goes away.
		/// </summary>
		public void Close()
		{
			this.Stop();
			this._player.Close();
		}
		/// <summary>
		/// Only the LED is deleted; the player form stays open.
		/// </summary>
		public override void Del()
		{
			this._led.Del();
		}
		/// <summary>
		/// Scans only ledset's direct child controls and binds by control name. OnPropertyChanged
		/// pushes each edit into the setters at once, and every binding is kept in binds.
		/// </summary>
		public void BindLEDSet(fraLEDSet ledset)
		{
			this.bBinding = true;
			foreach (Control control in ledset.Controls)
			{
				Binding binding = null;
				if (control.Name == "numX")
				{
					binding = new Binding("Value", this, "Left");
				}
				else
				{
					if (control.Name == "numY")
					{
						binding = new Binding("Value", this, "Top");
					}
					else
					{
						if (control.Name == "numW")
						{
							binding = new Binding("Value", this, "Width");
						}
						else
						{
							if (control.Name == "numH")
							{
								binding = new Binding("Value", this, "Height");
							}
							else
							{
								if (control.Name == "chkEnbChange")
								{
									binding = new Binding("Checked", this, "Locked");
								}
								else
								{
									if (control.Name == "numRotate")
									{
										binding = new Binding("Value", this, "Degree");
									}
								}
							}
						}
					}
				}
				if (binding != null)
				{
					binding.DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;
					control.DataBindings.Add(binding);
					this.binds.Add(binding);
				}
			}
		}
		/// <summary>
		/// While playing or paused, the screen shift from Play is applied at once. When stopped,
		/// only the flag is stored and Play applies it later.
		/// </summary>
		public bool bBackPlay
		{
			get
			{
				return this._BackPlay;
			}
			set
			{
				this._BackPlay = value;
				if (this.Playing || this.Pauseing)
				{
					if (Screen.AllScreens.Length > 1)
					{
						if (this._BackPlay)
						{
							if (Screen.FromControl(this._player).Equals(Screen.PrimaryScreen))
							{
								this._player.Left += Screen.PrimaryScreen.WorkingArea.Width;
							}
						}
						else
						{
							this._player.Left = this.Left;
						}
					}
				}
			}
		}
	}
}
