// 代替 Windows Media Player 的 COM 互操作 (WMPLib), 只有 PlayForm 的背景声音用到的成员.
// 设置 URL 即开始播放 (长度由 ffprobe 读出), 位置随时间前进, 放到长度后变为停止; 不输出声音.
using System.IO;
using DirectShowLib;

namespace WMPLib
{
    public enum WMPPlayState { wmppsUndefined = 0, wmppsStopped = 1, wmppsPlaying = 3, wmppsWaiting = 7 }

    public interface IWMPMedia
    {
        double duration { get; }
    }

    internal class WMPMedia : IWMPMedia
    {
        internal double length;
        public double duration { get { return length; } }
    }

    public class WindowsMediaPlayerClass
    {
        private string _url = "";
        private WMPMedia _media;
        private MediaClock _clock = new MediaClock();
        private WMPPlayState _state = WMPPlayState.wmppsUndefined;

        /// <summary>
        /// 打开并播放; 文件不存在时为未定义状态. 长度认不出时为 0, 一直播放
        /// </summary>
        public string URL
        {
            get { return _url; }
            set
            {
                _url = value ?? "";
                _clock.Pause();
                _clock.Position = 0;
                _media = null;
                _state = WMPPlayState.wmppsUndefined;
                if (!File.Exists(_url))
                    return;
                _media = new WMPMedia();
                _media.length = System.Math.Max(0, MediaFile.Duration(_url));
                _clock.Run();
                _state = WMPPlayState.wmppsPlaying;
            }
        }

        public WMPPlayState playState
        {
            get
            {
                if (_state == WMPPlayState.wmppsPlaying && _media.length > 0 && _clock.Position >= _media.length)
                    stop();
                return _state;
            }
        }

        public IWMPMedia currentMedia { get { return _media; } }

        public double currentPosition
        {
            get { return playState == WMPPlayState.wmppsPlaying ? _clock.Position : 0; }
            set { _clock.Position = value; }
        }

        public void stop()
        {
            _clock.Pause();
            _clock.Position = 0;
            if (_media != null)
                _state = WMPPlayState.wmppsStopped;
        }
    }
}
