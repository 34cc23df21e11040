using System;

namespace LspRCServer
{
    /// <summary>
    /// 服务器网络参数，由XmlSerializer保存到servernet.cfg
    /// </summary>
    public class MyNetConfig
    {
        /// <summary>
        /// ushort keeps the value a valid TCP port; Listener binds it on all interfaces.
        /// </summary>
        public ushort ServerPort = 6060;        //实时模式侦听端口（播放机默认连接6060）
        public string FtpIp = "127.0.0.1";      //中转FTP服务器
        public ushort FtpPort = 21;
        public string FtpUser = "anonymous";
        public string FtpPwd = "";
        public string FtpEncoding = "GB2312";   //须为frmNetCfg.cbbEncoding中的一项
        public string LedOwner = "A";           //所属用户（FTP上文件名的第一段）
        public int RefreshTime = 5;             //中转模式获取状态的间隔（分钟）
        public int BreakLinkTime = 10;          //状态文件超过此分钟数未更新即视为断开
        /// <summary>
        /// Only values 0 and 1 are defined.
        /// </summary>
        public int ServerMode = 0;              //0-远程实时管理；1-远程中转管理
    }
}
