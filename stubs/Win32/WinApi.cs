// Stand-in for the WinApi wrapper class over user32 (Windows API window queries). Only the called members;
// the answers cover this program's own windows (the only ones known under Mono), other handles are unknown.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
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

        // 本程序的顶层窗口。
        public static bool EnumWindows(EnumWindowsProc proc, IntPtr lParam)
        {
            List<Form> forms = new List<Form>();
            foreach (Form f in Application.OpenForms) {
                forms.Add(f);
            }
            foreach (Form f in forms) {
                if (f.IsHandleCreated && !proc(f.Handle, lParam)) {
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
                return new Rectangle(0, 0, 1, 1);
            }
            return c.Parent == null ? c.Bounds : c.Parent.RectangleToScreen(c.Bounds);
        }

        // 如同 P/Invoke 的字符串封送,标题写进调用方给的 buf。
        public static unsafe int GetWindowText(IntPtr hWnd, string buf, int maxCount)
        {
            Control c = Find(hWnd);
            if (c == null || buf == null) {
                return 0;
            }
            string text = c.Text ?? "";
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
            return processId == 0 ? 0 : AppDomain.GetCurrentThreadId();
        }

        public static bool IsWindow(IntPtr hWnd)
        {
            return hWnd == GdiObjects.DesktopWindow || Find(hWnd) != null;
        }

        public static bool IsWindowVisible(IntPtr hWnd)
        {
            Control c = Find(hWnd);
            return hWnd == GdiObjects.DesktopWindow || (c != null && c.Visible);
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
