// Stand-in for the shoutdown class (ExitWindowsEx wrapper of the Windows API). It never shuts down or
// reboots the machine: the request is only recorded.
using System;

namespace CallaFen
{
    public static class shoutdown
    {
        public static bool DoExitWin(int flg)
        {
            Console.WriteLine("shoutdown.DoExitWin({0}) at {1:yyyy-MM-dd HH:mm:ss}: recorded, not carried out", flg, DateTime.Now);
            return true;
        }
    }
}
