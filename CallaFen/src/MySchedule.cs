namespace CallaFen
{
    /// <summary>
    /// 一条定时命令 (保存在 Timming.cfg); 字段与 frmSchedulItem 的公共字段一一对应。
    /// </summary>
    public class MySchedule
    {
        /// <summary>执行时间, "H:mm:ss" 格式, 时不补零</summary>
        public string tmRun = "";
        /// <summary>有效日期起止 (DateTime.Parse 可读的日期文本)</summary>
        public string dtFrom = "";
        public string dtTo = "";
        public bool bCheckDate;
        public bool bCheckWeek;
        /// <summary>EnableWeek 位组合, 位0为星期日</summary>
        public uint uEnabledWeek;
        public SchCommand cmd = SchCommand.scNone;
        /// <summary>命令的显示名</summary>
        public string CmdName = "";
        /// <summary>节目文件或数值 ("a,b" 形式的列表)</summary>
        public string Value = "";
        /// <summary>屏号, 逗号分隔, 从1开始</summary>
        public string sLedId = "";
    }
}
