// Stand-in for the GdiApi wrapper class over gdi32/user32/msimg32 (Windows API, not present under Mono).
// Only the members the code calls. Memory DCs and DIB sections are bitmaps in managed code (see GdiObjects.cs);
// drawing is done with System.Drawing, a DC handed over by Graphics.GetHdc() is drawn on through Graphics.FromHdc().
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;

namespace CallaFen
{
    public static class GdiApi
    {
        public const int PS_SOLID = 0;

        [StructLayout(LayoutKind.Sequential)]
        public struct BITMAPINFOHEADER
        {
            public uint biSize;
            public int biWidth;
            public int biHeight;
            public ushort biPlanes;
            public ushort biBitCount;
            public uint biCompression;
            public uint biSizeImage;
            public int biXPelsPerMeter;
            public int biYPelsPerMeter;
            public uint biClrUsed;
            public uint biClrImportant;
        }

        public static IntPtr CreateCompatibleDC(IntPtr hdc)
        {
            return GdiObjects.NewMemDC();
        }

        // 32 位,自上而下(biHeight 为负)的 DIB;像素地址写入 ppvBits 所指处。
        // 正的 biHeight(自下而上)也按自上而下存放。
        public static IntPtr CreateDIBSection(IntPtr hdc, ref BITMAPINFOHEADER bmi, uint usage, IntPtr ppvBits, int hSection, uint offset)
        {
            Dib dib = Dib.Create(bmi.biWidth, Math.Abs(bmi.biHeight));
            if (ppvBits != IntPtr.Zero) {
                Marshal.WriteIntPtr(ppvBits, dib == null ? IntPtr.Zero : dib.Bits);
            }
            return dib == null ? IntPtr.Zero : GdiObjects.Add(dib);
        }

        public static IntPtr CreateCompatibleBitmap(IntPtr hdc, int w, int h)
        {
            Dib dib = Dib.Create(w, h);
            return dib == null ? IntPtr.Zero : GdiObjects.Add(dib);
        }

        public static IntPtr CreatePen(int style, int width, uint color)
        {
            return GdiObjects.Add(new GdiPen(ColorTranslator.FromWin32((int)color), width));
        }

        public static IntPtr CreateSolidBrush(uint color)
        {
            return GdiObjects.Add(new GdiBrush(ColorTranslator.FromWin32((int)color)));
        }

        public static IntPtr CreateRoundRectRgn(int left, int top, int right, int bottom, int w, int h)
        {
            GraphicsPath path = new GraphicsPath();
            int ew = Math.Max(1, Math.Min(Math.Abs(w), right - left));
            int eh = Math.Max(1, Math.Min(Math.Abs(h), bottom - top));
            if (right - left > 0 && bottom - top > 0) {
                path.AddArc(left, top, ew, eh, 180, 90);
                path.AddArc(right - ew, top, ew, eh, 270, 90);
                path.AddArc(right - ew, bottom - eh, ew, eh, 0, 90);
                path.AddArc(left, bottom - eh, ew, eh, 90, 90);
                path.CloseFigure();
            }
            Region rgn = new Region(path);
            path.Dispose();
            return GdiObjects.Add(rgn);
        }

        public static IntPtr SelectObject(IntPtr hdc, IntPtr obj)
        {
            return GdiObjects.Select(hdc, obj);
        }

        public static bool DeleteObject(IntPtr obj)
        {
            return GdiObjects.Delete(obj);
        }

        public static bool DeleteDC(IntPtr hdc)
        {
            return GdiObjects.Delete(hdc);
        }

        public static int SelectClipRgn(IntPtr hdc, IntPtr hrgn)
        {
            MemDC dc = GdiObjects.Get(hdc) as MemDC;
            if (dc == null) {
                return 0;
            }
            Region rgn = GdiObjects.Get(hrgn) as Region;
            dc.SetClip(rgn == null ? null : rgn.Clone());
            return rgn == null ? 1 : 3;
        }

        public static int ExcludeClipRect(IntPtr hdc, int left, int top, int right, int bottom)
        {
            MemDC dc = GdiObjects.Get(hdc) as MemDC;
            if (dc == null) {
                return 0;
            }
            Region clip = dc.Clip == null ? new Region(new Rectangle(0, 0, dc.Bitmap.Width, dc.Bitmap.Height)) : dc.Clip.Clone();
            clip.Exclude(Rectangle.FromLTRB(left, top, right, bottom));
            dc.SetClip(clip);
            return 3;
        }

        public static int SetStretchBltMode(IntPtr hdc, int mode)
        {
            MemDC dc = GdiObjects.Get(hdc) as MemDC;
            if (dc == null) {
                return 0;
            }
            int old = dc.StretchMode;
            dc.StretchMode = mode;
            return old;
        }

        public static bool MoveToEx(IntPtr hdc, int x, int y, IntPtr lpPoint)
        {
            MemDC dc = GdiObjects.Get(hdc) as MemDC;
            if (dc == null) {
                return false;
            }
            if (lpPoint != IntPtr.Zero) {
                Marshal.WriteInt32(lpPoint, dc.Pos.X);
                Marshal.WriteInt32(lpPoint, 4, dc.Pos.Y);
            }
            dc.Pos = new Point(x, y);
            return true;
        }

        public static bool LineTo(IntPtr hdc, int x, int y)
        {
            MemDC dc = GdiObjects.Get(hdc) as MemDC;
            if (dc == null) {
                return false;
            }
            using (Graphics g = dc.Bitmap.OpenGraphics(dc.Clip))
            using (Pen pen = new Pen(dc.Pen.Color, Math.Max(1, dc.Pen.Width))) {
                g.DrawLine(pen, dc.Pos, new Point(x, y));
            }
            dc.Pos = new Point(x, y);
            return true;
        }

        // gdi32 的 Rectangle:用画刷填充,用画笔描边,范围 [left,right) x [top,bottom)。
        public static bool DrawRectangle(IntPtr hdc, int left, int top, int right, int bottom)
        {
            MemDC dc = GdiObjects.Get(hdc) as MemDC;
            if (dc == null || right <= left || bottom <= top) {
                return false;
            }
            using (Graphics g = dc.Bitmap.OpenGraphics(dc.Clip)) {
                using (SolidBrush b = new SolidBrush(dc.Brush.Color)) {
                    g.FillRectangle(b, left, top, right - left, bottom - top);
                }
                using (Pen pen = new Pen(dc.Pen.Color, Math.Max(1, dc.Pen.Width))) {
                    g.DrawRectangle(pen, left, top, right - left - 1, bottom - top - 1);
                }
            }
            return true;
        }

        public static bool BitBlt(IntPtr hdcDest, int x, int y, int w, int h, IntPtr hdcSrc, int sx, int sy, int rop)
        {
            return GdiObjects.Blit(hdcDest, new Rectangle(x, y, w, h), hdcSrc, new Rectangle(sx, sy, w, h), rop, -1);
        }

        public static bool StretchBlt(IntPtr hdcDest, int x, int y, int w, int h, IntPtr hdcSrc, int sx, int sy, int sw, int sh, int rop)
        {
            return GdiObjects.Blit(hdcDest, new Rectangle(x, y, w, h), hdcSrc, new Rectangle(sx, sy, sw, sh), rop, -1);
        }

        // 颜色等于 transparent(COLORREF)的源像素不画。
        public static bool TransparentBlt(IntPtr hdcDest, int x, int y, int w, int h, IntPtr hdcSrc, int sx, int sy, int sw, int sh, uint transparent)
        {
            Color c = ColorTranslator.FromWin32((int)transparent);
            int key = (c.R << 16) | (c.G << 8) | c.B;
            return GdiObjects.Blit(hdcDest, new Rectangle(x, y, w, h), hdcSrc, new Rectangle(sx, sy, sw, sh), Win32Api.SRCCOPY, key);
        }

        public static IntPtr GetDesktopWindow()
        {
            return GdiObjects.DesktopWindow;
        }

        // 只有桌面窗口有 DC:从它读出的是屏幕内容。
        public static IntPtr GetDC(IntPtr hWnd)
        {
            return hWnd == GdiObjects.DesktopWindow ? GdiObjects.Add(new ScreenDC()) : IntPtr.Zero;
        }

        public static int ReleaseDC(IntPtr hWnd, IntPtr hdc)
        {
            return GdiObjects.Delete(hdc) ? 1 : 0;
        }
    }
}
