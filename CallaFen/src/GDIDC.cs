/*
 * Wraps a memory device context holding a 32-bit top-down DIB section whose pixels are reachable
 * through bmp_data, and offers GDI drawing, copying, stretching, saving and rotation on it.
 * CreateBitmap must run first: it creates hDC and the bitmap, and most drawing methods return at
 * once while hDC is zero. Draw2 rotates by sampling the pixel buffer with bilinear interpolation,
 * and it caches the angle-dependent values until the size or the angle changes. The Send overloads
 * cut the buffer into 16x16 blocks, copy each into net.buf and queue it as a packet with a
 * microsecond timestamp on a PcapSendQueue, which is then transmitted asynchronously.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using SharpPcap;

namespace CallaFen {
    public class GDIDC
    {
        /// <summary>
        /// Bitmap made by CreateDIBSection; it stays selected into hDC and is deleted in Dispose.
        /// </summary>
        IntPtr hBmp = IntPtr.Zero;
        /// <summary>
        /// Signature of the static Send, so it can be invoked asynchronously through sender.
        /// </summary>
        private delegate void SendQueue(Net net, PcapSendQueue queue);
        /// <summary>
        /// Start of the DIB pixels, written by CreateDIBSection: Height rows of Width 32-bit pixels
        /// in B,G,R,unused byte order, top row first, so pixel (x,y) is
        /// ((int*)bmp_data)[y*Width+x].
        /// </summary>
        unsafe public void* bmp_data = null;

        unsafe public GDIDC() {
        }
 

        /// <summary>
        /// Memory DC created lazily by CreateBitmap; it is zero until then and again after Dispose,
        /// which is what the guards in most methods test.
        /// </summary>
        public IntPtr hDC = IntPtr.Zero;

        unsafe public void CreateBitmap(int w,int h)
        {
            // The DC is made once and reused; later calls only replace the bitmap.
            if(hDC == IntPtr.Zero) {
                hDC = GdiApi.CreateCompatibleDC(IntPtr.Zero);
            }
           
            // Rebuilding happens only when the size changes, so repeated calls with the same size
            // keep the pixels and the bmp_data pointer.
            if(w != Width || h != Height) {
                Width = w;
                Height = h;
                bmih.biWidth = w;
                // A negative height asks for a top-down DIB, so row 0 of bmp_data is the top of
                // the image.
                bmih.biHeight = -h;
                // Each pixel takes 4 bytes, and 32-bit rows need no padding, so the stride is
                // exactly w*4; for example, 640x480 gives 1,228,800 bytes.
                bmih.biSizeImage = (uint)(w*h*4);
                bmih.biCompression = Win32Api.BI_RGB;
                bmih.biBitCount = 32;
                bmih.biPlanes = 1;

                bmih.biClrUsed = bmih.biClrImportant = 0;
                bmih.biXPelsPerMeter = bmih.biYPelsPerMeter = 0;
                bmih.biSize = 40;

                bmp_data = null;
                unsafe {
                    // CreateDIBSection stores the pixel address through this pointer, so bmp_data
                    // is pinned while its address is passed.
                    fixed (void** p = &bmp_data) {
                        hBmp = GdiApi.CreateDIBSection(hDC,ref bmih,0,(IntPtr)p,0,0);
                    }
                }
                // Selecting the new bitmap returns the one selected before; deleting it frees the
                // prior hBmp on a resize.
                IntPtr hOld = GdiApi.SelectObject(hDC,hBmp);
                if(hOld != IntPtr.Zero) {
                    GdiApi.DeleteObject(hOld);
                }
                // Forces Draw2 to recompute its cached geometry for the new size.
                bIsNewDC = true;
            }
        }

        /// <summary>
        /// Sizes the bitmap to w x h and copies the screen region starting at (x,y) into it.
        /// </summary>
        public void CreateDesktopBitmap(int x,int y,int w,int h) {
            CreateBitmap(w,h);
            IntPtr dc = GdiApi.GetDesktopWindow();
            IntPtr dc_src = GdiApi.GetDC(dc);
            GdiApi.BitBlt(hDC,0,0,w,h,dc_src,x,y,Win32Api.SRCCOPY);
            GdiApi.ReleaseDC(dc,dc_src);
            GdiApi.DeleteObject(dc);
        }

        /// <summary>
        /// Fills the whole bitmap with color through FillRect.
        /// </summary>
        public void Clear(Color color) {
            FillRect(color,0,0,Width,Height);
        }
        /// <summary>
        /// Paints the rectangle 0,0,Width,Height on any dc with a pen and brush of the given
        /// colour. The previous pen and brush are reselected before the temporary ones are deleted,
        /// because a GDI object must not be deleted while it is selected into a DC.
        /// </summary>
        public void Clear(IntPtr dc,Color color) {
            uint c = (uint)ColorTranslator.ToWin32(color);
            IntPtr pen = GdiApi.CreatePen(GdiApi.PS_SOLID,0,c);
            IntPtr brush = GdiApi.CreateSolidBrush(c);
            IntPtr oldPen = GdiApi.SelectObject(dc,pen);
            IntPtr oldBrush = GdiApi.SelectObject(dc,brush);
            GdiApi.DrawRectangle(dc,0,0,Width,Height);
            GdiApi.SelectObject(dc,oldBrush);
            GdiApi.SelectObject(dc,oldPen);
            GdiApi.DeleteObject(brush);
            GdiApi.DeleteObject(pen);
        }
        /// <summary>
        /// Outlines the rectangle with four LineTo calls, from (x,y) round through (x+w,y+h) and
        /// back, using a pen pen_size wide.
        /// </summary>
        public void DrawRect(Color color,int pen_size,int x,int y,int w,int h) {
            if(hDC == IntPtr.Zero) {return;}
            uint c = (uint)ColorTranslator.ToWin32(color);
            IntPtr pen = GdiApi.CreatePen(GdiApi.PS_SOLID,pen_size,c);
            IntPtr oldPen = GdiApi.SelectObject(hDC,pen);
            GdiApi.MoveToEx(hDC,x,y,IntPtr.Zero);
            GdiApi.LineTo(hDC,x+w,y);
            GdiApi.LineTo(hDC,x+w,y+h);
            GdiApi.LineTo(hDC,x,y+h);
            GdiApi.LineTo(hDC,x,y);            
            GdiApi.SelectObject(hDC,oldPen);
            GdiApi.DeleteObject(pen);            
        }

        /// <summary>
        /// Passes right and bottom as x+w and y+h, while Clear(dc,color) passes Width and Height
        /// directly. From Clear(color), x and y are zero, so the two forms agree.
        /// </summary>
        public void FillRect(Color color,int x,int y,int w,int h) {
            if(hDC == IntPtr.Zero) {return;}
            uint c = (uint)ColorTranslator.ToWin32(color);
            IntPtr pen = GdiApi.CreatePen(GdiApi.PS_SOLID,0,c);
            IntPtr brush = GdiApi.CreateSolidBrush(c);
            IntPtr oldPen = GdiApi.SelectObject(hDC,pen);
            IntPtr oldBrush = GdiApi.SelectObject(hDC,brush);
            GdiApi.DrawRectangle(hDC,x,y,x+w,y+h);
            GdiApi.SelectObject(hDC,oldBrush);
            GdiApi.SelectObject(hDC,oldPen);
            GdiApi.DeleteObject(brush);
            GdiApi.DeleteObject(pen);
        }


        /// <summary>
        /// Combines hSrc into the bitmap through a Width x Height helper bitmap filled with
        /// keycolor. The bitmap is first XORed with the key, then ANDed with the source, then ORed
        /// with the key, using the standard GDI raster codes for those three operations.
        /// </summary>
        public void MaskCopy(IntPtr hSrc,Color keycolor) {
            ColorTranslator.ToWin32(keycolor);
            IntPtr dc_save = GdiApi.CreateCompatibleDC(hDC);
            IntPtr bmp_save = GdiApi.CreateCompatibleBitmap(hDC,Width,Height);
            IntPtr old = GdiApi.SelectObject(dc_save,bmp_save);
            if(old != IntPtr.Zero) {
                GdiApi.DeleteObject(old);
            }

            Clear(dc_save,keycolor);
            GdiApi.BitBlt(hDC,0,0,Width,Height,dc_save,0,0,0x00660046);
            GdiApi.BitBlt(hDC,0,0,Width,Height,hSrc,0,0,0x008800C6);
            GdiApi.BitBlt(hDC,0,0,Width,Height,dc_save,0,0,0x00EE0086);
            GdiApi.DeleteDC(dc_save);
            GdiApi.DeleteObject(bmp_save);
        }


        /// <summary>
        /// Copies a w x h block from the origin of hSrc to (dest_x,dest_y) in this bitmap.
        /// </summary>
        public void Copy(IntPtr hSrc,int dest_x,int dest_y,int w,int h) {
            if(hDC == IntPtr.Zero) {return;}
            GdiApi.BitBlt(hDC,dest_x,dest_y,w,h,hSrc,0,0,Win32Api.SRCCOPY);
        }
 

        /// <summary>
        /// Copies the Width x Height area of dc into a new Bitmap through its HDC, and releases the
        /// HDC before Save, since the Graphics is locked while the HDC is held.
        /// </summary>
        public void SaveToFile(IntPtr dc,string fn) {
            Bitmap bmp = new Bitmap(Width,Height);
            Graphics g = Graphics.FromImage(bmp);
            IntPtr gdc = g.GetHdc();
            GdiApi.BitBlt(gdc,0,0,Width,Height,dc,0,0,Win32Api.SRCCOPY);
            g.ReleaseHdc();
            g.Dispose();
            bmp.Save(fn);
            bmp.Dispose();
        }
        /// <summary>
        /// Same as the overload above, but the source is this bitmap, drawn through Draw from
        /// offset 0,0.
        /// </summary>
        public void SaveToFile(string fn) {
            Bitmap bmp = new Bitmap(Width,Height);
            Graphics g = Graphics.FromImage(bmp);
            Draw(g.GetHdc(),0,0,0,0);
            g.ReleaseHdc();
            g.Dispose();
            bmp.Save(fn);
            bmp.Dispose();
        }

        /// <summary>
        /// Takes a bilinear sample at fractional (x,y) and returns it as 0x00RRGGBB. Any point
        /// whose 2x2 neighbourhood is not fully inside the image returns rplColor, and this
        /// includes the last column and the last row.
        /// </summary>
        unsafe private uint GetPixelColorInterpolated(float x,float y,uint rplColor)
        {
	        uint retcolor;
 
            // Casting truncates toward zero, so a negative value is stepped down by one to act as
            // floor: -0.3 gives 0, then -1, which the range check rejects.
            int x0 = (int)x;
            //对负数的修正，避免出现锯齿
            if(x<0) {
                x0--;
            }
	        
            int y0 = (int)y;
            //对负数的修正，避免出现锯齿
            if(y<0) {
                y0--;
            }

            // Both (x0,y0) and (x0+1,y0+1) must be inside, since four pixels are read.
            if(!(x0+1<Width && x0>=0 && y0+1<Height && y0>=0))
            {
                retcolor = rplColor;
                return retcolor;
            }

            //wx,wy 是乘以256以后的权值
	        ushort wx = (ushort)((x-x0)*256);
            ushort wy = (ushort)((y-y0)*256);
            // Weights are in 1/256 units. For x=2.25, y=3.5 this gives x0=2, y0=3, wx=64, wy=128,
            // wxy=32, _wx=32, wy_=96 and _wx_wy=96. The four weights add to 256, so each channel
            // sum stays at most 255*256=65280 and fits a ushort.
            ushort wxy = (ushort)((wx*wy) >> 8);
            ushort _wx = (ushort)(wx-wxy);
            ushort wy_ = (ushort)(wy-wxy);
            ushort _wx_wy = (ushort)(256-wx-wy_);

        // Points at pixel (x0,y0); the bytes come in B,G,R,unused order.
        byte *pPixels = (byte*)((int*)bmp_data + (y0 * Width + x0));
        
        ushort b_ = (ushort)(_wx_wy * *pPixels++);
        ushort g_ = (ushort)(_wx_wy * *pPixels++);
        ushort r_ = (ushort)(_wx_wy * *pPixels++);

        // Skips the unused byte to reach pixel (x0+1,y0).
        pPixels++;
        b_ += (ushort)(_wx * *pPixels++);
	    g_ += (ushort)(_wx * *pPixels++);
        r_ += (ushort)(_wx * *pPixels++);

        // After 7 bytes have been read, this lands on pixel (x0,y0+1), one row of Width*4 bytes
        // below the start.
        pPixels += Width*4 - 7;
        b_ += (ushort)(wy_ * *pPixels++);
	    g_ += (ushort)(wy_ * *pPixels++);
        r_ += (ushort)(wy_ * *pPixels++);

        pPixels++;
        b_ += (ushort)(wxy * *pPixels++);
	    g_ += (ushort)(wxy * *pPixels++);
        r_ += (ushort)(wxy * *pPixels);

        // Shifting right by 8 divides by 256 and undoes the weight scale.
        ushort r = (ushort)(r_>>8);
	    ushort g = (ushort)(g_>>8);
        ushort b = (ushort)(b_>>8);
	    retcolor = 0;
	    retcolor |= (uint) ((r<<16) + (g<<8) + b);

	    return retcolor;
        }
        bool IsInside(long x,long y) {
	        return (0<=y && y<Height && 0<=x && x<Width);
        }

        /// <summary>
        /// Rotates the bitmap in place. Draw2 renders the rotated image into a temporary GDI+
        /// bitmap's HDC, then DrawTo copies it back over this bitmap from offset 0,0. A zero angle
        /// returns without doing any work.
        /// </summary>
        public void rotate(int degree) {
            if(degree == 0) {
                return;
            }
            Bitmap bmp = new Bitmap(Width,Height);
            Graphics g = Graphics.FromImage(bmp);
            IntPtr hdc = g.GetHdc();
            Draw2(hdc,degree,Color.Black);
            DrawTo(hdc,0,0,0,0);
            g.ReleaseHdc(hdc);
            g.Dispose();
            bmp.Dispose();
		} 

        /// <summary>
        /// Renders this bitmap rotated by degree into hDest, filling pixels that fall outside the
        /// source with rc. The geometry is recomputed only after CreateBitmap or an angle change.
        /// </summary>
        unsafe public void Draw2(IntPtr hDest,int degree,Color BackColor)
        {
            if (hDC==IntPtr.Zero){return;}

            bIsBusy = true;

            int i;
            if(bIsNewDC || olddegree != degree) {
                olddegree = degree;
                // acos(0) is pi/2, so this converts degrees to radians with the sign flipped: 90
                // gives -pi/2.
                ang = -degree*System.Math.Acos(0)/90;
                cos_angle = (float)Math.Cos(this.ang);
                sin_angle = (float)Math.Sin(this.ang);
                // Cached together with the geometry, so a BackColor change alone, at the same
                // angle, keeps the old fill colour.
                rc = (uint)ColorTranslator.ToWin32(BackColor);
                p = new PointF[4];
                this.p[0] = new PointF(-0.5f, -0.5f);
                this.p[1] = new PointF(Width-0.5f, -0.5f);
                this.p[2] = new PointF(-0.5f, Height-0.5f);
                this.p[3] = new PointF(Width-0.5f, Height-0.5f);

                // newp holds the corners unchanged, so the bounds below equal the source size:
                // minx=-0.5, maxx=Width-0.5, newWidth=Width and newHeight=Height.
                newp = new PointF[4];
                for (i = 0; i < 4; i++)
                {
                    this.newp[i].X = p[i].X;
                    this.newp[i].Y = p[i].Y;
                }
                minx = Math.Min(Math.Min(this.newp[0].X, this.newp[1].X), Math.Min(this.newp[2].X, this.newp[3].X));
                miny = Math.Min(Math.Min(newp[0].Y, newp[1].Y), Math.Min(this.newp[2].Y, this.newp[3].Y));
                this.maxx = Math.Max(Math.Max(this.newp[0].X, newp[1].X), Math.Max(this.newp[2].X, this.newp[3].X));
                this.maxy = Math.Max(Math.Max(this.newp[0].Y, this.newp[1].Y), Math.Max(this.newp[2].Y, this.newp[3].Y));
                this.newWidth = (int)Math.Floor(this.maxx - this.minx +0.5f);
                newHeight = (int)Math.Floor(this.maxy - this.miny+0.5f);
                // With those bounds ssx starts at 0 and then drops by Width/2, so each row's first
                // x is -Width/2; ssy works the same way, which centres the sample grid on the
                // image.
                this.ssx = (this.maxx + this.minx - (this.newWidth - 1)) / 2;
                this.ssy = (this.maxy + this.miny - (this.newHeight - 1)) / 2;
                this.newxcenteroffset = 0.5f*this.newWidth;
                this.newycenteroffset = 0.5f*this.newHeight;
                this.ssx -= 0.5f*Width;
                this.ssy -= 0.5f*Height;
                bIsNewDC = false;
            }
            IntPtr hdc;
            IntPtr hBitmap =IntPtr.Zero;
            
            GdiApi.BITMAPINFOHEADER bmp_info;
            bmp_info.biWidth = this.newWidth;
            // A temporary top-down 32-bit DIB of the output size, built on each call and released
            // in finally.
            bmp_info.biHeight = -newHeight;
            bmp_info.biSizeImage = (uint)(this.newWidth * this.newHeight * 4);
            bmp_info.biCompression = Win32Api.BI_RGB;
            bmp_info.biBitCount = 32;
            bmp_info.biPlanes = 1;
            bmp_info.biClrUsed = bmp_info.biClrImportant = 0;
            bmp_info.biXPelsPerMeter = bmp_info.biYPelsPerMeter = 0;
            bmp_info.biSize = 40;
            unsafe
            {
                void* bits = null;
                hdc = GdiApi.CreateCompatibleDC(hDC);
                try
                {
                    bits = null;
                    hBitmap = GdiApi.CreateDIBSection(hdc, ref bmp_info, 0, (IntPtr)(&bits), 0, 0);

                    IntPtr ptr1 = GdiApi.SelectObject(hdc, hBitmap);
                    if (ptr1 != IntPtr.Zero)
                    {
                        GdiApi.DeleteObject(ptr1);
                    }

                    uint color_win32 = (uint)ColorTranslator.ToWin32(BackColor);

                    long pitch = this.newWidth * 4;  // pitch = width in bytes of image

                    float startxstep;
                    float xstep, ystep;
                    float xlabel;
                    uint color;
                    uint* buf;
                    float x, y = this.ssy;
                    for (int j = 0; j < this.newHeight; j++)
                    {
                        startxstep = this.ssx;
                        buf = (uint*)((byte*)bits + pitch * (long)j);
                        for (int i2 = 0; i2 < this.newWidth; i2++)
                        {
                            // Applies the inverse rotation to the centred output point
                            // (startxstep,y) to find the source position; adding the half sizes
                            // moves it back to image coordinates.
                            x = (this.cos_angle * startxstep) + (this.sin_angle * y);
                            ystep = (this.cos_angle * y) - (this.sin_angle * startxstep);
                            xlabel = x + this.newxcenteroffset;
                            {
                                color = this.GetPixelColorInterpolated(xlabel, (ystep + this.newycenteroffset), rc);
                            }
                            *(buf++) = color;
                            startxstep += 1f;
                        }
                        y += 1f;
                    }
                    // Copies Width x Height from the temporary DC, which equals newWidth x
                    // newHeight here.
                    GdiApi.BitBlt(hDest, 0, 0, Width, Height, hdc, 0, 0, Win32Api.SRCCOPY);
                }
                finally
                {

                    // Releases the temporary DC and its bitmap whether or not rendering threw.
                    IntPtr ptr3 = GdiApi.SelectObject(hdc, IntPtr.Zero);
                    if (ptr3 != IntPtr.Zero)
                    {
                        GdiApi.DeleteObject(ptr3);
                    }
                    GdiApi.DeleteDC(hdc);
                    GdiApi.DeleteObject(hBitmap);
                    bits = null;
                }
                 
            }
            bIsBusy = false;
        }
    
        /// <summary>
        /// Copies from source offset (x,y) to the bottom-right corner of the bitmap, so the size is
        /// Width-x by Height-y.
        /// </summary>
        public void Draw(IntPtr hDest,int dest_x,int dest_y,int x,int y) {
            if(hDC == IntPtr.Zero) {return;}
             GdiApi.BitBlt(hDest,dest_x,dest_y,
            Width-x,
            Height-y,
            hDC,x,y,Win32Api.SRCCOPY);
        }
        /// <summary>
        /// Unscaled copy of a dest_w x dest_h block from (x,y).
        /// </summary>
        public void Draw(IntPtr hDest,int dest_x,int dest_y,int dest_w,int dest_h,int x,int y) {
            if(hDC == IntPtr.Zero) {return;}
            GdiApi.BitBlt(hDest,dest_x,dest_y,dest_w,dest_h,hDC,x,y,Win32Api.SRCCOPY);
        }
        //复制并缩放到hDest.
        //hDc的矩形(src_x,src_y,srx_w,dest_h)缩放到hDest的矩形(dest_x,dest_y,dest_w,dest_h)
        public void Draw(IntPtr hDest,int dest_x,int dest_y,int dest_w,int dest_h,int src_x,int src_y,int src_w,int src_h) {//缩放图象时调用
            if(hDC == IntPtr.Zero) {return;}
            GdiApi.StretchBlt(hDest,dest_x,dest_y,dest_w,dest_h,hDC,src_x,src_y,src_w,src_h,Win32Api.SRCCOPY);
        }

        /// <summary>
        /// hDest is the source here: a block of it at (x,y) is copied into this bitmap at
        /// (dest_x,dest_y).
        /// </summary>
        public void DrawTo(IntPtr hDest,int dest_x,int dest_y,int dest_w,int dest_h,int x,int y) {
            if(hDC == IntPtr.Zero) {return;}
            GdiApi.BitBlt(hDC,dest_x,dest_y,dest_w,dest_h,hDest,x,y,Win32Api.SRCCOPY);
        }
        /// <summary>
        /// Reads from hDest at (x,y) into this bitmap, Width-x by Height-y.
        /// </summary>
        public void DrawTo(IntPtr hDest,int dest_x,int dest_y,int x,int y) {
            if(hDC == IntPtr.Zero) {return;}
            GdiApi.BitBlt(hDC,dest_x,dest_y,
                Width-x,
                Height-y,
                hDest,x,y,Win32Api.SRCCOPY);
        }
        //将hDest的矩形(src_x,src_y,src_w,dest_h)缩放到矩形(dest_x,dest_y,dest_w,dest_h)
        public void DrawTo(IntPtr hDest,int dest_x,int dest_y,int dest_w,int dest_h,int src_x,int src_y,int src_w,int src_h) {
            // Sets stretch mode 3 on this DC before scaling hDest's source rectangle into it.
            if(hDC == IntPtr.Zero) {return;}
            GdiApi.SetStretchBltMode(hDC,3);
            GdiApi.StretchBlt(hDC,dest_x,dest_y,dest_w,dest_h,hDest,src_x,src_y,src_w,src_h,Win32Api.SRCCOPY);
        }
        
        /// <summary>
        /// Sets the stretch mode used by later StretchBlt calls on this DC, such as Draw's scaling
        /// overload.
        /// </summary>
        public void SetStretchMode(int iStretchMode) {
            if(hDC == IntPtr.Zero) {return;}
            GdiApi.SetStretchBltMode(hDC,iStretchMode);
        }
        /// <summary>
        /// Copies the same area as Draw(hDest,dest_x,dest_y,x,y) but leaves out pixels of keycolor.
        /// </summary>
        public void DrawTransparent(IntPtr hDest,int dest_x,int dest_y,int x,int y,Color keycolor) {
            if(hDC == IntPtr.Zero) {return;}
			GdiApi.TransparentBlt(hDest,dest_x,dest_y,
                Width-x,
                Height-y,
                hDC,x,y,Width-x,Height-y,(uint)ColorTranslator.ToWin32(keycolor));

        }
        public void GdiExcludeClipRect(int x,int y,int w,int h) {
            if(hDC == IntPtr.Zero) {return;}
            GdiApi.ExcludeClipRect(hDC,x,y,w,h);
        }
        public void GdiSelectClipRgn(IntPtr hrgn) {
            if(hDC == IntPtr.Zero) {return;}
            GdiApi.SelectClipRgn(hDC,hrgn);
        }

        /// <summary>
        /// Deselects and deletes the bitmap, deletes the DC and zeroes hDC, so a second call,
        /// including one from the finalizer, does nothing.
        /// </summary>
        unsafe public void Dispose() {
            if(hDC != IntPtr.Zero) {
                IntPtr old = GdiApi.SelectObject(hDC,IntPtr.Zero);
                if(old != IntPtr.Zero) {
                    GdiApi.DeleteObject(old);
                }
                GdiApi.DeleteDC(hDC);
                if(hBmp != IntPtr.Zero) {
                    GdiApi.DeleteObject(hBmp);
                }
                if(bmp_data != null) {
                    bmp_data = null;
                }
                hDC = IntPtr.Zero;
            }
        }

        ~GDIDC() {Dispose();}

        /// <summary>
        /// Runs on a pool thread through sender. When net is active and idle, it sets net.sending
        /// for the duration of net.send, so the Send overloads skip building new queues meanwhile;
        /// the queue is disposed afterwards.
        /// </summary>
        private static void Send(Net net,PcapSendQueue queue) {
            if(net.Active == false) {
				return;
			}
			if(!net.sending) {
                net.sending = true;
                try 
                {
                    net.send(queue);
                }
                finally{net.sending = false;}
			}
            queue.Dispose();
        }

        //对时间戳的修正,比如nMs=99999999999987977,用这个函数进位
        private void AddStamp(ref int nSec,ref int nMs,int nWeiMiao) {
            // Adds nWeiMiao microseconds to nMs and carries whole seconds: 999995+8 = 1000003
            // becomes nSec+1 with nMs 3. A total of exactly 1000000 is left uncarried, because the
            // test is strict.
            nMs += nWeiMiao;
            if(nMs>1000000) {
                int _1mcount = nMs/1000000;
                nSec += _1mcount;
                nMs -= _1mcount*1000000;
            }
        }
        /// <summary>
        /// Microsecond gap between consecutive packet timestamps.
        /// </summary>
        const int WEIMIAO = 8;
		/// <summary>
		/// Capacity passed to each PcapSendQueue.
		/// </summary>
		const int QueueLength = 4868424;
		public int Width;
        public int Height;
        GdiApi.BITMAPINFOHEADER bmih;
        /// <summary>
        /// Raised while Draw2 renders.
        /// </summary>
        public bool bIsBusy = false;
        /// <summary>
        /// Delegate to the static Send, so a queue is transmitted through BeginInvoke without
        /// blocking the caller.
        /// </summary>
        private SendQueue sender = new SendQueue(Send);
        /// <summary>
        /// Set by CreateBitmap and cleared by Draw2 once the rotation geometry has been rebuilt.
        /// </summary>
        bool bIsNewDC = false;
        double ang;
        float cos_angle;
        float sin_angle;
        uint rc;
        PointF[] p;
        PointF[] newp;
        float minx;
        float miny;
        float maxx;
        float maxy;
        int newWidth;
        int newHeight;
        float ssx;
        float ssy;
        float newxcenteroffset;
        float newycenteroffset;
        int olddegree;
        /// <summary>
        /// Frame counter shared by every instance; it is written into bytes 20-21 of each first
        /// header packet and wraps after 65535.
        /// </summary>
        static ushort wFlag = 0;

        Stopwatch swPro = new Stopwatch();
        Stopwatch swSend = new Stopwatch();

        /// <summary>
        /// Builds one frame's queue and hands it to sender. The queue holds a type 0x5 header with
        /// the counter, then the bufHubPos packet, then one type 0x4 packet per 16x16 block unless
        /// net.LockDisplay is set. Returns false when net is inactive, bmp_data is null or a send
        /// is already running.
        /// </summary>
        unsafe public bool Send(Net net) {
			int nSec = 0;
            int nMs = 0;//微秒
			if(net.Active == false) {
				return false;
			}
			if(bmp_data != null && !net.sending) {
				PcapSendQueue queue = new PcapSendQueue(QueueLength);

				// Byte 16 is the packet type; bytes 20-21 carry wFlag, low byte first.
				net.buf[16] = 0x5;//5
				net.buf[18] = 0;
				net.buf[19] = 0;
				net.buf[20] = (byte)(wFlag&0xff);
                net.buf[21] = (byte)(wFlag >> 8);
				wFlag++;
				queue.Add(net.buf,nSec,nMs);
				AddStamp(ref nSec,ref nMs,WEIMIAO);

                queue.Add(net.bufHubPos,nSec,nMs);
                AddStamp(ref nSec,ref nMs,WEIMIAO);

                // Height is rounded down to a multiple of 16: 100 gives 96, so the bottom 4 rows
                // are not sent.
                int nHeight = (Height>>4)<<4;//按16来截取，竖直方向只发送上面16的整数倍的部分
                if(!net.LockDisplay) {
		            for(int y = 0;y<nHeight;y+=16) {
			            for(int x = 0;x<Width;x+=16) {//水平方向只发送宽度能被16整除的部分
                            // Only full blocks go out: for Width 100, x = 0 through 80 gives 6
                            // blocks, and x = 96 is skipped.
                            if((Width-x) >= 16) {
					            fixed(byte * buf = net.buf) {
                                    // Block pixels are written from byte 21 on, as 16 rows of 16
                                    // ints, 1024 bytes in all; bytes 19 and 20 are set afterwards.
                                    int *p = (int*)(buf + 21);
                                    byte *src = (byte*)((int*)bmp_data + y*Width+x);
						            for(int nrow = 0; nrow<16; nrow++) {
                                        // Each row of the block starts Width ints further into the
                                        // source.
                                        int *LineStart = (int*)src + nrow*Width;
							            for(int j = 0; j<16; j++) {
								            *p++ = *LineStart++;
                                        }
                                    }
                                }
					            net.buf[16] = 0x4;
					            // Block column and row indexes, x/16 and y/16, each stored in one
					            // byte.
					            net.buf[19] = (byte)(x>>4);
                                net.buf[20] = (byte)(y>>4);
                                queue.Add(net.buf,nSec,nMs);
                                AddStamp(ref nSec,ref nMs,WEIMIAO);
                            }
                        }
                    }
                }
                    sender.BeginInvoke(net,queue,null,null);
				return true;
			}
            else {
                return false;
            }
        }


		//msWait:还剩下的等待的时间(毫秒)
        unsafe public void Send(Net net,float msWait) {//正常输出视频时调用
            // Sends the frame like Send(net), but without the LockDisplay check, then appends a
            // padding delay, a second header pair and 1000 type 0x10 packets whose spacing grows
            // with msWait.
            if(net.Active == false) {
				return;
			}
			int nSec = 0;
            int nMs = 0;//微秒
			int nMsBegin = 0;
		
			// FlagNumFrames的初值只是一个象征性的数值
			ushort nFlag = 0;

			if(bmp_data != null && !net.sending) {
				PcapSendQueue queue = new PcapSendQueue(QueueLength);

				net.buf[16] = 0x5;//5
				net.buf[18] = (byte)(nFlag&0xff);
                net.buf[19] = (byte)(nFlag>>8);
				net.buf[20] = (byte)(wFlag&0xff);
                net.buf[21] = (byte)(wFlag>>8);
				wFlag++;
				queue.Add(net.buf,nSec,nMs);
				AddStamp(ref nSec,ref nMs,WEIMIAO);

                queue.Add(net.bufHubPos,nSec,nMs);
                AddStamp(ref nSec,ref nMs,WEIMIAO);

                int nHeight = (Height>>4)<<4;//按16来截取，竖直方向只发送上面16的整数倍的部分
		
		        for(int y = 0;y<nHeight;y+=16) {
			        for(int x = 0;x<Width;x+=16) {//水平方向只发送宽度能被16整除的部分
                        if((Width-x) >= 16) {
					        fixed(byte * buf = net.buf) {
						        int *p = (int*)(buf+21);
						        byte *src = (byte*)((int*)bmp_data+y*Width+x);
						        for(int nrow = 0;nrow<16;nrow++) {
							        int *LineStart = (int*)src + nrow*Width;
							        for(int j = 0;j<16;j++) {
								        *p++ = *LineStart++;
							        }
						        }
                            }
					        net.buf[16] = 0x4;
					        net.buf[19] = (byte)(x>>4);
                            net.buf[20] = (byte)(y>>4);
							queue.Add(net.buf,nSec,nMs);
							AddStamp(ref nSec,ref nMs,WEIMIAO);
						}
					}
				}


				// Padding before the trailer: each loop step adds 10 µs, so msWait 0.5 gives 600
				// steps, or 6000 µs, and msWait 1.1 or more adds none.
				int nWaitMicroSec = (int)((1.1-msWait) * 1000);
				if(nWaitMicroSec>0) {
					for(int i=0;i<nWaitMicroSec;i++) {
						AddStamp(ref nSec,ref nMs,10);
					}
				} 

				// msWait becomes the µs spacing of the 1000 trailing packets: below 1 it is 25,
				// otherwise msWait*25. For example, 2 gives 50 µs spacing, spanning 50 ms in all.
				if(msWait<1) {
					msWait = 25;
				}
				else {
					msWait *= 25;
				}

				nMsBegin = nMs;
				// Second header, with bytes 18-19 taken from nFlag, which is 0 here.
				net.buf[16] = 0x5;//5
				net.buf[18] = (byte)(nFlag&0xff);
                net.buf[19] = (byte)(nFlag>>8);
				queue.Add(net.buf,nSec,nMs);
				AddStamp(ref nSec,ref nMs,WEIMIAO);
                queue.Add(net.bufHubPos,nSec,nMs);

                // Only byte 16 changes for these packets; the rest of net.buf is what the second
                // header left.
                net.buf[16] = 0x10;//10
                for(int i = 0; i < 1000; ++i) {
                    AddStamp(ref nSec,ref nMs,(int)msWait);
                    queue.Add(net.buf,nSec,nMs);
                }

                nMsBegin = nMs-nMsBegin;
				sender.BeginInvoke(net,queue,null,null);
            }
        }

        /// <summary>
        /// 发送多帧时调用
        /// </summary>
        /// <param name="net"></param>
		/// <param name="nPicStayFrame"></param>
		/// <param name="msWait">视频控件的刷新频率,在LSPPro中固定为40ms</param>
        unsafe public void Send(Net net,ushort nPicStayFrame,int msWait) {
            // Sends a frame tagged with nPicStayFrame and then paces the caller to msWait
            // milliseconds per call.
            if(net.Active == false) {
				return;
            }
			int nSec = 0;
            int nMs = 0;//微秒
            swSend.Reset();
            swSend.Start();
            DateTime groupB4Time = DateTime.Now;

            // Clamped so that nFlag = nPicStayFrame*25 stays within a ushort: 1800*25 = 45000.
            if(nPicStayFrame>1800) {
                nPicStayFrame=1800;
            }
            ushort nFlag = (ushort)(nPicStayFrame*25);
            // Waits for a running send while pumping window messages, and gives up once the
            // Seconds part of the elapsed time reaches 1.
            while(net.sending) {
                System.Windows.Forms.Application.DoEvents();
                DateTime dtNow = DateTime.Now;
                TimeSpan ts = dtNow.Subtract(groupB4Time);
                if(ts.Seconds>=1) {
                    break;	
                }
            }

            if(bmp_data != null && !net.sending) {
                PcapSendQueue queue = new PcapSendQueue(QueueLength);

                net.buf[16] = 5;					  
                net.buf[18] = (byte)(nFlag&0xff);
                net.buf[19] = (byte)(nFlag>>8);
                net.buf[20] = (byte)(wFlag&0xff);
                net.buf[21] = (byte)(wFlag>>8);
                wFlag++;
                queue.Add(net.buf,nSec,nMs);
                AddStamp(ref nSec,ref nMs,WEIMIAO);

                queue.Add(net.bufHubPos,nSec,nMs);
                AddStamp(ref nSec,ref nMs,WEIMIAO);

                int nHeight = (Height>>4)<<4;//按16来截取，竖直方向只发送上面16的整数倍的部分
                // Block packets are added only when msWait is below 25; otherwise just the two
                // header packets go out.
                if(msWait<25) {
                    for(int y = 0;y<nHeight;y+=16) {
                        for(int x = 0;x<Width;x+=16) {//水平方向只发送宽度能被16整除的部分
                            if((Width-x)>=16) {
                                fixed(byte * buf = net.buf) {
                                    int *p = (int*)(buf+21);
                                    byte *src = (byte*)((int*)bmp_data+y*Width+x);
                                    for(int nrow = 0;nrow<16;nrow++) {
                                        int *LineStart = (int*)src + nrow*Width;
                                        for(int j = 0;j<16;j++) {
                                            *p++ = *LineStart++;
                                        }
                                    }
                                }
                                net.buf[16] = 4;
                                net.buf[19] = (byte)(x>>4);
                                net.buf[20] = (byte)(y>>4);
								queue.Add(net.buf,nSec,nMs);
								AddStamp(ref nSec,ref nMs,WEIMIAO);
                            }
                        }
                    }
                }

                sender.BeginInvoke(net,queue,null,null);
            }

            // Pacing: if building took less than msWait, window messages are pumped for the
            // remainder; for example, msWait 40 with 15 ms spent leaves 25 ms.
            groupB4Time = DateTime.Now;
            swSend.Stop();
            long msSend = swSend.ElapsedMilliseconds;
            if(msSend < msWait) {
                msSend = msWait - msSend;
                while(DateTime.Now.Subtract(groupB4Time).Milliseconds < msSend) {
                    System.Windows.Forms.Application.DoEvents();
                }
            }
       }
    }
}
