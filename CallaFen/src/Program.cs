using System;
using System.Windows.Forms;

namespace CallaFen
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// 可带一个参数: 要打开的节目文件(.lsp), FtpGuarder 用它重启播放器。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // 语言在 MainForm 构造时设置, 此处不能先用 ZjStr、Effect 等按语言生成的静态表
            if (args.Length > 0)
            {
                Application.Run(new MainForm(args[0]));
            }
            else
            {
                Application.Run(new MainForm());
            }
        }
    }
}
