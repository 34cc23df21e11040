// 代替 DirectShow 的 .NET 包装 (DirectShowLib), 供 MyMediaBox 播放媒体文件: 滤波器图表载入文件 (长度从文件头读出),
// 运行 / 暂停 / 停止, 位置以 100 纳秒为单位随时间前进, 到停止位置后发出播放完成事件; 音量只被记下.
// 画面和声音都不输出. 本机没有采集设备, 设备列表为空.
using System;
using System.IO;

namespace DirectShowLib
{
    public enum FilterState { Stopped = 0, Paused = 1, Running = 2 }

    [Flags]
    public enum AMSeekingSeekingFlags { NoPositioning = 0, AbsolutePositioning = 1 }

    public enum EventCode { Complete = 1 }

    public interface IGraphBuilder
    {
        int RenderFile(string lpcwstrFile, string lpcwstrPlayList);
    }

    public interface IMediaControl
    {
        int Run();
        int Pause();
        int Stop();
        int GetState(int msTimeout, out FilterState pfs);
    }

    public interface IMediaSeeking
    {
        int GetDuration(out long pDuration);
        int GetCurrentPosition(out long pCurrent);
        int GetStopPosition(out long pStop);
        int SetPositions(long pCurrent, AMSeekingSeekingFlags dwCurrentFlags, long pStop, AMSeekingSeekingFlags dwStopFlags);
    }

    public interface IBasicAudio
    {
        int put_Volume(int lVolume);
        int get_Volume(out int plVolume);
    }

    public interface IMediaEvent
    {
        int GetEvent(out EventCode lEventCode, out IntPtr lParam1, out IntPtr lParam2, int msTimeout);
    }

    public static class DsResults
    {
        public const int S_OK = 0;
        public const int E_Abort = unchecked((int)0x80004004);
        public const int E_Unexpected = unchecked((int)0x8000FFFF);
        public const int E_FileNotFound = unchecked((int)0x80070002);
        public const int E_UnsupportedStream = unchecked((int)0x80040265);
    }

    public class FilterGraph : IGraphBuilder, IMediaControl, IMediaSeeking, IBasicAudio, IMediaEvent
    {
        private const double Unit = 1e7;
        private MediaClock _clock = new MediaClock();
        private FilterState _state = FilterState.Stopped;
        private double _duration = -1, _stop;
        private int _volume;
        private bool _complete_sent;

        public int RenderFile(string lpcwstrFile, string lpcwstrPlayList)
        {
            if (!File.Exists(lpcwstrFile))
                return DsResults.E_FileNotFound;
            _duration = MediaFile.Duration(lpcwstrFile);
            if (_duration < 0)
                return DsResults.E_UnsupportedStream;
            _stop = _duration;
            _clock.Position = 0;
            return DsResults.S_OK;
        }

        /// <summary>
        /// 当前位置, 不超过停止位置; 到了停止位置时钟不再前进
        /// </summary>
        private double Position
        {
            get
            {
                double p = _clock.Position;
                if (p >= _stop && _clock.Running)
                {
                    _clock.Pause();
                    _clock.Position = _stop;
                    p = _stop;
                }
                return Math.Min(p, _stop);
            }
        }

        public int Run()
        {
            if (_duration < 0)
                return DsResults.E_Unexpected;
            _complete_sent = Position >= _stop ? _complete_sent : false;
            _clock.Run();
            _state = FilterState.Running;
            return DsResults.S_OK;
        }

        public int Pause()
        {
            if (_duration < 0)
                return DsResults.E_Unexpected;
            _clock.Position = Position;
            _clock.Pause();
            _state = FilterState.Paused;
            return DsResults.S_OK;
        }

        public int Stop()
        {
            _clock.Position = Position;
            _clock.Pause();
            _state = FilterState.Stopped;
            return DsResults.S_OK;
        }

        public int GetState(int msTimeout, out FilterState pfs)
        {
            pfs = _state;
            return DsResults.S_OK;
        }

        public int GetDuration(out long pDuration)
        {
            pDuration = (long)(Math.Max(0, _duration) * Unit);
            return _duration < 0 ? DsResults.E_Unexpected : DsResults.S_OK;
        }

        public int GetCurrentPosition(out long pCurrent)
        {
            pCurrent = (long)(Position * Unit);
            return DsResults.S_OK;
        }

        public int GetStopPosition(out long pStop)
        {
            pStop = (long)(_stop * Unit);
            return DsResults.S_OK;
        }

        public int SetPositions(long pCurrent, AMSeekingSeekingFlags dwCurrentFlags, long pStop, AMSeekingSeekingFlags dwStopFlags)
        {
            if (_duration < 0)
                return DsResults.E_Unexpected;
            if ((dwStopFlags & AMSeekingSeekingFlags.AbsolutePositioning) != 0)
                _stop = Math.Max(0, Math.Min(_duration, pStop / Unit));
            if ((dwCurrentFlags & AMSeekingSeekingFlags.AbsolutePositioning) != 0)
            {
                _clock.Position = Math.Max(0, Math.Min(_stop, pCurrent / Unit));
                _complete_sent = false;
            }
            return DsResults.S_OK;
        }

        /// <summary>
        /// 音量: 0 为原音量, -10000 为静音
        /// </summary>
        public int put_Volume(int lVolume)
        {
            _volume = Math.Max(-10000, Math.Min(0, lVolume));
            return DsResults.S_OK;
        }

        public int get_Volume(out int plVolume)
        {
            plVolume = _volume;
            return DsResults.S_OK;
        }

        /// <summary>
        /// 运行中放到停止位置时发出一次播放完成; 没有事件时返回 E_ABORT
        /// </summary>
        public int GetEvent(out EventCode lEventCode, out IntPtr lParam1, out IntPtr lParam2, int msTimeout)
        {
            lEventCode = EventCode.Complete;
            lParam1 = lParam2 = IntPtr.Zero;
            if (_state == FilterState.Running && !_complete_sent && _duration >= 0 && Position >= _stop)
            {
                _complete_sent = true;
                return DsResults.S_OK;
            }
            return DsResults.E_Abort;
        }
    }

    /// <summary>
    /// 设备类别
    /// </summary>
    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11d0-BD3B-00A0C911CE86");
        public static readonly Guid AudioInputDevice = new Guid("33D9A762-90C8-11d0-BD43-00A0C911CE86");
    }

    /// <summary>
    /// 系统设备; 本机没有采集设备
    /// </summary>
    public class DsDevice
    {
        public string Name { get; private set; }

        public static DsDevice[] GetDevicesOfCat(Guid FilterCategory)
        {
            return new DsDevice[0];
        }
    }
}
