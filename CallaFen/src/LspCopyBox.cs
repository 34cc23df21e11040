/*
 * Configures a play item whose target is picked by DestType: a LED window's player, a window of an
 * external application, or a plain rectangle, with the target bounds held in _DestRect. The
 * settings are carried as XML attributes, while destLed and destHandle are resolved only at run
 * time. Open builds the drawing panel, resolves the target for the LED and window types, and
 * renders once through the inherited SaveImage; each later Tick renders again. Changing the
 * destination name or any edge of the rectangle calls Refresh, but only when the value actually
 * differs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CallaFen;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Drawing;

namespace CallaFen
{
    public class LspCopyBox : PlayItem
    {
        //属性
        public enum cbDestType
        {
            //DisplayWindows窗口
            cbtLedName,
            //应用程序窗口
            cbtWindowName,
            //矩形显示
            cbtRect
        }
        /// <summary>
        /// Maps display strings to destination types; DestType reads and writes through this table,
        /// so a stored XML value must be one of these keys.
        /// </summary>
        public static Dictionary<string, cbDestType> dictCBDestType = new Dictionary<string, cbDestType>
        {
            {ZjStr.str_CBDT_led, cbDestType.cbtLedName},
            {ZjStr.str_CBDT_wnd, cbDestType.cbtWindowName},
            {ZjStr.str_CBDT_rect, cbDestType.cbtRect},
        };

        #region 参数
        //类型
        private cbDestType _DestType;
        /// <summary>
        /// Player form of the matched LED window, found by setDestLed; kept out of the XML.
        /// </summary>
        [XmlIgnore]
        public PlayForm destLed = null;
        /// <summary>
        /// Window handle found by Open for the window type; set back to zero whenever no usable
        /// window is found.
        /// </summary>
        [XmlIgnore]
        public IntPtr destHandle = IntPtr.Zero;

        private string _DestAppPath = "";
        private string _DestWndName = "";
        /// <summary>
        /// Default size matches the 256 x 192 item size set in the constructor.
        /// </summary>
        private Rectangle _DestRect = new Rectangle(0, 0, 256, 192);
        private string _DestLedName = "";
   
        /// <summary>
        /// Seconds that cbProcess counts up to before it reports the stay as done.
        /// </summary>
        private float fStayTime = 5.0f;
        #endregion

        /// <summary>
        /// Starts as a 256 x 192 item at the origin that targets the main window of the destination
        /// process.
        /// </summary>
        public LspCopyBox()
        {
            this.Name = ZjStr.str_PT_Fuzhichuang;
            destIsMainWnd = true;
            _Left = 0;
            _Top = 0;
            _Width = 256;
            _Height = 192;
           
        }
        public override void Close()
        {
            base.Close();
        }
        //属性
        #region Get/Set

        [XmlAttribute]
        public bool destIsMainWnd { get; set; }
        [XmlAttribute]
        public string destProName { get; set; }
        [XmlAttribute]
        public string DestType
        {
            get
            {
                // Reverse lookup: the key whose value equals _DestType is returned, and with no
                // match the result is an empty string.
                string v = "";
                foreach (KeyValuePair<string, cbDestType> kv in dictCBDestType)
                {
                    if (kv.Value == _DestType)
                        v = kv.Key;
                }
                return v;
            }
            set
            {
                // The indexer throws KeyNotFoundException for a string that is not a key of
                // dictCBDestType, so an unknown value fails the XML load.
                _DestType = dictCBDestType[value];
            }
        }

        /// <summary>
        /// Resolves _DestLedName against the LED windows of the parent page's main form; the first
        /// window with that name supplies destLed and, through DestRect, the target bounds. An
        /// empty name clears destLed, while a missing parent or no match leaves destLed as it was.
        /// </summary>
        private void setDestLed()
        {
            if (string.IsNullOrEmpty(_DestLedName))
            {
                destLed = null;
                return;
            }
            if (this.Parent != null)
            {
                foreach (LEDWindow led in this.Parent.GetMain().LEDs)
                {
                    if (led.Name == DestLedName)
                    {
                        destLed = led.GetPlayer();
                        // Goes through the DestRect setter, so Refresh runs only when the bounds
                        // really change.
                        DestRect = destLed.Bounds;
                        break;
                    }
                }
            }
        }
        [XmlAttribute]
        public string DestAppPath
        {
            get { return _DestAppPath; }
            set
            {
                _DestAppPath = value;
            }
        }
        [XmlAttribute]
        public string DestWndName
        {
            get { return _DestWndName; }
            set
            {
                if (value != _DestWndName)
                {
                    _DestWndName = value;
                    // A window name and a LED name exclude each other: choosing a window forgets
                    // the LED.
                    _DestLedName = "";
                    Refresh();
                }
            }
        }
        [XmlAttribute]
        public int DestX
        {
            get { return _DestRect.X; }
            set
            {
                if (value != _DestRect.X)
                {
                    // Only the location changes and the size is kept; DestY, DestW and DestH
                    // follow the same compare-then-Refresh pattern.
                    _DestRect.Location = new Point(value, _DestRect.Y);
                    Refresh();
                }
            }
        }
        [XmlAttribute]
        public int DestY
        {
            get { return _DestRect.Y; }
            set
            {
                if (value != _DestRect.Y)
                {
                    _DestRect.Location = new Point(_DestRect.X, value);
                    Refresh();
                }
            }
        }
        [XmlAttribute]
        public int DestW
        {
            get { return _DestRect.Width; }
            set
            {
                if (value != _DestRect.Width)
                {
                    _DestRect.Size = new Size(value, _DestRect.Height);
                    Refresh();
                }
            }
        }
        [XmlAttribute]
        public int DestH
        {
            get { return _DestRect.Height; }
            set
            {
                if (value != _DestRect.Height)
                {
                    _DestRect.Size = new Size(_DestRect.Width, value);
                    Refresh();
                }
            }
        }
        [XmlIgnore]
        public Rectangle DestRect
        {
            get { return _DestRect; }
            set
            {
                // Compared field by field, so assigning the same bounds again does not trigger
                // Refresh.
                if (
                    (value.X != _DestRect.X)
                    || (value.Y != _DestRect.Y)
                    || (value.Width != _DestRect.Width)
                    || (value.Height != _DestRect.Height)
                    )
                {
                    _DestRect = value;
                    Refresh();
                }
            }
        }
        [XmlAttribute]
        public string DestLedName
        {
            get { return _DestLedName; }
            set
            {
                if (value != _DestLedName)
                {
                    _DestLedName = value;
                    // The LED name is also stored as the window name, so DestWndName reports it
                    // too; setting DestWndName later clears the LED name again.
                    _DestWndName = value;
                    setDestLed();
                    Refresh();
                }
            }
        }
        
        #endregion

        public override void Open()
        {
            if (control == null)
            {
                // The panel is created once and reused on later opens; only its bounds are copied
                // from the item each time.
                control = new MyDrawPanel(this);
            }
            control.Left = Left;
            control.Top = Top;
            control.Width = Width;
            control.Height = Height;
            // Only the LED and window types resolve a target here; the rectangle type uses
            // _DestRect as configured.
            if (_DestType == cbDestType.cbtLedName)
            {
                setDestLed();
            }
            else if (_DestType == cbDestType.cbtWindowName)
            {
                destHandle = IntPtr.Zero;
                // Without an application path no process is looked up or started, and the method
                // returns before SaveImage.
                if (string.IsNullOrEmpty(DestAppPath)) return;
                Process proc = null;

                // The first running process named destProName is reused; only when none runs is
                // DestAppPath started and waited on until it is idle for input.
                Process[] procarr = System.Diagnostics.Process.GetProcessesByName(destProName);
                if (procarr.Length == 0)
                {
                    proc = new Process();
                    proc.StartInfo.FileName = DestAppPath;
                    proc.Start();
                    proc.WaitForInputIdle();
                }
                else
                {
                    proc = procarr[0];
                }

                if (proc == null) return;
                // With destIsMainWnd the process's main window is used; otherwise a window is
                // looked up by _DestWndName, and an empty name leaves the handle at zero.
                if (destIsMainWnd)
                {
                    destHandle = proc.MainWindowHandle;
                }
                else
                {
                    if (!string.IsNullOrEmpty(_DestWndName))
                        destHandle = WinApi.FindWindow(_DestWndName);
                }
                if (destHandle != IntPtr.Zero)
                {
                    // Written to the field rather than DestRect, so taking over the window bounds
                    // does not call Refresh.
                    _DestRect = WinApi.GetWindowRect(destHandle);
                }
                // A width of 1 is treated as no usable window: the handle is dropped while the
                // rectangle is kept.
                if (_DestRect.Width == 1)
                {
                    destHandle = IntPtr.Zero;
                }


            }

            SaveImage();
        }

        public override void Tick()
        {
            SaveImage();
        }


        /// <summary>
        /// Adds 0.04 seconds per call and returns true once stay_time reaches fStayTime; with the
        /// default of 5.0 that takes about 125 calls. stay_time is not reset here.
        /// </summary>
        private bool cbProcess()
        {
            stay_time += 0.04f;
            if (stay_time >= fStayTime)
            {
                return true;
            }
            return false;
        }
    }
}
