using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace CallaFen
{
    /// <summary>
    /// 视频、视频输入和 DVD 播放框。位置与长度以 100 纳秒为单位（DirectShow 的单位）。
    /// 播放位置按播放的真实时间推进；到 endpos 时按 loop 重播或停止（loop 为 0 时不停地循环并置 isLoop）。
    /// 本机不能解码视频，画面画成带文件名和当前时间的黑底帧。
    /// </summary>
    public class MyMediaBox : Control
    {
        /// <summary>
        /// vsPlay and vsPlaying share the value 1, so they are one state and a comparison against
        /// either name matches.
        /// </summary>
        public enum VideoState
        {
            vsStop = 0,
            vsPlaying = 1,
            vsPlay = 1,
            vsPause = 2,
        }

        public VideoState state = VideoState.vsStop;
        public Color color_key = Color.FromArgb(255, 1, 1, 1);
        public bool bStop = true;
        public bool isLoop = false;
        public bool isMute = false;
        public int loop = 1;
        public long startpos = 0;
        public long endpos = 0;
        public long videolen = 0;
        /// <summary>
        /// 已建立的播放图（未载入时为 null）
        /// </summary>
        public object media_control = null;

        private string _source = "";
        /// <summary>
        /// This is the position at the moment _clock was last started; the live position is this
        /// value plus the elapsed clock time.
        /// </summary>
        private long _base_pos;
        /// <summary>
        /// This counts finished passes over startpos..endpos and is compared against loop.
        /// </summary>
        private int _played;
        private int _channel;
        private readonly Stopwatch _clock = new Stopwatch();

        public MyMediaBox()
        {
            BackColor = Color.Black;
        }

        /// <summary>
        /// 本机的视频采集设备
        /// </summary>
        public static string[] GetCaptureDevice()
        {
            return new string[0];
        }

        public static List<string> GetVideoInSrcList(bool video)
        {
            return new List<string>();
        }

        /// <summary>
        /// 载入媒体文件并取得长度；endpos 为 0 时播放范围取整个文件。返回 0 表示成功。
        /// </summary>
        public int Load(string file)
        {
            // Stop first so that the state, clock and position of the previous source do not carry
            // over.
            Stop();
            if (!File.Exists(file))
                return -1;
            _source = Path.GetFileName(file);
            videolen = ProbeDuration(file);
            // An endpos of 0 or beyond the file means the whole file. For a 10 s file (100000000),
            // both 0 and 150000000 become 100000000.
            if (endpos <= 0 || endpos > videolen)
                endpos = videolen;
            if (startpos < 0 || startpos >= endpos)
                startpos = 0;
            _base_pos = startpos;
            media_control = file;
            return 0;
        }

        public int Load(int device)
        {
            if (device < 0 || device >= GetCaptureDevice().Length)
                return -1;
            return 0;
        }

        /// <summary>
        /// 打开光驱里的 DVD；没有光盘时返回 -1
        /// </summary>
        public int LoadDVD()
        {
            foreach (DriveInfo d in DriveInfo.GetDrives())
            {
                if (d.DriveType == DriveType.CDRom && d.IsReady && Directory.Exists(Path.Combine(d.RootDirectory.FullName, "VIDEO_TS")))
                {
                    _source = d.Name;
                    media_control = d.Name;
                    // The disc length is unknown, so the range end is set as far away as possible
                    // and Advance never reaches it.
                    videolen = endpos = long.MaxValue;
                    startpos = _base_pos = 0;
                    return 0;
                }
            }
            return -1;
        }

        /// <summary>
        /// 读出时长（100 纳秒），读不到时按 10 秒
        /// </summary>
        internal static long ProbeDuration(string file)
        {
            double sec = DirectShowLib.MediaFile.Duration(file);
            // One second is 10000000 units, so 2.5 s gives 25000000. A zero or negative duration
            // falls back to 10 s.
            return sec > 0 ? (long)(sec * 10000000) : 10L * 10000000;
        }

        public void Play()
        {
            if (media_control == null)
                return;
            // Starting from stop begins at startpos with the pass count reset; resuming from pause
            // keeps _base_pos.
            if (state == VideoState.vsStop)
            {
                _base_pos = startpos;
                _played = 0;
            }
            bStop = false;
            state = VideoState.vsPlaying;
            _clock.Restart();
        }

        public void Pause()
        {
            if (state != VideoState.vsPlaying)
                return;
            // Advance runs first so that a range end passed while playing is handled before the
            // position is frozen into _base_pos.
            Advance();
            _base_pos = CurrentPos();
            _clock.Reset();
            state = VideoState.vsPause;
        }

        public void Stop()
        {
            _clock.Reset();
            state = VideoState.vsStop;
            bStop = true;
            _base_pos = startpos;
        }

        private long CurrentPos()
        {
            // This converts clock ticks to 100 ns units. With Stopwatch.Frequency = 10000000 the
            // ratio is 1:1.
            return _base_pos + _clock.ElapsedTicks * 10000000L / Stopwatch.Frequency;
        }

        /// <summary>
        /// 到达播放范围终点时重播或停止
        /// </summary>
        private void Advance()
        {
            // An empty or inverted range is never looped or stopped here.
            if (state != VideoState.vsPlaying || endpos <= startpos)
                return;
            if (CurrentPos() < endpos)
                return;
            _played++;
            // A loop value of 0 or less repeats forever and sets isLoop.
            if (loop <= 0)
            {
                isLoop = true;
                _base_pos = startpos;
                _clock.Restart();
            }
            else if (_played < loop)
            {
                _base_pos = startpos;
                _clock.Restart();
            }
            else
            {
                _clock.Reset();
                // After the last pass the position stays at endpos rather than going back to
                // startpos.
                _base_pos = endpos;
                state = VideoState.vsStop;
                bStop = true;
            }
        }

        public long GetCurrentPos()
        {
            Advance();
            if (state == VideoState.vsPlaying)
                return Math.Min(CurrentPos(), endpos);
            return _base_pos;
        }

        public void SetCurrentPos(long pos)
        {
            // The position is clamped into startpos..endpos. When playing, the clock restarts so
            // the new position becomes the base.
            if (pos < startpos) pos = startpos;
            if (pos > endpos) pos = endpos;
            _base_pos = pos;
            if (state == VideoState.vsPlaying)
                _clock.Restart();
        }

        public void SetMute(bool mute)
        {
            isMute = mute;
        }

        public void SetChannel(int channel)
        {
            _channel = channel;
        }

        /// <summary>
        /// 没有电视调谐器时返回 -1
        /// </summary>
        public int GetMaxMinChannel(out int min, out int max)
        {
            min = 0;
            max = 0;
            return media_control == null ? -1 : 0;
        }

        public bool ShowTunerPinDialog(IntPtr owner)
        {
            return false;
        }

        public void RouteVPin(int index)
        {
        }

        public void RouteAPin(int index)
        {
        }

        /// <summary>
        /// 把当前帧画到 hdc 上本框的位置
        /// </summary>
        public void Draw(IntPtr hdc)
        {
            Advance();
            if (hdc == IntPtr.Zero || Width <= 0 || Height <= 0)
                return;
            // This is whole seconds. 37230000000 units is 3723 s, which prints as 1:02:03.
            long pos = GetCurrentPos() / 10000000;
            using (Graphics g = Graphics.FromHdc(hdc))
            using (Font f = new Font(FontFamily.GenericSansSerif, 9))
            {
                // hdc belongs to the surface the box sits on, so drawing uses Left/Top and is
                // clipped to the box.
                Rectangle r = new Rectangle(Left, Top, Width, Height);
                g.SetClip(r);
                g.FillRectangle(Brushes.Black, r);
                string s = string.Format("{0}\n{1}:{2:00}:{3:00}", _source, pos / 3600, pos / 60 % 60, pos % 60);
                g.DrawString(s, f, Brushes.White, r);
            }
        }
    }
}
