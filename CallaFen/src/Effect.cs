/*
 * Base animation state for a transition between two frames. reset snapshots the outgoing picture
 * from a device context into _back_dc and zeroes param. Each tick advances param and returns true
 * once the transition is complete. refresh then composes the current step into dc, using that
 * snapshot and the incoming frame in buf_dc. XEffect, YEffect and XYEffect move param (or paramx
 * and paramy) toward Width and Height in equal steps, while the random effects shuffle a list of
 * columns, rows or tiles and reveal one per tick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace CallaFen
{
    public class Effect
    {
        /// <summary>
        /// Progress of the transition; what it counts depends on the subclass: pixels up to Width
        /// or Height, a position in a shuffled list, or an alpha value.
        /// </summary>
        public int param = 0;
        /// <summary>
        /// Divisor that sets roughly how many ticks a transition takes; it is static, so a change
        /// reaches every effect the next time it is reset.
        /// </summary>
        public static int Ticknum = 40;
        /// <summary>
        /// Maps each name string to the class that implements that transition. The collection
        /// initializer calls Add, so two keys with equal text would throw when the class is first
        /// initialized.
        /// </summary>
        public static Dictionary<string, Type> Effects = new Dictionary<string, Type>
        {
            {ZjStr.str_Eff_PushRight,typeof(PushRightEffect)},
            {ZjStr.str_Eff_PushLeft,typeof(PushLeftEffect)},
            {ZjStr.str_Eff_PushDown,typeof(PushDownEffect)},
            {ZjStr.str_Eff_PushUp,typeof(PushUpEffect)},
            {ZjStr.str_Eff_RevealFromLleft,typeof(RevealLeftEffect)},
            {ZjStr.str_Eff_RevealFromRight,typeof(RevealRightEffect)},
            {ZjStr.str_Eff_ExpandInFromRight,typeof(ExpandInRightEffect)},
            {ZjStr.str_Eff_ExpandInFromLeft,typeof(ExpandInLeftEffect)},
            {ZjStr.str_Eff_ExpandInToMiddle,typeof(ExpandInMiddleEffect)},
            {ZjStr.str_Eff_ExpandOutFromMiddle,typeof(ExpandOutMiddleEffect)},
            {ZjStr.str_Eff_RevealTopLeft,typeof(RevealTopLeftEffect)},
            {ZjStr.str_Eff_RevealBottomLeft,typeof(RevealBottomLeftEffect)},
            {ZjStr.str_Eff_RevealBottomRight,typeof(RevealBottomRightEffect)},
            {ZjStr.str_Eff_RevealTopRight,typeof(RevealTopRightEffect)},
            {ZjStr.str_Eff_RevealOutFromCentre,typeof(RevealOutCentreEffect)},
            {ZjStr.str_Eff_RevealInToCentre,typeof(RevealInCentreEffect)},
            {ZjStr.str_Eff_CurvedRevealLeft,typeof(CurvedRevealLeftEffect)},
            {ZjStr.strEff1,typeof(EffectScanToBottom)},
            {ZjStr.strEff2,typeof(EffectScanToTop)},
            {ZjStr.strEff5,typeof(EffectScanToRightLeft)},
            {ZjStr.strEff6,typeof(EffectScanFromRightLeft)},
            {ZjStr.strEff7,typeof(EffectScanToUpDown)},
            {ZjStr.strEff8,typeof(EffectScanFromUpDown)},
            {ZjStr.strEff13,typeof(EffectBlindVertical)},
            {ZjStr.strEff14,typeof(EffectBlindHorizontal)},
            {ZjStr.strEff17,typeof(EffectScanToCorner)},
            {ZjStr.strEff18,typeof(EffectScanFromCorner)},
            {ZjStr.strEff23,typeof(RandEffectX)},
            {ZjStr.strEff24,typeof(RandEffectY)},
            {ZjStr.strEff25,typeof(RandEffectBox)},
        };

        protected int Width, Height;
        /// <summary>
        /// Snapshot of the outgoing frame; refresh and Dispose test hDC against IntPtr.Zero because
        /// reset creates it only when given a non-null dc, while the random effects create it on
        /// every reset.
        /// </summary>
        protected GDIDC _back_dc = new GDIDC();
        protected Bitmap _background = null;
        public int speed = 1;

        /// <summary>
        /// Starts at 128 by 128 and calls the virtual reset with no dc, so no snapshot is taken; an
        /// override of reset in a subclass runs here too.
        /// </summary>
        public Effect()
        {
            Width = 128; Height = 128;
            this.reset(null);
        }

        /// <summary>
        /// Zero or negative values leave that dimension unchanged. reset is called again so step
        /// sizes follow the new size, but with a null dc the existing snapshot is not retaken.
        /// </summary>
        public virtual void SetSize(int w, int h)
        {
            if (w > 0) Width = w;
            if (h > 0) Height = h;
            this.reset(null);
        }

        public void Dispose()
        {
            if (_back_dc.hDC != IntPtr.Zero)
            {
                _back_dc.Dispose();
            }
            if (_background != null)
            {
                _background.Dispose();
            }
        }

        ~Effect()
        {
            Dispose();
        }


        /// <summary>
        /// Subclasses call this first and then derive their step sizes. The copy is taken at Width
        /// by Height, so SetSize has to come before the reset that snapshots the frame.
        /// </summary>
        public virtual void reset(GDIDC dc)
        {
            if (dc != null)
            {
                _back_dc.CreateBitmap(Width, Height);
                _back_dc.Copy(dc.hDC, 0, 0, Width, Height);
            }
            param = 0;
        }

        public virtual void refresh(GDIDC buf_dc, GDIDC dc)
        {
            if (Width == 0 || Height == 0) return;
            if (_back_dc.hDC != IntPtr.Zero)
                dc.Draw(_back_dc.hDC, 0, 0, 0, 0);
        }

        public virtual bool tick()
        {
            return true;
        }
    }

    public class XEffect : Effect
    {
        protected int delta = 0;

        public override void reset(GDIDC dc)
        {
            base.reset(dc);
            // Adding 1 keeps delta at least 1 when Width is below speed*Ticknum. Width 640, speed
            // 1 and Ticknum 40 give 640/40+1 = 17, so param passes 640 on the 38th tick (17*38 =
            // 646) and is clamped.
            delta = Width / (speed*Effect.Ticknum) + 1;
        }
        public override bool tick()
        {
            param += delta;
            // Completion is seen only after overshooting: a param exactly equal to Width returns
            // false once more, and the next tick clamps it and returns true.
            if (param > Width)
            {
                param = Width;
                return true;
            }
            return false;
        }
    }

    public class YEffect : Effect
    {
        protected int delta = 0;

        public override void reset(GDIDC dc)
        {
            base.reset(dc);
            delta = Height / (speed*Effect.Ticknum) + 1;
        }

        public override bool tick()
        {
            param += delta;
            if (param > Height)
            {
                param = Height;
                return true;
            }
            return false;
        }
    }

    public class XYEffect : Effect
    {
        protected int delta = 0;
        protected int paramx = 0;
        protected int paramy = 0;
        protected int deltaX = 0;
        protected int deltaY = 0;

        public override void reset(GDIDC dc)
        {
            base.reset(dc);
            paramx = 0; paramy = 0;
            deltaX = Width / (speed*Effect.Ticknum) + 1;
            deltaY = Height / (speed*Effect.Ticknum) + 1;
        }

        /// <summary>
        /// Both axes advance on each tick but are clamped separately; completion needs both at full
        /// size, so whichever axis fills first stays at its limit until the other catches up.
        /// </summary>
        public override bool tick()
        {
            paramx += deltaX;
            paramy += deltaY;
            if (paramx > Width) paramx = Width;
            if (paramy > Height) paramy = Height;
            if (paramx == Width && paramy == Height)
                return true;
            return false;
        }
    }

    public class RandEffectX : Effect
    {
        protected int delta = 0;
        public int mx = 0;
        List<int> xs = new List<int>();


        /// <summary>
        /// Does not call the base reset, so the dc argument is never copied; _back_dc is created
        /// and filled with a near-black color instead. delta is Width/(speed*Ticknum) with a floor
        /// of 1. Width 640 with Ticknum 40 gives 16 and 41 column indices, 0 through 40; the last
        /// index covers leftover pixels when Width is not a multiple of delta.
        /// </summary>
        public override void reset(GDIDC dc)
        {
            delta = Width / (speed*Effect.Ticknum);
            if (delta == 0) delta = 1;

            _back_dc.CreateBitmap(Width, Height);
            _back_dc.Clear(Color.FromArgb(1, 1, 1));

            xs.Clear();
            Random r = new Random();
            int count = 0;
            // Draws random indices from 0 to Width/delta inclusive and keeps only unseen ones
            // until all have been collected, giving a random order of the columns.
            do
            {
                mx = r.Next(0, Width / delta + 1);
                if (xs.IndexOf(mx) < 0)
                {
                    xs.Add(mx);
                    count++;
                }
            } while (count < Width / delta + 1);
            param = 0;
        }

        public override bool tick()
        {
            param++;
            // param indexes xs in refresh, so it is capped at the last index, Width/delta.
            if (param >= Width / delta)
            {
                param = Width / delta;
                return true;
            }
            return false;
        }

        public override void refresh(GDIDC buf_dc, GDIDC dc)
        {
            // Copies the chosen column out of _back_dc, then refills _back_dc from buf_dc. The
            // column therefore comes from what buf_dc held at the previous refresh, or from the
            // near-black fill on the first one.
            mx = xs[param];
            dc.Draw(_back_dc.hDC, mx * delta, 0, delta, Height, mx * delta, 0);
            _back_dc.Draw(buf_dc.hDC, 0, 0, 0, 0);
        }

        ~RandEffectX()
        {
            Dispose();
            xs.Clear();
            xs.TrimExcess();
        }
    }

    public class RandEffectY : Effect
    {
        protected int delta = 0;
        public int my = 0;
        List<int> ys = new List<int>();

        public override void reset(GDIDC dc)
        {
            // Same scheme as RandEffectX applied to rows: the dc argument is ignored, delta is
            // Height/(speed*Ticknum) with a floor of 1, and Height/delta+1 row indices are
            // shuffled.
            delta = Height / (speed*Effect.Ticknum);
            if (delta == 0) delta = 1;

            _back_dc.CreateBitmap(Width, Height);
            _back_dc.Clear(Color.FromArgb(1, 1, 1));

            ys.Clear();
            Random r = new Random();
            int count = 0;
            do
            {
                my = r.Next(0, Height / delta + 1);
                if (ys.IndexOf(my) < 0)
                {
                    ys.Add(my);
                    count++;
                }

            } while (count < Height / delta + 1);
            param = 0;
        }

        public override bool tick()
        {
            param++;
            if (param >= Height / delta)
            {
                param = Height / delta;
                return true;
            }
            return false;
        }

        public override void refresh(GDIDC buf_dc, GDIDC dc)
        {
            my = ys[param];
            dc.Draw(_back_dc.hDC, 0, my * delta, Width, delta, 0, my * delta);
            _back_dc.Draw(buf_dc.hDC, 0, 0, 0, 0);
        }

        ~RandEffectY()
        {
            Dispose();
            ys.Clear();
            ys.TrimExcess();
        }
    }

    public class RandEffectBox : Effect
    {
        protected int deltaX = 0;
        protected int deltaY = 0;

        List<Point> lstXY = new List<Point>();
        List<int> lstIndex = new List<int>();
        
        public int mw = 16;
        public int mh = 16;

        public override void reset(GDIDC dc)
        {
            _back_dc.CreateBitmap(Width, Height);
            _back_dc.Clear(Color.FromArgb(1, 1, 1));

            lstXY.Clear();
            lstIndex.Clear();

            // Tile side grows by 16 for every full 256 pixels of the larger dimension. A 640 by
            // 480 frame gives (640/256+1)*16 = 48, so deltaX = 640/48+1 = 14 and deltaY = 480/48+1
            // = 11, or 154 tiles; the +1 adds partial tiles at the right and bottom edges.
            mw = (Math.Max(Width, Height) / 256 + 1) * 16;
            mh = mw;
            param = 0;

            deltaX = Width / mw + 1;
            deltaY = Height / mh + 1;
            Point p;
            // Tiles are added column by column, so tile (i, j) is at index i*deltaY+j.
            for (int i = 0; i < deltaX; i++)
            {
                for (int j = 0; j < deltaY; j++)
                {
                    p = new Point(i * mw, j * mh);
                    lstXY.Add(p);

                }
            }

            Random r = new Random();
            int rx; int count = 0;
            // Rejection sampling collects each index from 0 to deltaX*deltaY-1 exactly once,
            // producing the random reveal order.
            do
            {
                rx = r.Next(0, deltaX * deltaY);
                if (lstIndex.IndexOf(rx) < 0)
                {
                    lstIndex.Add(rx);
                    count++;
                }
            } while (count < deltaY * deltaX);
        }

        public override bool tick()
        {
            param++;
            // Caps param at the last position in lstIndex, which refresh uses as an index.
            if (param >= deltaX * deltaY - 1)
            {
                param = deltaX * deltaY - 1;
                return true;
            }
            return false;
        }

        public override void refresh(GDIDC buf_dc, GDIDC dc)
        {
            dc.Draw(_back_dc.hDC, lstXY[lstIndex[param]].X, lstXY[lstIndex[param]].Y, mw, mh, lstXY[lstIndex[param]].X, lstXY[lstIndex[param]].Y);
            _back_dc.Draw(buf_dc.hDC, 0, 0, 0, 0);
        }

        ~RandEffectBox()
        {
            Dispose();
            lstIndex.Clear();
            lstXY.Clear();
            lstIndex.TrimExcess();
            lstXY.TrimExcess();
        }
    }
}
