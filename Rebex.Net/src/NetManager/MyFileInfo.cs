using System;
using System.IO;

namespace NetManager
{
    /// <summary>
    /// A snapshot of a local file taken by GetFileInfo; the fields are not refreshed afterward.
    /// </summary>
    public class MyFileInfo
    {
        /// <summary>
        /// 文件路径
        /// </summary>
        public string path;
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime modifytime;
        /// <summary>
        /// 文件大小
        /// </summary>
        public long size;
        /// <summary>
        /// 获取文件信息
        /// </summary>
        /// <param name="fi"></param>
        public void GetFileInfo(FileInfo fi)
        {
            this.path = fi.FullName;
            this.modifytime = fi.LastWriteTime;
            // FileInfo.Length throws FileNotFoundException if the file does not exist.
            this.size = fi.Length;
        }
    }
}
