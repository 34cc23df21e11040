/*
 * Concrete transitions built on the stepping classes, mostly by overriding refresh. Most call the
 * base refresh to paint the outgoing snapshot into dc, then draw a region of the incoming frame
 * from buf_dc whose size follows param, or paramx and paramy. The push effects draw both frames at
 * offsets driven by param. The expand effects use the Draw overload that takes a second rectangle,
 * and the fade effects use param as an alpha value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CallaFen
{
    public class FadeEffect : Effect
    {
        /// <summary>
        /// Draws buf_dc into dc and then fills buf_dc with black at alpha param. Color.FromArgb
        /// throws for an alpha outside 0 to 255, which is why the fade ticks clamp param to that
        /// range.
        /// </summary>
        public override void refresh(GDIDC buf_dc, GDIDC dc)
        {
            base.refresh(buf_dc, dc);
            dc.Draw(buf_dc.hDC, 0, 0, 0, 0);
            Graphics g = Graphics.FromHdc(buf_dc.hDC);
            SolidBrush b = new SolidBrush(Color.FromArgb(param, Color.Black));
            g.FillRectangle(b, 0, 0, Width, Height);
            g.Dispose();
        }
    }

    public class FadeInEffect : FadeEffect
    {
        /// <summary>
        /// Starts fully opaque at 255 and counts down by speed, so with speed 1 the fade takes 255
        /// ticks whatever Ticknum is.
        /// </summary>
        public override void reset(GDIDC dc)
        {
            base.reset(dc);
            param = 255;
        }

        public override bool tick()
        {
            param -= speed;
            if (param <= 0)
            {
                param = 0;
                return true;
            }
            return false;
        }
    }

    public class FadeOutEffect : FadeEffect
    {
        /// <summary>
        /// Counts up from the 0 left by the base reset; a param of exactly 255 returns false once
        /// more before the next tick clamps it and returns true.
        /// </summary>
        public override bool tick()
        {
            param += speed;
            if (param > 255)
            {
                param = 255;
                return true;
            }
            return false;
        }
    }

    public class PushRightEffect : XEffect
    {
        public override void refresh(GDIDC buf_dc, GDIDC dc)
        {
            // The null check skips the snapshot when reset never created it. When param reaches
            // Width, the offset Width-param passed for dc becomes 0.
            if (_back_dc.hDC != IntPtr.Zero)
                _back_dc.Draw(buf_dc.hDC, 0, 0, param, 0);
            dc.Draw(buf_dc.hDC, Width - param, 0, 0, 0);
        }
    }


    public class PushLeftEffect : XEffect
    {
        public override void refresh(GDIDC buf_dc, GDIDC dc)
        {
            if (_back_dc.hDC != IntPtr.Zero)
                _back_dc.Draw(buf_dc.hDC, param, 0, 0, 0);
            dc.Draw(buf_dc.hDC, 0, 0, Width - param, 0);
        }
    }


    public class PushDownEffect : YEffect
    {
        public override void refresh(GDIDC buf_dc, GDIDC dc)
        {
            if (_back_dc.hDC != IntPtr.Zero)
                _back_dc.Draw(buf_dc.hDC, 0, 0, 0, param);
            dc.Draw(buf_dc.hDC, 0, Height - param, 0, 0);
        }
    }

    public class PushUpEffect : YEffect
    {
        public override void refresh(GDIDC buf_dc, GDIDC dc)
        {
            if (_back_dc.hDC != IntPtr.Zero)
                _back_dc.Draw(buf_dc.hDC, 0, param, 0, 0);
            dc.Draw(buf_dc.hDC, 0, 0, 0, Height - param);
        }
    }


    public class EffectScanToBottom : YEffect
    {
        public override void refresh(GDIDC buf_dc, GDIDC dc)
        {
            base.refresh(buf_dc, dc);
            dc.Draw(buf_dc.hDC, 0, 0, Width, param, 0, 0);
        }
    }

    public class EffectScanToTop : YEffect
    {
        public override void refresh(GDIDC buf_dc, GDIDC dc)
        {
            base.refresh(buf_dc, dc);
            dc.Draw(buf_dc.hDC, 0, Height - param, Width, param, 0, 0);
        }
    }

    public class RevealLeftEffect : XEffect
    {
        public override void refresh(GDIDC buf_dc, GDIDC dc)
        {
            base.refresh(buf_dc, dc);
            dc.Draw(buf_dc.hDC, 0, 0, param, Height, 0, 0);
        }
    }

    public class RevealRightEffect : XEffect
    {
        public override void refresh(GDIDC buf_dc, GDIDC dc)
        {
            base.refresh(buf_dc, dc);
            dc.Draw(buf_dc.hDC, Width - param, 0, param, Height, Width - param, 0);
            
        }
    }

    public class EffectScanToRightLeft : XEffect
    {
        public override void refresh(GDIDC buf_dc, GDIDC dc)
        {
            base.refresh(buf_dc, dc);
            // Centres a strip of width param; Width 640 and param 200 give x = 220.
            dc.Draw(buf_dc.hDC, (Width - param) / 2, 0, param, Height, (Width - param) / 2, 0);
            
        }
    }

    public class EffectScanFromRightLeft : XEffect
    {
        public override void refresh(GDIDC buf_dc, GDIDC dc)
        {
            base.refresh(buf_dc, dc);
            // At the end, an odd Width would leave the middle column outside both halves, so param
            // is raised by one. Width 641 gives param 642 and pm 321, and two strips of 321 cover
            // all 641 columns. This writes param, and the next tick clamps it back to Width.
            if (param == Width && (param % 2) != 0) param++;
            int pm = param / 2;
            dc.Draw(buf_dc.hDC, 0, 0, pm, Height, 0, 0);
            dc.Draw(buf_dc.hDC, Width-pm, 0, pm, Height, Width-pm, 0);
            
        }
    }


    public class EffectScanToUpDown : YEffect
    {
        public override void refresh(GDIDC buf_dc, GDIDC dc)
        {
            base.refresh(buf_dc, dc);
            dc.Draw(buf_dc.hDC, 0, (Height - param) / 2, Width, param, 0, (Height - param) / 2);
            
        }
    }

    public class EffectScanFromUpDown : YEffect
    {
        public override void refresh(GDIDC buf_dc, GDIDC dc)
        {
            base.refresh(buf_dc, dc);
            // Same end-of-transition adjustment as EffectScanFromRightLeft, applied to an odd
            // Height.
            if (param == Height && (param % 2) != 0) param++;
            int pm = param / 2;
            dc.Draw(buf_dc.hDC, 0, 0, Width, pm, 0, 0);
            dc.Draw(buf_dc.hDC, 0, Height - pm, Width, pm, 0, Height - pm);
            
        }
    }

    public class ExpandInRightEffect : XEffect
    {
        public override void refresh(GDIDC buf_dc, GDIDC dc)
        {
            // Uses the overload with a second rectangle whose width is param; at param == Width
            // both rectangles are the full frame.
            dc.Draw(buf_dc.hDC, 0, 0, Width, Height, 0, 0, param, Height);
        }
    }

    public class ExpandInLeftEffect : XEffect
    {
        public override void refresh(GDIDC buf_dc, GDIDC dc)
        {
            dc.Draw(buf_dc.hDC, 0, 0, Width, Height, Width - param, 0, param, Height);
        }
    }

    public class ExpandInMiddleEffect : XEffect
    {
        public override void refresh(GDIDC buf_dc, GDIDC dc)
        {
            // At param == Width the arguments become (0, 0, Width, Height, 0, 0, Width, Height),
            // so the last step draws the whole frame unchanged. Earlier, Width 640 and param 320
            // give (-320, 0, 1280, Height, 160, 0, 320, Height).
            dc.Draw(buf_dc.hDC, param - Width, 0, 3 * Width - 2 * param, Height, (Width - param) / 2, 0, param, Height);
        }
    }

    public class ExpandOutMiddleEffect : XEffect
    {
        public override void refresh(GDIDC buf_dc, GDIDC dc)
        {
            base.refresh(buf_dc, dc);
            dc.Draw(buf_dc.hDC, (Width - param) / 2, 0, param, Height, 0, 0, Width, Height);
        }
    }

    public class RevealOutCentreEffect : XYEffect
    {
        public override void refresh(GDIDC buf_dc, GDIDC dc)
        {
            base.refresh(buf_dc, dc);
            // Centres the rectangle on both axes; 640 by 480 with paramx 320 and paramy 240 puts
            // its corner at (160, 120).
            dc.Draw(buf_dc.hDC, (Width - paramx) / 2, (Height - paramy) / 2, paramx, paramy, (Width - paramx) / 2, (Height - paramy) / 2, paramx, paramy);
        }
    }

    public class RevealInCentreEffect : XYEffect
    {
        public override void refresh(GDIDC buf_dc, GDIDC dc)
        {
            base.refresh(buf_dc, dc);
            int px = paramx / 2;
            int py = paramy / 2;
            // Once paramx + delta reaches Width or paramy + delta reaches Height, the clip region
            // is cleared so the whole of buf_dc is drawn. Before that, the centred rectangle from
            // (px, py) to (Width-px, Height-py) is excluded, and it shrinks as paramx and paramy
            // grow.
            if ((paramx + delta) >= Width || (paramy + delta) >= Height)
            {
                buf_dc.GdiSelectClipRgn(IntPtr.Zero);
            }
            else
            {
                buf_dc.GdiExcludeClipRect(px, py, Width - px, Height - py);
            }
            // The finally clears the clip even if Draw throws, so later drawing on buf_dc is not
            // left clipped.
            try
            {
                dc.Draw(buf_dc.hDC, 0, 0, 0, 0);
            }
            finally
            {
                buf_dc.GdiSelectClipRgn(IntPtr.Zero);
            }
        }
    }

    public class RevealTopLeftEffect : XYEffect
    {
        public override void refresh(GDIDC buf_dc, GDIDC dc)
        {
            base.refresh(buf_dc, dc);
            dc.Draw(buf_dc.hDC, 0, 0, paramx, paramy, 0, 0, paramx, paramy);
        }
    }

    public class RevealBottomLeftEffect : XYEffect
    {
        public override void refresh(GDIDC buf_dc, GDIDC dc)
        {
            base.refresh(buf_dc, dc);
            dc.Draw(buf_dc.hDC, 0, Height - paramy, paramx, paramy, 0, Height - paramy, paramx, paramy);
        }
    }

    public class RevealBottomRightEffect : XYEffect
    {
        public override void refresh(GDIDC buf_dc, GDIDC dc)
        {
            base.refresh(buf_dc, dc);
            dc.Draw(buf_dc.hDC, Width - paramx, Height - paramy, paramx, paramy, Width - paramx, Height - paramy, paramx, paramy);
        }
    }

    public class RevealTopRightEffect : XYEffect
    {
        public override void refresh(GDIDC buf_dc, GDIDC dc)
        {
            base.refresh(buf_dc, dc);
            dc.Draw(buf_dc.hDC, Width - paramx, 0, paramx, paramy, Width - paramx, 0, paramx, paramy);
        }
    }

    public class QRevealInMiddleEffect : XYEffect
    {
        public override void refresh(GDIDC buf_dc, GDIDC dc)
        {
            base.refresh(buf_dc, dc);
            // Four corner rectangles, each half the current progress, grow until they meet in the
            // middle.
            int px = paramx / 2;
            int py = paramy / 2;
            dc.Draw(buf_dc.hDC, 0, 0, px, py, 0, 0);
            dc.Draw(buf_dc.hDC, 0, Height - py, px, py, 0, Height - py);
            dc.Draw(buf_dc.hDC, Width - px, Height - py, px, py, Width - px, Height - py);
            dc.Draw(buf_dc.hDC, Width - px, 0, px, py, Width - px, 0);
        }
    }

    public class QSlideInMiddleEffect : XYEffect
    {
        /// <summary>
        /// Half-frame quadrant sizes, set only in SetSize, so they stay 0 until SetSize is called.
        /// </summary>
        int mw,mh;

        public override void SetSize(int w, int h)
        {
            base.SetSize(w, h);
            mw = Width / 2;
            mh = Height / 2;
        }

        public override void refresh(GDIDC buf_dc, GDIDC dc)
        {
            base.refresh(buf_dc, dc);
            int px = paramx / 2;
            int py = paramy / 2;
            // The four quadrants move in from the left, top, right and bottom respectively. Their
            // offsets shrink to 0 as px and py reach mw and mh.
            dc.Draw(buf_dc.hDC, px-mw, 0, mw, mh, 0, 0);
            dc.Draw(buf_dc.hDC, mw, py-mh, mw, mh, mw, 0);
            dc.Draw(buf_dc.hDC, Width-px, mh, mw, mh, mw, mh);
            dc.Draw(buf_dc.hDC, 0, Height-py, mw, mh, 0, mh);
        }
    }

    public class EffectScanToCorner : XYEffect
    {
        public override void refresh(GDIDC buf_dc, GDIDC dc)
        {
            base.refresh(buf_dc, dc);
            // A centred horizontal band and a centred vertical band form a cross that widens until
            // it covers the frame.
            dc.Draw(buf_dc.hDC, 0, (Height - paramy) / 2, Width, paramy, 0, (Height - paramy) / 2);
            dc.Draw(buf_dc.hDC, (Width - paramx) / 2, 0, paramx, Height, (Width - paramx) / 2, 0);
        }
    }

    public class EffectScanFromCorner : XYEffect
    {
        public override void refresh(GDIDC buf_dc, GDIDC dc)
        {
            base.refresh(buf_dc, dc);
            // Odd full widths or heights are raised by one so the two halves cover the middle
            // line, as in EffectScanFromRightLeft.
            if (paramx == Width && (paramx % 2) != 0) paramx++;
            if (paramy == Height && (paramy % 2) != 0) paramy++;

            int px = paramx / 2;
            int py = paramy / 2;
            dc.Draw(buf_dc.hDC, 0, 0, px, py, 0, 0);
            dc.Draw(buf_dc.hDC, 0, Height - py, px, py, 0, Height - py);
            dc.Draw(buf_dc.hDC, Width - px, Height - py, px, py, Width - px, Height - py);
            dc.Draw(buf_dc.hDC, Width - px, 0, px, py, Width - px, 0);
        }
    }

    public class EffectBlindVertical : XEffect
    {
        /// <summary>
        /// Number of whole 16-pixel strips; it is 10 until SetSize recomputes it as Width/16.
        /// refresh divides by it, so it has to be nonzero, which holds for widths of at least 16.
        /// </summary>
        private int nBlind = 10;
        private int theX;

        public override void SetSize(int w, int h)
        {
            base.SetSize(w, h);
            nBlind = Width / 16;
        }

        public override void refresh(GDIDC buf_dc, GDIDC dc)
        {
            base.refresh(buf_dc, dc);
            // Each strip grows by param/nBlind; Width 640 gives 40 strips, with pm reaching 640/40
            // = 16, one full strip.
            int pm = param / nBlind;
            for (int i = 0; i < nBlind; i++)
            {
                dc.Draw(buf_dc.hDC, i * 16, 0, pm, Height, i * 16, 0);
            }
            // Pixels past the last whole strip form a partial strip. With Width 650, theX is 640
            // and pm reaches 16; 640+16 exceeds 650, so the else branch limits it to the 10
            // remaining columns. When Width is a multiple of 16, theX equals Width and the else
            // branch draws a zero-width band.
            theX = nBlind * 16;
            if (theX < Width && (theX + pm) <= Width)
                dc.Draw(buf_dc.hDC, theX, 0, pm, Height, theX, 0);
            else
                dc.Draw(buf_dc.hDC, theX, 0, Width - theX, Height, theX, 0);
        }
    }

    public class EffectBlindHorizontal : YEffect
    {
        private int nBlind = 10;
        private int theY;

        public override void SetSize(int w, int h)
        {
            base.SetSize(w, h);
            // Same strip layout as EffectBlindVertical, laid along the height.
            nBlind = Height / 16;
        }

        public override void refresh(GDIDC buf_dc, GDIDC dc)
        {
            base.refresh(buf_dc, dc);
            int pm = param / nBlind;
            for (int i = 0; i < nBlind; i++)
            {
                dc.Draw(buf_dc.hDC, 0, i * 16, Width, pm, 0, i * 16);
            }
            theY = nBlind * 16;
            if (theY < Height && (theY + pm) <= Height)
                dc.Draw(buf_dc.hDC, 0, theY, Width, pm, 0, theY);
            else
                dc.Draw(buf_dc.hDC, 0, theY, Width, Height - theY, 0, theY);
        }
    }
}
