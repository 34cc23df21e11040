// Stand-in for the WinApi wrapper class over user32 (Windows API window queries). Only the called members;
// the answers cover this program's own windows and the display's other top-level X11 windows (handle = X window
// id; title, rectangle and visibility read with xwininfo, the process id from the window's _NET_WM_PID with xprop).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace CallaFen
{
    public static class WinApi
    {
        public const uint SWP_NOSIZE = 0x0001;
        public const uint SWP_NOMOVE = 0x0002;
        public const uint SWP_NOREPOSITION = 0x0200;
        public const uint SWP_NOOWNERZORDER = 0x0200;
        const uint SWP_SHOWWINDOW = 0x0040;
        const uint SWP_HIDEWINDOW = 0x0080;

        public delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        static Control Find(IntPtr hWnd)
        {
            Control c = hWnd == IntPtr.Zero ? null : Control.FromHandle(hWnd);
            return c == null || c.IsDisposed ? null : c;
        }

        // X11 工具的输出;没有工具或显示时为空。
        static string X(string tool, string args)
        {
            try {
                ProcessStartInfo si = new ProcessStartInfo(tool, args);
                si.UseShellExecute = false;
                si.RedirectStandardOutput = true;
                si.RedirectStandardError = true;
                using (Process p = Process.Start(si)) {
                    string s = p.StandardOutput.ReadToEnd();
                    p.WaitForExit();
                    return s;
                }
            } catch (Exception) {
                return "";
            }
        }

        // 别的程序的窗口 (本程序的窗口另由 Application.OpenForms 回答) 的 xwininfo 结果。
        static string Info(IntPtr hWnd)
        {
            return hWnd == IntPtr.Zero || hWnd == GdiObjects.DesktopWindow || Find(hWnd) != null ? "" : X("xwininfo", "-id " + hWnd);
        }

        static int Field(string info, string name)
        {
            Match m = Regex.Match(info, name + @":\s*(-?\d+)");
            return m.Success ? int.Parse(m.Groups[1].Value) : 0;
        }

        // 显示上的顶层窗口:根窗口的子窗口 (没有窗口管理器时即顶层窗口),自上而下,句柄和标题。
        static MatchCollection Others()
        {
            return Regex.Matches(X("xwininfo", "-root -children"), "^\\s+(0x[0-9a-f]+) (?:\"(.*)\": )?", RegexOptions.Multiline);
        }

        // 显示上的顶层窗口,自上而下 (本程序的窗体给出窗体句柄);没有 X 工具时只有本程序的窗体。
        public static bool EnumWindows(EnumWindowsProc proc, IntPtr lParam)
        {
            List<IntPtr> hwnds = new List<IntPtr>();
            foreach (Match m in Others()) {
                IntPtr h = (IntPtr)Convert.ToInt64(m.Groups[1].Value, 16);
                hwnds.Add(Find(h + 1) is Form ? h + 1 : h);    // Mono 窗体的句柄是它顶层 X 窗口的下一个号
            }
            foreach (Form f in Application.OpenForms) {
                if (f.IsHandleCreated && !hwnds.Contains(f.Handle)) {
                    hwnds.Add(f.Handle);
                }
            }
            foreach (IntPtr h in hwnds) {
                if (!proc(h, lParam)) {
                    break;
                }
            }
            return true;
        }

        public static IntPtr FindWindow(string title)
        {
            foreach (Form f in Application.OpenForms) {
                if (f.IsHandleCreated && f.Text == title) {
                    return f.Handle;
                }
            }
            foreach (Match m in Others()) {
                if (m.Groups[2].Value == title) {
                    return (IntPtr)Convert.ToInt64(m.Groups[1].Value, 16);
                }
            }
            return IntPtr.Zero;
        }

        public static IntPtr GetDesktopWindow()
        {
            return GdiObjects.DesktopWindow;
        }

        // 屏幕坐标;未知的句柄得到 1x1 的矩形。
        public static Rectangle GetWindowRect(IntPtr hWnd)
        {
            if (hWnd == GdiObjects.DesktopWindow) {
                return SystemInformation.VirtualScreen;
            }
            Control c = Find(hWnd);
            if (c == null) {
                string info = Info(hWnd);
                return info == "" ? new Rectangle(0, 0, 1, 1)
                    : new Rectangle(Field(info, "Absolute upper-left X"), Field(info, "Absolute upper-left Y"), Field(info, "Width"), Field(info, "Height"));
            }
            return c.Parent == null ? c.Bounds : c.Parent.RectangleToScreen(c.Bounds);
        }

        // 如同 P/Invoke 的字符串封送,标题写进调用方给的 buf。
        public static unsafe int GetWindowText(IntPtr hWnd, string buf, int maxCount)
        {
            Control c = Find(hWnd);
            Match m = Regex.Match(Info(hWnd), "^xwininfo: Window id: \\S+ \"(.*)\"$", RegexOptions.Multiline);
            if ((c == null && !m.Success) || buf == null) {
                return 0;
            }
            string text = c == null ? m.Groups[1].Value : c.Text ?? "";
            int n = Math.Min(text.Length, Math.Min(maxCount, buf.Length) - 1);
            if (n <= 0) {
                return 0;
            }
            fixed (char* p = buf) {
                for (int i = 0; i < n; i++) {
                    p[i] = text[i];
                }
                p[n] = '\0';
            }
            return n;
        }

        public static int GetWindowThreadProcessId(IntPtr hWnd, out int processId)
        {
            processId = Find(hWnd) == null ? 0 : Process.GetCurrentProcess().Id;
            if (processId == 0 && Info(hWnd) != "") {
                int.TryParse(Regex.Match(X("xprop", "-id " + hWnd + " _NET_WM_PID"), @"= (\d+)").Groups[1].Value, out processId);
            }
            return processId == 0 ? 0 : AppDomain.GetCurrentThreadId();
        }

        public static bool IsWindow(IntPtr hWnd)
        {
            return hWnd == GdiObjects.DesktopWindow || Find(hWnd) != null || Info(hWnd) != "";
        }

        public static bool IsWindowVisible(IntPtr hWnd)
        {
            Control c = Find(hWnd);
            return hWnd == GdiObjects.DesktopWindow || (c != null && c.Visible) || Info(hWnd).Contains("IsViewable");
        }

        public static bool IsZoomed(IntPtr hWnd)
        {
            Form f = Find(hWnd) as Form;
            return f != null && f.WindowState == FormWindowState.Maximized;
        }

        // hWndInsertAfter: -1 置顶,-2 取消置顶,0 最前,1 最后;其他窗口之后的次序不变。
        public static bool SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int x, int y, int cx, int cy, uint uFlags)
        {
            Control c = Find(hWnd);
            if (c == null) {
                return false;
            }
            if (c.InvokeRequired) {
                return (bool)c.Invoke(new Func<IntPtr, int, int, int, int, int, uint, bool>(SetWindowPos), hWnd, hWndInsertAfter, x, y, cx, cy, uFlags);
            }
            if ((uFlags & SWP_NOMOVE) == 0) {
                c.Location = new Point(x, y);
            }
            if ((uFlags & SWP_NOSIZE) == 0) {
                c.Size = new Size(cx, cy);
            }
            Form f = c as Form;
            if (f != null && (hWndInsertAfter == -1 || hWndInsertAfter == -2)) {
                f.TopMost = hWndInsertAfter == -1;
            } else if (hWndInsertAfter == 0) {
                c.BringToFront();
            } else if (hWndInsertAfter == 1) {
                c.SendToBack();
            }
            if ((uFlags & SWP_SHOWWINDOW) != 0) {
                c.Visible = true;
            } else if ((uFlags & SWP_HIDEWINDOW) != 0) {
                c.Visible = false;
            }
            return true;
        }
    }
}
