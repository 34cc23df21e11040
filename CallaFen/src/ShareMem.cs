using System;
using System.IO;
using System.IO.MemoryMappedFiles;

namespace CallaFen
{
    /// <summary>
    /// 命名共享内存 (与 Txc 配置工具交换命令)。
    /// Windows 下打开同名的文件映射; 其他系统下命名映射不能跨进程, 改用 /dev/shm (或临时目录) 下
    /// 同名文件的内存映射, 配置工具一方用同一文件。
    /// 返回值 0 表示成功。
    /// </summary>
    public class ShareMem
    {
        private MemoryMappedFile mmf = null;
        private MemoryMappedViewAccessor view = null;
        private long size = 0;

        /// <summary>
        /// 共享内存在非 Windows 系统下对应的文件
        /// </summary>
        public static string MapFilePath(string mapName)
        {
            // Falls back to the temp directory when /dev/shm does not exist. Both processes must
            // resolve the same directory, or each maps its own file.
            string dir = Directory.Exists("/dev/shm") ? "/dev/shm" : Path.GetTempPath();
            return Path.Combine(dir, mapName);
        }

        /// <summary>
        /// 打开共享内存。nSize 为 0 时只打开已有的; 大于 0 时不存在就按此大小创建。
        /// </summary>
        public int Open(string mapName, int nSize)
        {
            // Any earlier mapping is released first, so a failed Open leaves the object closed
            // rather than still holding the old view.
            Close();
            try
            {
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    if (nSize > 0)
                    {
                        // If the mapping already exists it is opened as is, and size is then read
                        // from the view rather than taken from nSize.
                        mmf = MemoryMappedFile.CreateOrOpen(mapName, nSize);
                    }
                    else
                    {
                        mmf = MemoryMappedFile.OpenExisting(mapName);
                    }
                }
                else
                {
                    string file = MapFilePath(mapName);
                    if (!File.Exists(file))
                    {
                        // Return codes: 1 means no file and nothing to create, 2 means a
                        // zero-length file that cannot be mapped, 3 means any exception.
                        if (nSize <= 0)
                        {
                            return 1;
                        }
                        // CreateNew throws if another process creates the file first; the catch
                        // then returns 3.
                        using (FileStream fs = new FileStream(file, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.ReadWrite))
                        {
                            fs.SetLength(nSize);
                        }
                    }
                    long len = new FileInfo(file).Length;
                    if (len <= 0)
                    {
                        return 2;
                    }
                    // Capacity 0 maps the whole file, so an existing file keeps its own length and
                    // nSize is ignored.
                    mmf = MemoryMappedFile.CreateFromFile(file, FileMode.Open, null, 0, MemoryMappedFileAccess.ReadWrite);
                }
                view = mmf.CreateViewAccessor();
                // Read and Write check their bounds against this capacity.
                size = view.Capacity;
                return 0;
            }
            catch (Exception)
            {
                Close();
                return 3;
            }
        }

        /// <summary>
        /// 从共享内存 off 处读 len 字节到 buf 的同一位置
        /// </summary>
        public int Read(ref byte[] buf, int off, int len)
        {
            if (view == null)
            {
                return 1;
            }
            // The same offset is used in buf and in shared memory, so buf must hold off + len
            // bytes. For example, off 16 and len 8 need buf.Length >= 24.
            if (off < 0 || len < 0 || off + len > size || off + len > buf.Length)
            {
                return 2;
            }
            view.ReadArray<byte>(off, buf, off, len);
            return 0;
        }

        /// <summary>
        /// 把 buf 中 off 开始的 len 字节写到共享内存的同一位置
        /// </summary>
        public int Write(byte[] buf, int off, int len)
        {
            if (view == null)
            {
                return 1;
            }
            if (off < 0 || len < 0 || off + len > size || off + len > buf.Length)
            {
                return 2;
            }
            view.WriteArray<byte>(off, buf, off, len);
            // Each write is flushed at once, so the other process sees it on its next read.
            view.Flush();
            return 0;
        }

        public void Close()
        {
            if (view != null)
            {
                view.Dispose();
                view = null;
            }
            if (mmf != null)
            {
                mmf.Dispose();
                mmf = null;
            }
            size = 0;
        }
    }
}
