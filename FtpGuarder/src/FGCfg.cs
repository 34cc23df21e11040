using System;
using System.IO;

namespace FtpGuarder
{
    /// <summary>
    /// 守护程序参数，由XmlSerializer保存到fg.cfg
    /// </summary>
    public class FGCfg
    {
        public string grpName1 = "A";       //所属用户（FTP上文件名的第一段）
        public string grpName2 = "";        //分组，可为空
        public string LedName = "01";       //显示屏名称
        /// <summary>
        /// Defaults are computed per instance from the executable's folder; a saved value read back
        /// from the file replaces them.
        /// </summary>
        public string LocalPath = AppDomain.CurrentDomain.BaseDirectory + "data" + Path.DirectorySeparatorChar;   //本地节目目录，以目录分隔符结尾
        public string LspPath = AppDomain.CurrentDomain.BaseDirectory + "LSPPro6.exe";  //播放器全路径
        public string FtpHost = "127.0.0.1";
        public string FtpPort = "21";
        public string FtpUsr = "anonymous";
        public string FtpPsw = "";
        public string ftpEncoding = "GB2312";
        public bool bJhStatus = true;       //守护播放器并发送状态
        public int nJhStatus = 5;           //守护间隔（分钟）
        public int nJhUpdate = 1;           //0-不检查更新；1-updMin；2-updDay；3-updWeek；4-updMon
        /// <summary>
        /// Format kind|n|extra: for updMin the extra is 1 when n counts hours, otherwise it is an
        /// H:mm:ss time.
        /// </summary>
        public string JhUpdate = "updMin|5|0";
        public int nJhClear = 0;            //0-不清理；1-clrDay；2-clrWeek；3-clrMon
        /// <summary>
        /// Format kind|n, or empty when nJhClear is 0.
        /// </summary>
        public string JhClear = "";
    }
}
