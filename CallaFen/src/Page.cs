using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace CallaFen
{
    /// <summary>
    /// 节目页：播放项目的容器，带背景色、背景图、背景音乐和播放时长。
    /// Items 的顺序即节目树中子节点的顺序，也是绘制的顺序：排在后面的项目在上层。
    /// </summary>
    public class Page : BindItem
    {
        private MainForm _main;
        private PlayForm _player;
        private TreeNode _node;
        private PlayItem _selected;
        private bool _item_state;
        private bool _opened;
        private bool _busy;
        private int _ticks;
        private int _sound_index;
        /// <summary>
        /// -1 means no background music file is selected.
        /// </summary>
        private int _sound_sel = -1;
        private bool _sound_on;
        private Image _bg_image;
        /// <summary>
        /// Starts true so the first draw loads the image.
        /// </summary>
        private bool _bg_dirty = true;

        private string _Length = "10";
        private string _BgMode = ZjStr.str_Imgmode_Suofang;
        private string _BgImage = "";
        private Color _BgColor = Color.Black;
        private bool _WaitComplete;

        public List<PlayItem> Items = new List<PlayItem>();
        /// <summary>
        /// 背景音乐文件，按顺序循环播放
        /// </summary>
        public List<string> BgSounds = new List<string>();

        #region 属性
        /// <summary>
        /// 新建的页名称为空串：保存的页总带 Name 属性（服务器导入时读它）
        /// </summary>
        [XmlAttribute]
        public override string Name
        {
            get { return _Name ?? ""; }
            set
            {
                _Name = value;
                if (_main != null)
                    _main.ChangePageName(this);
            }
        }

        /// <summary>
        /// 播放时长（秒）；WaitComplete 时不用
        /// </summary>
        [XmlAttribute]
        public string Length
        {
            get { return _Length; }
            set { _Length = value; }
        }

        [XmlAttribute]
        public string BgMode
        {
            get { return _BgMode; }
            set { _BgMode = value; Show(); }
        }

        public string BgImage
        {
            get { return _BgImage; }
            set { _BgImage = value; _bg_dirty = true; Show(); }
        }

        [XmlIgnore]
        public Color BgColor
        {
            get { return _BgColor; }
            set { _BgColor = value; Show(); }
        }
        /// <summary>
        /// Serialized as an HTML colour, so named colours come out as names, e.g. Black. This
        /// setter does not redraw.
        /// </summary>
        [XmlAttribute("BgColor")]
        public string BgColorHtml
        {
            get { return ColorTranslator.ToHtml(_BgColor); }
            set { _BgColor = ColorTranslator.FromHtml(value); }
        }

        /// <summary>
        /// 等待所有项目播完一轮再换页
        /// </summary>
        [XmlAttribute]
        public bool WaitComplete
        {
            get { return _WaitComplete; }
            set { _WaitComplete = value; }
        }
        #endregion

        #region 窗体与节目树
        /// <summary>
        /// main 或 player 为 null 时保留原值；项目按播放窗口的新尺寸重新定位。
        /// </summary>
        public void SetForm(MainForm main, PlayForm player)
        {
            if (main != null)
                _main = main;
            if (player != null)
                _player = player;
            // Items are reparented only once a player exists, so their positions follow its size.
            if (_player != null)
            {
                foreach (PlayItem item in Items)
                    item.SetParent(this);
            }
            Show();
        }

        public MainForm GetMain()
        {
            return _main;
        }

        public PlayForm GetPlayer()
        {
            return _player;
        }

        /// <summary>
        /// 全局页插在最前；bLoad 为 false（新建）时选中新节点。项目节点由 BindItem 添加。
        /// </summary>
        public void AddToTree(TreeView tree, bool bGlobal, bool bLoad)
        {
            _node = new TreeNode(Name);
            _node.Tag = this;
            if (bGlobal)
                tree.Nodes.Insert(0, _node);
            else
                tree.Nodes.Add(_node);
            if (!bLoad)
                tree.SelectedNode = _node;
        }

        public void AddPlayItem(PlayItem item)
        {
            Items.Add(item);
            if (_player != null)
                item.SetParent(this);
        }

        /// <summary>
        /// 在页节点下加入项目节点；bLoad 为 false（新建、粘贴）时选中它。
        /// </summary>
        public void BindItem(PlayItem item, bool bLoad)
        {
            if (_player != null)
                item.SetParent(this);
            item.bindled = bindled;
            // Without a page node, the item is still bound but gets no tree node.
            if (_node == null)
                return;
            TreeNode node = new TreeNode(item.Name);
            node.Tag = item;
            _node.Nodes.Add(node);
            _node.Expand();
            if (!bLoad && _node.TreeView != null)
                _node.TreeView.SelectedNode = node;
        }

        public void ChangeItemName(PlayItem item)
        {
            if (_main != null)
                _main.ChangeItemName(item);
        }

        /// <summary>
        /// Flash 等需要窗口的控件放到播放窗口上
        /// </summary>
        public void AddControl(Control control)
        {
            if (_player != null && !_player.Controls.Contains(control))
                _player.Controls.Add(control);
        }
        #endregion

        #region 打开关闭与播放
        [XmlIgnore]
        public bool IsOpened
        {
            get { return _opened; }
        }

        public void Open()
        {
            // _busy makes Show return early, so items do not each trigger a redraw while opening;
            // one Show follows the loop.
            _busy = true;
            try
            {
                // The loop iterates over a copy, so an item that changes Items does not break it.
                foreach (PlayItem item in Items.ToArray())
                {
                    if (_player != null)
                        item.SetParent(this);
                    item.Open();
                    // If an item's Open throws, later items stay unopened and _opened stays false.
                    item.Opened = true;
                }
            }
            finally
            {
                _busy = false;
            }
            _opened = true;
            Show();
        }

        public void Close()
        {
            _busy = true;
            try
            {
                foreach (PlayItem item in Items.ToArray())
                    item.Close();
            }
            finally
            {
                _busy = false;
            }
            StopSound();
            _opened = false;
            _ticks = 0;
            state = State.Idle;
        }

        public override void Play()
        {
            base.Play();
            _ticks = 0;
            foreach (PlayItem item in Items.ToArray())
                item.Play();
            _sound_index = 0;
            if (BgSounds.Count > 0 && _player != null)
            {
                _sound_on = true;
                // _sound_index moves on only when SoundTick returns true.
                if (_player.SoundTick(SoundPath(BgSounds[0]), true))
                    _sound_index = 1;
            }
        }

        public override void Stop()
        {
            base.Stop();
            foreach (PlayItem item in Items.ToArray())
            {
                item.Stop();
                // Items are forced to Idle after stopping.
                item.state = State.Idle;
            }
            StopSound();
            _ticks = 0;
        }

        public override void Pause()
        {
            base.Pause();
            foreach (PlayItem item in Items.ToArray())
                item.Pause();
        }

        /// <summary>
        /// 播放时推进所有项目和背景音乐；编辑时只推进正在预览（Binding）的项目。
        /// </summary>
        public override void Tick()
        {
            if (state == State.Playing || state == State.Looping)
            {
                _ticks++;
                foreach (PlayItem item in Items.ToArray())
                    item.Tick();
                if (_sound_on && BgSounds.Count > 0 && _player != null)
                {
                    // Wraps to the first file so the list loops. This also covers a list that
                    // shrank during play.
                    if (_sound_index >= BgSounds.Count)
                        _sound_index = 0;
                    if (_player.SoundTick(SoundPath(BgSounds[_sound_index]), false))
                        _sound_index++;
                }
            }
            else if (state == State.Idle)
            {
                foreach (PlayItem item in Items.ToArray())
                {
                    // While the page is idle, only items being previewed advance.
                    if (item.state == State.Binding)
                        item.Tick();
                }
            }
        }

        /// <summary>
        /// 等待完成：所有会结束的项目都已播完一轮；否则按播放时长。
        /// </summary>
        public bool IsComplete()
        {
            if (state != State.Playing && state != State.Looping)
                return false;
            if (!WaitComplete)
            {
                float len;
                // An unparsable length counts as 0, so the page is complete at the first check.
                // For example, Length "10" with Ticknum 40 needs 250 ticks.
                if (!float.TryParse(_Length, out len))
                    len = 0;
                return _ticks * Effect.Ticknum / 1000f >= len;
            }
            // With no items, or none still Playing, the page counts as complete.
            foreach (PlayItem item in Items)
            {
                // 视频输入、浏览器、DVD 和复制窗口没有结束的时候
                if (item is VideoInputItem || item is WebItem || item is DVDItem || item is LspCopyBox)
                    continue;
                if (item.state == State.Playing)
                    return false;
            }
            return true;
        }

        public override void Del()
        {
            foreach (PlayItem item in Items)
                item.Del();
            if (_bg_image != null)
            {
                _bg_image.Dispose();
                _bg_image = null;
            }
        }

        private void StopSound()
        {
            // Passing a null file is what stops the sound.
            if (_sound_on && _player != null)
                _player.SoundTick(null, false);
            _sound_on = false;
        }

        private static string SoundPath(string name)
        {
            // An existing path is used as is. Otherwise the name is looked up in the data folder
            // under the program folder.
            if (File.Exists(name))
                return name;
            return Path.Combine(Path.Combine(Application.StartupPath, "data"), name);
        }
        #endregion

        #region 选择与层次
        /// <summary>
        /// true: 选中的是页本身；false: 选中的是页中的项目。
        /// 未播放时页中项目都处于预览（Binding）状态，各自循环播放当前内容。
        /// </summary>
        public void SetItemState(bool bPage)
        {
            _item_state = bPage;
            // Items switch to preview only when the page is idle; the flag is kept either way.
            if (state != State.Idle)
                return;
            foreach (PlayItem item in Items)
                item.state = State.Binding;
            Show();
        }

        public bool GetItemState()
        {
            return _item_state;
        }

        public void Select(PlayItem item)
        {
            if (_selected != null)
                _selected.UnSelect();
            _selected = item;
            if (_selected != null)
                _selected.Select();
            if (_player != null)
                _player.SelectItem(item);
            Show();
        }

        /// <summary>
        /// 命中测试，返回 pos 处最上层的项目；bTest 为 false 时在节目树中选中它。
        /// </summary>
        public PlayItem Select(Point pos, bool bTest)
        {
            PlayItem hit = null;
            // The search runs from the end because later items are drawn on top.
            for (int i = Items.Count - 1; i >= 0; i--)
            {
                PlayItem item = Items[i];
                // Rectangle.Contains excludes the right and bottom edges.
                if (new Rectangle(item.Left, item.Top, item.Width, item.Height).Contains(pos))
                {
                    hit = item;
                    break;
                }
            }
            if (!bTest && hit != null && _node != null && _node.TreeView != null)
            {
                foreach (TreeNode node in _node.Nodes)
                {
                    if (node.Tag == hit)
                    {
                        _node.TreeView.SelectedNode = node;
                        break;
                    }
                }
            }
            return hit;
        }

        public void BringToFront(PlayItem item)
        {
            MoveTo(item, Items.Count - 1);
        }

        public void SendToBack(PlayItem item)
        {
            MoveTo(item, 0);
        }

        public void MoveUp(PlayItem item)
        {
            // Up means a higher layer, i.e. a larger index. Moving past either end is ignored by
            // MoveTo.
            MoveTo(item, Items.IndexOf(item) + 1);
        }

        public void MoveDown(PlayItem item)
        {
            MoveTo(item, Items.IndexOf(item) - 1);
        }

        /// <summary>
        /// 项目列表和树节点一起移动，保持两者的顺序一致。
        /// </summary>
        private void MoveTo(PlayItem item, int index)
        {
            int old = Items.IndexOf(item);
            // For an out-of-range or unchanged index, nothing moves and nothing is redrawn.
            if (old < 0 || index < 0 || index >= Items.Count || index == old)
                return;
            Items.RemoveAt(old);
            Items.Insert(index, item);
            if (_node != null)
            {
                foreach (TreeNode node in _node.Nodes)
                {
                    if (node.Tag == item)
                    {
                        _node.Nodes.Remove(node);
                        // This relies on the child nodes being in the same order as Items.
                        _node.Nodes.Insert(index, node);
                        break;
                    }
                }
            }
            Show();
        }
        #endregion

        #region 背景音乐列表（文件列表面板）
        public override void Add(string file_name)
        {
            BgSounds.Add(file_name);
            // The newly added file becomes the selection.
            _sound_sel = BgSounds.Count - 1;
        }

        public override void Select(int index)
        {
            _sound_sel = index;
        }

        public override void Remove()
        {
            if (_sound_sel >= 0 && _sound_sel < BgSounds.Count)
            {
                BgSounds.RemoveAt(_sound_sel);
                // Nothing stays selected after a removal.
                _sound_sel = -1;
            }
        }

        public override void Up()
        {
            if (_sound_sel > 0 && _sound_sel < BgSounds.Count)
            {
                string s = BgSounds[_sound_sel];
                BgSounds.RemoveAt(_sound_sel);
                // The selection follows the moved file.
                BgSounds.Insert(--_sound_sel, s);
            }
        }

        public override void Down()
        {
            if (_sound_sel >= 0 && _sound_sel < BgSounds.Count - 1)
            {
                string s = BgSounds[_sound_sel];
                BgSounds.RemoveAt(_sound_sel);
                BgSounds.Insert(++_sound_sel, s);
            }
        }
        #endregion

        #region 绘制
        public override void Refresh()
        {
            base.Refresh();
            Show();
        }

        /// <summary>
        /// 编辑状态下重画播放窗口
        /// </summary>
        public void Show()
        {
            // Redraws only while editing. It is skipped while playing, during Open/Close, and
            // before the window handle exists.
            if (_busy || _player == null || _player.IsDisposed || !_player.IsHandleCreated || _player.Playing)
                return;
            if (_player.led_window == null || _player.led_window.GetLED() == null)
                return;
            _player.Draw();
        }

        public void DrawBackground(GDIDC dc)
        {
            dc.Clear(_BgColor);
            // The image is loaded lazily on the first draw after BgImage changes.
            if (_bg_dirty)
            {
                _bg_dirty = false;
                if (_bg_image != null)
                    _bg_image.Dispose();
                _bg_image = null;
                string name = _BgImage;
                // A name that is not an existing path is tried in the data folder.
                if (!string.IsNullOrEmpty(name) && !File.Exists(name))
                    name = Path.Combine(Path.Combine(Application.StartupPath, "data"), name);
                if (!string.IsNullOrEmpty(_BgImage) && File.Exists(name))
                {
                    try
                    {
                        // The image is copied into a new Bitmap so disposing the source releases
                        // the file; Image.FromFile keeps it locked while open.
                        using (Image img = Image.FromFile(name))
                            _bg_image = new Bitmap(img);
                    }
                    catch
                    {
                        _bg_image = null;
                    }
                }
            }
            if (_bg_image == null || dc.hDC == IntPtr.Zero)
                return;
            using (Graphics g = Graphics.FromHdc(dc.hDC))
            {
                // Centred. A larger image gets a negative offset and is cropped evenly, e.g. 300
                // wide on 256 gives x = -22.
                if (_BgMode == ZjStr.str_Imgmode_Juzhong)
                    g.DrawImage(_bg_image, (dc.Width - _bg_image.Width) / 2, (dc.Height - _bg_image.Height) / 2, _bg_image.Width, _bg_image.Height);
                else if (_BgMode == ZjStr.str_Imgmode_Pingpu)
                {
                    // Tiled. Any other mode stretches the image over the whole screen.
                    using (TextureBrush tb = new TextureBrush(_bg_image))
                        g.FillRectangle(tb, 0, 0, dc.Width, dc.Height);
                }
                else
                    g.DrawImage(_bg_image, new Rectangle(0, 0, dc.Width, dc.Height));
            }
        }

        /// <summary>
        /// 按列表顺序绘制项目及其边框和控制点
        /// </summary>
        public void DrawItems(GDIDC dc)
        {
            // Each item's frame is drawn right after the item, so later items cover earlier
            // frames.
            foreach (PlayItem item in Items.ToArray())
            {
                item.Draw(dc);
                if (_player != null)
                {
                    try
                    {
                        _player.DrawItemFrame(dc, item);
                    }
                    catch (KeyNotFoundException)
                    {
                        // 边框名称不在当前语言的表中：不画边框
                    }
                }
            }
        }
        #endregion
    }
}
