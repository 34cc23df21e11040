// 代替 Microsoft PowerPoint 的 COM 互操作程序集 (Microsoft.Office.Interop.PowerPoint), 只有 PptFileItem 用到的成员.
// 打开文稿时取出每张幻灯片的文字 (pptx 的 XML); 放映时开一个无边框的放映窗口逐张显示,
// 按切换设置的时间换片, 放完或退出时关窗并发出 SlideShowEnd.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpEntryEffect { ppEffectNone = 0, ppEffectRandom = 513 }

    public delegate void EApplication_SlideShowBeginEventHandler(SlideShowWindow Wn);
    public delegate void EApplication_SlideShowEndEventHandler(Presentation Pres);

    public class Application
    {
        private Assistant _assistant = new Assistant();
        private Presentations _presentations;

        public Application() { _presentations = new Presentations(this); }
        /// <summary>
        /// This is always "12.0" in this stub, while PowerPoint reports the version that is
        /// installed.
        /// </summary>
        public string Version { get { return "12.0"; } }
        public Assistant Assistant { get { return _assistant; } }
        public Presentations Presentations { get { return _presentations; } }
        public event EApplication_SlideShowBeginEventHandler SlideShowBegin;
        public event EApplication_SlideShowEndEventHandler SlideShowEnd;

        internal void OnBegin(SlideShowWindow wn) { if (SlideShowBegin != null) SlideShowBegin(wn); }
        // 已退出的 PowerPoint 不再发出事件 (退出前关窗时排入的 SlideShowEnd 随之作废)
        internal void OnEnd(Presentation pres) { if (SlideShowEnd != null && !_quit) SlideShowEnd(pres); }
        private bool _quit;

        public void Quit()
        {
            _quit = true;
            for (int i = _presentations.list.Count; i > 0; i--)
                _presentations.list[i - 1].Close();
        }
    }

    public class Assistant
    {
        public bool On { get; set; }
        public bool Visible { get; set; }
    }

    public class Presentations
    {
        private Application _app;
        internal List<Presentation> list = new List<Presentation>();
        internal Presentations(Application app) { _app = app; }

        public int Count { get { return list.Count; } }
        /// <summary>
        /// Only a number works here, and a name gives a FormatException, unlike PowerPoint, which
        /// also accepts a presentation name.
        /// </summary>
        public Presentation this[object Index] { get { return list[Convert.ToInt32(Index) - 1]; } }

        /// <summary>
        /// This stub ignores ReadOnly, Untitled and WithWindow and opens no document window, unlike
        /// PowerPoint, which honours them.
        /// </summary>
        public Presentation Open(string FileName, MsoTriState ReadOnly, MsoTriState Untitled, MsoTriState WithWindow)
        {
            Presentation p = new Presentation(_app, this, File.ReadAllBytes(FileName));
            list.Add(p);
            return p;
        }
    }

    public class Presentation
    {
        internal Application app;
        private Presentations _owner;
        internal List<string> slide_text = new List<string>();
        private Slides _slides;
        private SlideShowSettings _settings;

        internal Presentation(Application app, Presentations owner, byte[] data)
        {
            this.app = app;
            _owner = owner;
            Dictionary<string, long> zip = OfficeFile.ZipEntries(data);
            if (zip == null)
            {
                // 旧格式 (ppt) 的幻灯片不拆开, 只放一张空白幻灯片
                slide_text.Add("");
            }
            for (int n = 1; zip != null; n++)
            {
                XmlDocument slide = OfficeFile.Xml(OfficeFile.ZipEntry(data, zip, "ppt/slides/slide" + n + ".xml"));
                if (slide == null)
                    break;
                List<string> paras = new List<string>();
                foreach (XmlNode p in slide.GetElementsByTagName("p", "http://schemas.openxmlformats.org/drawingml/2006/main"))
                    paras.Add(OfficeFile.NodeText(p));
                slide_text.Add(string.Join("\n", paras.ToArray()));
            }
            _slides = new Slides(this);
            _settings = new SlideShowSettings(this);
        }

        public Slides Slides { get { return _slides; } }
        public SlideShowSettings SlideShowSettings { get { return _settings; } }

        public void Close()
        {
            _settings.EndShow();
            _owner.list.Remove(this);
        }
    }

    public class Slides
    {
        private Presentation _pres;
        private SlideRange _range = new SlideRange();
        internal Slides(Presentation pres) { _pres = pres; }
        public int Count { get { return _pres.slide_text.Count; } }
        internal SlideRange All { get { return _range; } }
        /// <summary>
        /// 全部幻灯片
        /// </summary>
        public SlideRange Range() { return _range; }
    }

    public class SlideRange
    {
        private SlideShowTransition _transition = new SlideShowTransition();
        public SlideShowTransition SlideShowTransition { get { return _transition; } }
    }

    /// <summary>
    /// 换片: AdvanceOnTime 为真时每 AdvanceTime 秒换下一张; EntryEffect 只被记下
    /// </summary>
    public class SlideShowTransition
    {
        public MsoTriState AdvanceOnTime { get; set; }
        public float AdvanceTime { get; set; }
        public int EntryEffect { get; set; }
    }

    public class SlideShowSettings
    {
        private Presentation _pres;
        private SlideShowWindow _window;
        private SynchronizationContext _context;
        internal SlideShowSettings(Presentation pres) { _pres = pres; }

        /// <summary>
        /// 开始放映: 显示放映窗口并发出 SlideShowBegin
        /// </summary>
        public SlideShowWindow Run()
        {
            EndShow();
            _context = SynchronizationContext.Current;
            _window = new SlideShowWindow(this, _pres);
            _pres.app.OnBegin(_window);
            return _window;
        }

        /// <summary>
        /// 结束放映: 关窗; SlideShowEnd 与 PowerPoint 一样稍后 (由消息循环) 发出, 不在调用者里面重入
        /// </summary>
        internal void EndShow()
        {
            SlideShowWindow w = _window;
            _window = null;
            if (w == null || !w.Close())
                return;
            if (_context != null)
                _context.Post(delegate { _pres.app.OnEnd(_pres); }, null);
            else
                _pres.app.OnEnd(_pres);
        }
    }

    public class SlideShowWindow
    {
        private SlideShowSettings _settings;
        private Presentation _pres;
        private Form _form = new Form();
        private Label _label = new Label();
        private System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer();
        private SlideShowView _view;
        private int _slide;

        internal SlideShowWindow(SlideShowSettings settings, Presentation pres)
        {
            _settings = settings;
            _pres = pres;
            _view = new SlideShowView(settings);
            _form.FormBorderStyle = FormBorderStyle.None;
            _form.ShowInTaskbar = false;
            _form.StartPosition = FormStartPosition.Manual;
            _form.BackColor = Color.Black;
            _label.Dock = DockStyle.Fill;
            _label.ForeColor = Color.White;
            _label.TextAlign = ContentAlignment.MiddleCenter;
            _form.Controls.Add(_label);
            ShowSlide();
            SlideShowTransition t = pres.Slides.All.SlideShowTransition;
            if (t.AdvanceOnTime == MsoTriState.msoTrue)
            {
                _timer.Interval = Math.Max(1, (int)(t.AdvanceTime * 1000));
                _timer.Tick += delegate { _slide++; if (_slide >= _pres.slide_text.Count) _settings.EndShow(); else ShowSlide(); };
                _timer.Start();
            }
            _form.Show();
        }

        private void ShowSlide()
        {
            _label.Text = _pres.slide_text[_slide];
        }

        /// <summary>
        /// 关闭放映窗口; 已关闭时返回 false
        /// </summary>
        internal bool Close()
        {
            if (_form.IsDisposed)
                return false;
            _timer.Stop();
            _timer.Dispose();
            _form.Close();
            _form.Dispose();
            return true;
        }

        /// <summary>
        /// 宽高以磅计 (按 96 dpi 换成像素)
        /// </summary>
        public float Width
        {
            get { return _form.Width * 72f / 96f; }
            set { _form.Width = (int)(value * 96f / 72f); }
        }
        public float Height
        {
            get { return _form.Height * 72f / 96f; }
            set { _form.Height = (int)(value * 96f / 72f); }
        }
        public int HWND { get { return _form.Handle.ToInt32(); } }
        public SlideShowView View { get { return _view; } }
    }

    public class SlideShowView
    {
        private SlideShowSettings _settings;
        internal SlideShowView(SlideShowSettings settings) { _settings = settings; }
        /// <summary>
        /// 结束放映
        /// </summary>
        public void Exit() { _settings.EndShow(); }
    }
}
