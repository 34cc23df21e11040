// 代替件的公用部分 (不对应 DirectShow 的任何类型): 媒体文件的播放长度, 以及按实际时间前进的播放时钟.
// 视频框 MyMediaBox 和 Windows Media Player 的代替件都用它. 长度由 Debian 的 ffprobe (ffmpeg 包) 读出.
using System;
using System.Diagnostics;
using System.Globalization;

namespace DirectShowLib
{
    internal static class MediaFile
    {
        /// <summary>
        /// 播放长度 (秒); ffprobe 读不出时返回 -1
        /// </summary>
        internal static double Duration(string file)
        {
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo("ffprobe",
                    "-v error -show_entries format=duration -of default=nw=1:nk=1 \"" + file + "\"");
                psi.UseShellExecute = false;
                psi.RedirectStandardOutput = true;
                psi.RedirectStandardError = true;
                psi.CreateNoWindow = true;
                using (Process p = Process.Start(psi))
                {
                    string s = p.StandardOutput.ReadToEnd();
                    p.WaitForExit(5000);
                    double sec;
                    if (double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out sec) && sec > 0)
                        return sec;
                }
            }
            catch (Exception)
            {
            }
            return -1;
        }
    }

    /// <summary>
    /// 播放时钟: 运行时位置随实际时间前进 (秒)
    /// </summary>
    internal class MediaClock
    {
        private Stopwatch _watch = new Stopwatch();
        private double _base;

        internal double Position
        {
            get { return _base + _watch.Elapsed.TotalSeconds; }
            set
            {
                _base = value;
                if (_watch.IsRunning)
                    _watch.Restart();
                else
                    _watch.Reset();
            }
        }
        internal void Run() { _watch.Start(); }
        internal void Pause()
        {
            _base = Position;
            _watch.Reset();
        }
    }
}
