// Stand-in for the shoutdown class (ExitWindowsEx wrapper of the Windows API). It never shuts down or
// reboots the machine: the request is only recorded.
using System;

namespace CallaFen
{
    public static class shoutdown
    {
        /// <summary>最近一次请求的 ExitWindowsEx 标志(2 = 重启),没有请求时为 -1。</summary>
        public static int LastRequest = -1;

        public static bool DoExitWin(int flg)
        {
            LastRequest = flg;
            Console.WriteLine("shoutdown.DoExitWin({0}) at {1:yyyy-MM-dd HH:mm:ss}: recorded, not carried out", flg, DateTime.Now);
            return true;
        }
    }
}
