// 代替件的公用部分 (不对应 DirectShow 的任何类型): 读媒体文件头得到播放长度, 以及按实际时间前进的播放时钟.
// DirectShow 和 Windows Media Player 的代替件都用它. 认得 wav、avi、mp3、mp4/mov/m4a、asf (wma/wmv).
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace DirectShowLib
{
    internal static class MediaFile
    {
        /// <summary>
        /// 播放长度 (秒); 认不出格式时返回 -1
        /// </summary>
        internal static double Duration(string file)
        {
            using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                byte[] h = new byte[(int)Math.Min(fs.Length, 1 << 20)];
                fs.Read(h, 0, h.Length);
                if (h.Length < 16)
                    return -1;
                string id = Encoding.ASCII.GetString(h, 0, 4), form = Encoding.ASCII.GetString(h, 8, 4);
                if (id == "RIFF" && form == "WAVE")
                {
                    int fmt = Find(h, "fmt ", 12), data = Find(h, "data", 12);
                    if (fmt < 0 || data < 0)
                        return -1;
                    return BitConverter.ToUInt32(h, data + 4) / (double)BitConverter.ToUInt32(h, fmt + 16);
                }
                if (id == "RIFF" && form == "AVI ")
                {
                    int avih = Find(h, "avih", 12);
                    return avih < 0 ? -1 : BitConverter.ToUInt32(h, avih + 8) * (double)BitConverter.ToUInt32(h, avih + 24) / 1e6;
                }
                if (Encoding.ASCII.GetString(h, 4, 4) == "ftyp" || Encoding.ASCII.GetString(h, 4, 4) == "moov")
                    return Mp4(fs);
                int asf = Find(h, new byte[] { 0xA1, 0xDC, 0xAB, 0x8C, 0x47, 0xA9, 0xCF, 0x11, 0x8E, 0xE4, 0x00, 0xC0, 0x0C, 0x20, 0x53, 0x65 }, 0);
                if (BitConverter.ToUInt32(h, 0) == 0x75B22630 && asf >= 0)
                    return BitConverter.ToUInt64(h, asf + 64) / 1e7 - BitConverter.ToUInt64(h, asf + 80) / 1000.0;
                return Mp3(h, fs.Length);
            }
        }

        private static int Find(byte[] h, string tag, int from)
        {
            return Find(h, Encoding.ASCII.GetBytes(tag), from);
        }

        private static int Find(byte[] h, byte[] tag, int from)
        {
            for (int i = from; i + tag.Length + 8 <= h.Length; i++)
            {
                int k = 0;
                while (k < tag.Length && h[i + k] == tag[k])
                    k++;
                if (k == tag.Length)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// mp4 / mov: 顶层 moov 盒子里 mvhd 的时间刻度和长度
        /// </summary>
        private static double Mp4(FileStream fs)
        {
            byte[] b = new byte[16];
            for (long pos = 0; pos + 8 <= fs.Length; )
            {
                fs.Position = pos;
                fs.Read(b, 0, 16);
                long size = ((long)b[0] << 24) | ((long)b[1] << 16) | ((long)b[2] << 8) | b[3];
                if (size == 1)
                    size = ((long)Be(b, 8) << 32) | Be(b, 12);
                if (Encoding.ASCII.GetString(b, 4, 4) == "moov")
                {
                    byte[] moov = new byte[(int)Math.Min(size, 1 << 24)];
                    fs.Position = pos;
                    fs.Read(moov, 0, moov.Length);
                    int m = Find(moov, "mvhd", 8);
                    if (m < 0)
                        return -1;
                    if (moov[m + 4] == 1)
                        return (((long)Be(moov, m + 28) << 32) | Be(moov, m + 32)) / (double)Be(moov, m + 24);
                    return Be(moov, m + 20) / (double)Be(moov, m + 16);
                }
                if (size < 8)
                    break;
                pos += size;
            }
            return -1;
        }

        private static uint Be(byte[] b, int p)
        {
            return (uint)((b[p] << 24) | (b[p + 1] << 16) | (b[p + 2] << 8) | b[p + 3]);
        }

        /// <summary>
        /// mp3: 跳过 ID3v2 标签, 由第一帧的码率和采样率算长度; 有 Xing/Info 头时用其中的帧数
        /// </summary>
        private static double Mp3(byte[] h, long length)
        {
            int p = 0;
            if (h[0] == 'I' && h[1] == 'D' && h[2] == '3')
                p = 10 + ((h[6] & 0x7F) << 21 | (h[7] & 0x7F) << 14 | (h[8] & 0x7F) << 7 | (h[9] & 0x7F));
            int[] v1l3 = { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 };
            int[] v2l3 = { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160 };
            int[] rates = { 44100, 48000, 32000 };
            for (int n = 0; p + 4 < h.Length && n < 65536; p++, n++)
            {
                if (h[p] != 0xFF || (h[p + 1] & 0xE6) != 0xE2)
                    continue; // 只认第 3 层
                bool v1 = (h[p + 1] & 0x18) == 0x18;
                int bi = h[p + 2] >> 4, si = (h[p + 2] >> 2) & 3;
                if (bi == 0 || bi == 15 || si == 3)
                    continue;
                int rate = rates[si] >> (v1 ? 0 : ((h[p + 1] & 0x18) == 0x10 ? 1 : 2));
                int samples = v1 ? 1152 : 576;
                int xing = Find(h, "Xing", p);
                if (xing < 0 || xing > p + 64)
                    xing = Find(h, "Info", p);
                if (xing >= 0 && xing <= p + 64 && (h[xing + 7] & 1) != 0)
                    return Be(h, xing + 8) * (double)samples / rate;
                int kbps = (v1 ? v1l3 : v2l3)[bi];
                return (length - p) * 8.0 / (kbps * 1000);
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

        internal bool Running { get { return _watch.IsRunning; } }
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
