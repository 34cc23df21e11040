// Stand-in for the GDI object store behind GdiApi (Windows gdi32 handles: DCs, DIB sections, pens, brushes, regions).
// A memory DC is a block whose layout lets libgdiplus' GdipCreateFromHDC treat it as a bitmap Graphics, so
// Graphics.FromHdc(memory DC) draws into the selected bitmap as on Windows. DIB pixels live in unmanaged memory
// that bmp_data points at and that System.Drawing bitmaps wrap without copying.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Reflection;
using System.Runtime.InteropServices;

namespace CallaFen
{
    internal sealed class GdiPen
    {
        public readonly Color Color;
        public readonly int Width;
        public GdiPen(Color c, int w) { Color = c; Width = w; }
    }

    internal sealed class GdiBrush
    {
        public readonly Color Color;
        public GdiBrush(Color c) { Color = c; }
    }

    // GetDC(GetDesktopWindow()) 得到的 DC:读出屏幕内容。
    internal sealed class ScreenDC { }

    // 32 位 DIB:每像素 B,G,R,X 四字节,行距 Width*4,自上而下。
    internal sealed class Dib
    {
        public IntPtr Bits;
        public int Width, Height;
        public Bitmap Image;    // 常驻的位图,供 Graphics.FromHdc(内存 DC) 使用

        public static unsafe Dib Create(int w, int h)
        {
            if (w <= 0 || h <= 0) {
                return null;
            }
            Dib d = new Dib();
            d.Width = w;
            d.Height = h;
            d.Bits = Marshal.AllocHGlobal(w * h * 4);
            uint* p = (uint*)d.Bits;
            for (int i = w * h; i > 0; i--) {
                *p++ = 0;
            }
            d.Image = d.View();
            return d;
        }

        // 每次新建的位图视图(同一块像素),避免读到缓存的旧画面。
        public Bitmap View()
        {
            return new Bitmap(Width, Height, Width * 4, PixelFormat.Format32bppRgb, Bits);
        }

        public Graphics OpenGraphics(Region clip)
        {
            Graphics g = Graphics.FromImage(Image);
            if (clip != null) {
                g.Clip = clip;
            }
            return g;
        }

        // 源矩形的副本,颜色等于 key(0xRRGGBB)的像素透明。
        public unsafe Bitmap KeyedCopy(Rectangle src, int key)
        {
            Bitmap b = new Bitmap(src.Width, src.Height, PixelFormat.Format32bppArgb);
            BitmapData bd = b.LockBits(new Rectangle(0, 0, src.Width, src.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            for (int y = 0; y < src.Height; y++) {
                uint* dp = (uint*)((byte*)bd.Scan0 + y * bd.Stride);
                uint* sp = (uint*)Bits + (src.Y + y) * Width + src.X;
                for (int x = 0; x < src.Width; x++) {
                    uint v = sp[x] & 0xFFFFFF;
                    dp[x] = v == (uint)key ? 0 : (0xFF000000 | v);
                }
            }
            b.UnlockBits(bd);
            return b;
        }

        public void Free()
        {
            if (Bits != IntPtr.Zero) {
                Image.Dispose();
                Marshal.FreeHGlobal(Bits);
                Bits = IntPtr.Zero;
            }
        }
    }

    internal sealed class MemDC
    {
        public IntPtr Handle;
        public Dib Bitmap;
        public IntPtr BitmapHandle, PenHandle, BrushHandle;
        public GdiPen Pen;
        public GdiBrush Brush;
        public Point Pos;
        public Region Clip;
        public int StretchMode = 1;

        public void SetBitmap(Dib dib, IntPtr handle)
        {
            Bitmap = dib;
            BitmapHandle = handle;
            if (GdiObjects.ImageOffset >= 0) {
                Marshal.WriteIntPtr(Handle, GdiObjects.ImageOffset, GdiObjects.NativeOf(dib.Image));
            }
        }

        public void SetClip(Region clip)
        {
            if (Clip != null) {
                Clip.Dispose();
            }
            Clip = clip;
        }
    }

    internal static class GdiObjects
    {
        public static readonly IntPtr DesktopWindow = (IntPtr)0x60000010;
        static readonly Dictionary<IntPtr, object> objs = new Dictionary<IntPtr, object>();
        static long next = 0x60000100;
        static readonly IntPtr stockBitmap, stockPen, stockBrush;
        static readonly FieldInfo imageNative = typeof(Image).GetField("nativeObject", BindingFlags.NonPublic | BindingFlags.Instance);
        static readonly FieldInfo graphicsNative = typeof(Graphics).GetField("nativeObject", BindingFlags.NonPublic | BindingFlags.Instance);
        // libgdiplus 的 GpGraphics 中 image 字段的偏移,其后是 type(2 = 内存位图,1 = X11 drawable),
        // 其前是 X11 的 display 与 drawable。找不到时为 -1。
        public static readonly int ImageOffset = -1;

        static GdiObjects()
        {
            stockBitmap = Add(Dib.Create(1, 1));
            stockPen = Add(new GdiPen(Color.Black, 1));
            stockBrush = Add(new GdiBrush(Color.White));
            try {
                using (Bitmap b = new Bitmap(1, 1))
                using (Graphics g = Graphics.FromImage(b)) {
                    IntPtr native = NativeOf(b);
                    IntPtr h = g.GetHdc();
                    for (int off = 0; off < 256 && native != IntPtr.Zero; off += IntPtr.Size) {
                        if (Marshal.ReadIntPtr(h, off) == native && Marshal.ReadInt32(h, off + IntPtr.Size) == 2) {
                            ImageOffset = off;
                            break;
                        }
                    }
                    g.ReleaseHdc(h);
                }
            } catch {
                ImageOffset = -1;
            }
        }

        public static IntPtr NativeOf(Image img)
        {
            return imageNative == null ? IntPtr.Zero : (IntPtr)imageNative.GetValue(img);
        }

        public static IntPtr Add(object o)
        {
            lock (objs) {
                IntPtr h = (IntPtr)next;
                next += 4;
                objs[h] = o;
                return h;
            }
        }

        public static object Get(IntPtr h)
        {
            object o;
            lock (objs) {
                objs.TryGetValue(h, out o);
            }
            return o;
        }

        public static IntPtr NewMemDC()
        {
            MemDC dc = new MemDC();
            int size = Math.Max(64, ImageOffset + 2 * IntPtr.Size);
            dc.Handle = Marshal.AllocHGlobal(size);
            for (int i = 0; i < size; i++) {
                Marshal.WriteByte(dc.Handle, i, 0);
            }
            if (ImageOffset >= 0) {
                Marshal.WriteInt32(dc.Handle, ImageOffset + IntPtr.Size, 2);
            }
            lock (objs) {
                objs[dc.Handle] = dc;
            }
            dc.SetBitmap((Dib)Get(stockBitmap), stockBitmap);
            dc.Pen = (GdiPen)Get(stockPen);
            dc.PenHandle = stockPen;
            dc.Brush = (GdiBrush)Get(stockBrush);
            dc.BrushHandle = stockBrush;
            return dc.Handle;
        }

        // 返回同类的前一个对象;选入区域等于 SelectClipRgn。
        public static IntPtr Select(IntPtr hdc, IntPtr h)
        {
            MemDC dc = Get(hdc) as MemDC;
            object o = Get(h);
            IntPtr old = IntPtr.Zero;
            if (dc == null || o == null) {
                return old;
            }
            if (o is Dib) {
                old = dc.BitmapHandle;
                dc.SetBitmap((Dib)o, h);
            } else if (o is GdiPen) {
                old = dc.PenHandle;
                dc.Pen = (GdiPen)o;
                dc.PenHandle = h;
            } else if (o is GdiBrush) {
                old = dc.BrushHandle;
                dc.Brush = (GdiBrush)o;
                dc.BrushHandle = h;
            } else if (o is Region) {
                dc.SetClip(((Region)o).Clone());
                old = (IntPtr)3;
            }
            return old;
        }

        public static bool Delete(IntPtr h)
        {
            if (h == stockBitmap || h == stockPen || h == stockBrush) {
                return true;
            }
            object o;
            lock (objs) {
                if (!objs.TryGetValue(h, out o)) {
                    return false;
                }
                objs.Remove(h);
                if (o is Dib) {
                    // 仍选在某个 DC 里的位图被删除时,该 DC 换回缺省位图。
                    foreach (object x in objs.Values) {
                        MemDC dc = x as MemDC;
                        if (dc != null && dc.Bitmap == o) {
                            dc.SetBitmap((Dib)objs[stockBitmap], stockBitmap);
                        }
                    }
                }
            }
            if (o is Dib) {
                ((Dib)o).Free();
            } else if (o is MemDC) {
                ((MemDC)o).SetClip(null);
                Marshal.WriteInt32(h, ImageOffset + IntPtr.Size, 0);
                Marshal.FreeHGlobal(h);
            } else if (o is Region) {
                ((Region)o).Dispose();
            }
            return true;
        }

        /// <summary>
        /// BitBlt/StretchBlt/TransparentBlt. key &lt; 0: no transparent colour, else 0xRRGGBB.
        /// Scaling is nearest-neighbour in managed code (libgdiplus' DrawImage skips a scale that keeps the height).
        /// </summary>
        public static bool Blit(IntPtr hdcDest, Rectangle dst, IntPtr hdcSrc, Rectangle src, int rop, int key)
        {
            if (dst.Width <= 0 || dst.Height <= 0 || src.Width <= 0 || src.Height <= 0) {
                return false;
            }
            object d = Get(hdcDest);
            MemDC md = d as MemDC;
            MemDC ms = Get(hdcSrc) as MemDC;
            if (d is ScreenDC || (d == null && hdcDest == IntPtr.Zero) || (md != null && md.Bitmap.Bits == IntPtr.Zero)) {
                return false;
            }
            Dib sd = null, tmp = null, scaled = null;
            Bitmap img = null;
            try {
                if (ms != null) {
                    sd = ms.Bitmap;
                    if (sd.Bits == IntPtr.Zero || !ClampSource(ref dst, ref src, sd.Width, sd.Height)) {
                        return false;
                    }
                } else {
                    sd = tmp = ReadForeign(Get(hdcSrc), hdcSrc, src);
                    if (sd == null) {
                        return false;
                    }
                    src.Location = Point.Empty;
                }
                if (src.Size != dst.Size) {
                    sd = scaled = Scale(sd, src, dst.Size);
                    src = new Rectangle(Point.Empty, dst.Size);
                }
                if (md != null) {
                    CopyPixels(md, dst.Location, sd, src, rop, key);
                    return true;
                }
                img = key >= 0 ? sd.KeyedCopy(src, key) : sd.View();
                if (key >= 0) {
                    src.Location = Point.Empty;
                }
                using (Graphics g = Graphics.FromHdc(hdcDest)) {
                    g.CompositingMode = key >= 0 ? CompositingMode.SourceOver : CompositingMode.SourceCopy;
                    g.DrawImage(img, dst, src, GraphicsUnit.Pixel);
                }
                return true;
            } catch (Exception) {
                return false;
            } finally {
                if (img != null) {
                    img.Dispose();
                }
                if (tmp != null) {
                    tmp.Free();
                }
                if (scaled != null) {
                    scaled.Free();
                }
            }
        }

        static bool ClampSource(ref Rectangle dst, ref Rectangle src, int w, int h)
        {
            Rectangle c = Rectangle.Intersect(src, new Rectangle(0, 0, w, h));
            if (c.Width <= 0 || c.Height <= 0) {
                return false;
            }
            if (c != src) {
                double fx = dst.Width / (double)src.Width, fy = dst.Height / (double)src.Height;
                dst = new Rectangle(dst.X + (int)Math.Round((c.X - src.X) * fx), dst.Y + (int)Math.Round((c.Y - src.Y) * fy),
                    (int)Math.Round(c.Width * fx), (int)Math.Round(c.Height * fy));
                src = c;
            }
            return dst.Width > 0 && dst.Height > 0;
        }

        static unsafe Dib Scale(Dib s, Rectangle src, Size size)
        {
            Dib d = Dib.Create(size.Width, size.Height);
            uint* dp = (uint*)d.Bits;
            for (int y = 0; y < size.Height; y++) {
                uint* row = (uint*)s.Bits + (src.Y + (int)((long)y * src.Height / size.Height)) * s.Width + src.X;
                for (int x = 0; x < size.Width; x++) {
                    *dp++ = row[(int)((long)x * src.Width / size.Width)];
                }
            }
            return d;
        }

        static unsafe void CopyPixels(MemDC md, Point dp, Dib s, Rectangle src, int rop, int key)
        {
            Dib d = md.Bitmap;
            if (s.Bits == IntPtr.Zero) {
                return;
            }
            Rectangle dst = new Rectangle(dp, src.Size);
            ClampSource(ref dst, ref src, s.Width, s.Height);
            Rectangle area = Rectangle.Intersect(dst, new Rectangle(0, 0, d.Width, d.Height));
            if (area.Width <= 0 || area.Height <= 0) {
                return;
            }
            int ox = src.X - dst.X, oy = src.Y - dst.Y;
            // 源与目标是同一位图时先取出源像素。
            uint[] copy = null;
            if (s == d) {
                copy = new uint[s.Width * s.Height];
                fixed (uint* c = copy) {
                    Buffer.MemoryCopy((void*)s.Bits, c, copy.Length * 4L, copy.Length * 4L);
                }
            }
            List<Rectangle> parts = new List<Rectangle>();
            if (md.Clip == null) {
                parts.Add(area);
            } else {
                using (Matrix m = new Matrix()) {
                    foreach (RectangleF r in md.Clip.GetRegionScans(m)) {
                        Rectangle ri = Rectangle.Intersect(area, Rectangle.Round(r));
                        if (ri.Width > 0 && ri.Height > 0) {
                            parts.Add(ri);
                        }
                    }
                }
            }
            fixed (uint* cp = copy) {
                uint* sb = cp != null ? cp : (uint*)s.Bits;
                foreach (Rectangle r in parts) {
                    for (int y = r.Top; y < r.Bottom; y++) {
                        uint* dpx = (uint*)d.Bits + y * d.Width + r.Left;
                        uint* spx = sb + (y + oy) * s.Width + r.Left + ox;
                        for (int x = r.Width; x > 0; x--, dpx++, spx++) {
                            if (key >= 0) {
                                if ((*spx & 0xFFFFFF) != (uint)key) {
                                    *dpx = *spx;
                                }
                                continue;
                            }
                            switch (rop) {
                                case 0x00660046: *dpx ^= *spx; break;   // SRCINVERT
                                case 0x008800C6: *dpx &= *spx; break;   // SRCAND
                                case 0x00EE0086: *dpx |= *spx; break;   // SRCPAINT
                                default: *dpx = *spx; break;            // SRCCOPY
                            }
                        }
                    }
                }
            }
        }

        [DllImport("libX11")]
        static extern IntPtr XDefaultRootWindow(IntPtr display);
        [DllImport("libX11")]
        static extern bool XTranslateCoordinates(IntPtr display, IntPtr src, IntPtr dest, int x, int y, out int dx, out int dy, out IntPtr child);
        [DllImport("gdiplus")]
        static extern int GdipDrawImageRectRectI(IntPtr graphics, IntPtr image, int dx, int dy, int dw, int dh,
            int sx, int sy, int sw, int sh, int unit, IntPtr attr, IntPtr callback, IntPtr data);

        // 从非内存 DC 读出 src 矩形:屏幕 DC 截屏;Graphics.GetHdc() 得到的 DC,位图的直接复制,
        // 窗口的按窗口在屏幕上的位置截屏。
        static Dib ReadForeign(object s, IntPtr hdc, Rectangle src)
        {
            Dib b = Dib.Create(src.Width, src.Height);
            try {
                using (Graphics g = b.OpenGraphics(null)) {
                    if (s is ScreenDC) {
                        g.CopyFromScreen(src.X, src.Y, 0, 0, src.Size);
                        return b;
                    }
                    // 本表发出的句柄(已删除的也算)不是 libgdiplus 的 DC。
                    if (s == null && hdc != IntPtr.Zero && ImageOffset >= IntPtr.Size * 2 && !((long)hdc >= 0x60000000 && (long)hdc < next)) {
                        int type = Marshal.ReadInt32(hdc, ImageOffset + IntPtr.Size);
                        if (type == 2 && graphicsNative != null) {
                            GdipDrawImageRectRectI((IntPtr)graphicsNative.GetValue(g), Marshal.ReadIntPtr(hdc, ImageOffset),
                                0, 0, src.Width, src.Height, src.X, src.Y, src.Width, src.Height, 2, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
                            return b;
                        }
                        if (type == 1) {
                            IntPtr display = Marshal.ReadIntPtr(hdc, ImageOffset - 2 * IntPtr.Size);
                            IntPtr drawable = Marshal.ReadIntPtr(hdc, ImageOffset - IntPtr.Size);
                            int x, y;
                            IntPtr child;
                            if (XTranslateCoordinates(display, drawable, XDefaultRootWindow(display), src.X, src.Y, out x, out y, out child)) {
                                g.CopyFromScreen(x, y, 0, 0, src.Size);
                                return b;
                            }
                        }
                    }
                }
            } catch (Exception) {
            }
            b.Free();
            return null;
        }
    }
}
