// 代替 Shockwave Flash 的 ActiveX 控件包装 (AxShockwaveFlashObjects), 只有 FlashFileItem / PlayItem / MediaBox
// 调用到的成员. 设置 Movie 时读 swf 文件头 (FWS / CWS) 得到总帧数和帧率, 并发出就绪状态 4 (载入完成);
// 播放时当前帧按帧率随时间前进, 到最后一帧后 (不循环时) 停下. 画面本身不渲染, 只画背景色.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;

namespace AxShockwaveFlashObjects
{
    public class _IShockwaveFlashEvents_OnReadyStateChangeEvent
    {
        public int newState;
        public _IShockwaveFlashEvents_OnReadyStateChangeEvent(int newState) { this.newState = newState; }
    }

    public delegate void _IShockwaveFlashEvents_OnReadyStateChangeEventHandler(object sender, _IShockwaveFlashEvents_OnReadyStateChangeEvent e);

    public class AxShockwaveFlash : Control, ISupportInitialize
    {
        private string _movie = "";
        private int _total_frames;
        private float _frame_rate = 12f;
        private int _start_frame;
        private Stopwatch _clock = new Stopwatch();

        public event _IShockwaveFlashEvents_OnReadyStateChangeEventHandler OnReadyStateChange;

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>
        /// ScaleMode, AllowFullScreen and Menu only store their values in this stub; in the Flash
        /// control they change scaling, full-screen permission and the context menu.
        /// </summary>
        public int ScaleMode { get; set; }
        public string AllowFullScreen { get; set; }
        public bool Loop { get; set; }
        public bool Menu { get; set; }
        public int TotalFrames { get { return _total_frames; } }

        /// <summary>
        /// 载入影片: 读文件头, 从第 0 帧开始播放 (与控件一样载入后自动播放)
        /// </summary>
        public string Movie
        {
            get { return _movie; }
            set
            {
                _movie = value;
                ReadHeader(value);
                _start_frame = 0;
                _clock.Reset();
                if (_total_frames <= 0)
                    return;
                _clock.Start();
                if (OnReadyStateChange != null)
                    OnReadyStateChange(this, new _IShockwaveFlashEvents_OnReadyStateChangeEvent(4));
            }
        }

        public bool Playing
        {
            get
            {
                CurrentFrame();
                return _clock.IsRunning;
            }
        }

        /// <summary>
        /// 当前帧 (从 0 起)
        /// </summary>
        public int CurrentFrame()
        {
            if (_total_frames <= 0)
                return 0;
            int frame = _start_frame + (int)(_clock.Elapsed.TotalSeconds * _frame_rate);
            if (frame < _total_frames)
                return frame;
            if (Loop)
                return frame % _total_frames;
            _clock.Stop();
            _clock.Reset();
            _start_frame = _total_frames - 1;
            return _start_frame;
        }

        public void Play()
        {
            if (_total_frames <= 0 || _clock.IsRunning)
                return;
            if (_start_frame >= _total_frames - 1)
                _start_frame = 0;
            _clock.Start();
        }

        public void Stop()
        {
            _start_frame = CurrentFrame();
            _clock.Stop();
            _clock.Reset();
        }

        /// <summary>
        /// swf 文件头: FWS (不压缩) 或 CWS (zlib 压缩) 之后是舞台矩形、帧率 (8.8 定点) 和帧数
        /// </summary>
        private void ReadHeader(string file)
        {
            _total_frames = 0;
            try
            {
                byte[] head = File.ReadAllBytes(file);
                byte[] body;
                if (head[0] == 'C' && head[1] == 'W' && head[2] == 'S')
                {
                    using (DeflateStream ds = new DeflateStream(new MemoryStream(head, 10, head.Length - 10), CompressionMode.Decompress))
                    using (MemoryStream ms = new MemoryStream())
                    {
                        ds.CopyTo(ms);
                        body = ms.ToArray();
                    }
                }
                else if (head[0] == 'F' && head[1] == 'W' && head[2] == 'S')
                {
                    body = new byte[head.Length - 8];
                    Array.Copy(head, 8, body, 0, body.Length);
                }
                else
                    return;
                int nbits = body[0] >> 3;
                int p = (5 + 4 * nbits + 7) / 8;
                _frame_rate = body[p + 1] + body[p] / 256f;
                if (_frame_rate <= 0)
                    _frame_rate = 12f;
                _total_frames = body[p + 2] | (body[p + 3] << 8);
            }
            catch (Exception)
            {
                _total_frames = 0;
            }
        }
    }
}
