/*
 * A panel that paints itself as a rounded rectangle: a one-pixel border in BorderColor and a fill
 * of BackColor blended with Opacity as its alpha, over a transparent base background. OnPaint
 * draws the border and then the fill, both shaped by GetPath from Radius. Each appearance property
 * stores its value and calls Invalidate, so any change repaints the panel.
 */
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace CallaFen
{
    public class TransparentPanel : Panel
    {
        #region Properties

        /// <summary>
        /// This BackColor hides Control.BackColor: it only stores the fill color, while the base
        /// BackColor stays Transparent as set in the constructor.
        /// </summary>
        [DefaultValue(typeof(Color), "Black")]
        public Color BackColor
        {
            get
            {
                return _backColor;
            }
            set
            {
                _backColor = value;
                Invalidate();
            }
        }


        [Category("Appearance"),
        DefaultValue(typeof(Color), "White"),
       Description("The border color of the control.")
        ]
        public Color BorderColor
        {
            get
            {
                return _borderColor;
            }
            set
            {
                _borderColor = value;
                Invalidate();
            }
        }

        [Category("Appearance"),
        Description("The alpha value used to blend the control's background. Valid values are 0 through 255."),
        DefaultValue(125),
        Bindable(true)
        ]
        public int Opacity
        {
            get
            {
                return _opacity;
            }
            set
            {
                _opacity = value;
                Invalidate();
            }
        }
        

        /// <summary>
        /// Radius is the corner radius in pixels, which GetPath doubles into an arc size.
        /// </summary>
        [DefaultValue(20),Bindable(true),
        Description("Radius of rounded borders"),
        Category("Layout")]
        public int Radius
        {
            get
            {
                return _radius;
            }
            set
            {
                _radius = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Font and ForeColor are overridden only to repaint on change; OnPaint here draws no text
        /// with them.
        /// </summary>
        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
                Invalidate();
            }
        }

        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
                Invalidate();
            }
        }
        #endregion

        #region Member Variables and Constructors

        private Color _backColor = Color.Black;
        private Color _borderColor = Color.White;
        private int _radius = 8;

        private int _opacity = 125;
        private Color _dimmedColor = Color.LightGray;
        private Rectangle _IconRect = new Rectangle(0, 7, 24, 24);

        /// <summary>
        /// Holds the full client rectangle from the last background paint, for subclasses to read.
        /// </summary>
        protected Rectangle iRect = new Rectangle();

        public TransparentPanel()
        {
            // The base background is made transparent so the parent shows through outside the
            // rounded fill and through it as far as Opacity allows.
            base.BackColor = Color.Transparent;
            // UserPaint with AllPaintingInWmPaint leaves all drawing to OnPaint,
            // OptimizedDoubleBuffer avoids flicker, and ResizeRedraw repaints the whole control on
            // each resize so the corners are redrawn at the new size.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw
                | ControlStyles.SupportsTransparentBackColor
                | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer
                , true);
            SetStyle(ControlStyles.Opaque, false);
            this.Margin = new Padding(1, 1, 1, 1);
            this.Font = new Font("宋体", 10);
            UpdateStyles();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The previous smoothing mode is restored after drawing, so later painting on the same
            // Graphics keeps its own mode.
            SmoothingMode old = e.Graphics.SmoothingMode;
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            DrawBorder(e.Graphics);
            DrawBackground(e.Graphics);
            e.Graphics.SmoothingMode = old;
        }


        protected void DrawBorder(Graphics g)
        {
            Rectangle rc = ClientRectangle;
            // Width and height shrink by one because a pen draws on the path itself, and a path at
            // the full client size would lose its right and bottom edges; e.g. a 100×50 panel gets
            // a border path at 0,0 of 99×49.
            rc.Width -= 1;
            rc.Height -= 1;

            using (GraphicsPath gp = GetPath(rc, _radius))
            {
                using (Pen pen = new Pen(_borderColor))
                {
                    g.DrawPath(pen, gp);
                }
            }
        }

        protected void DrawBackground(Graphics g)
        {
            Rectangle rc = ClientRectangle;
            iRect = rc;
            // The fill is inset one pixel on every side of the client area, e.g. a 100×50 panel
            // gets a fill at 1,1 of 98×48.
            rc.X += 1;
            rc.Y += 1;
            rc.Width -= 2;
            rc.Height -= 2;

            using (GraphicsPath gp = GetPath(rc, _radius))
            {
                using (Brush bru = new SolidBrush(Color.FromArgb(_opacity, _backColor)))
                {
                    g.FillPath(bru, gp);
                }
            }
        }

        /// <summary>
        /// Builds a rounded rectangle from four quarter arcs, clockwise from the top-left corner;
        /// the caller owns and disposes the returned path.
        /// </summary>
        protected GraphicsPath GetPath(Rectangle rc, int r)
        {
            int x = rc.X;
            int y = rc.Y;
            int w = rc.Width;
            int h = rc.Height;
            // The radius is doubled into the arcs' bounding-box size and then clamped to the
            // height and width so the corners cannot overlap; e.g. radius 8 on a rectangle 10 high
            // gives 16, clamped to 10, so the short ends become semicircles.
            r <<= 1;
            GraphicsPath path = new GraphicsPath();

            if (r > 0)
            {
                if (r > h)
                    r = h;
                if (r > w)
                    r = w;
                

                path.AddArc(x, y, r, r, 180, 90);
                path.AddArc(x + w - r, y, r, r, 270, 90);
                path.AddArc(x + w - r, y + h - r, r, r, 0, 90);
                path.AddArc(x, y + h - r, r, r, 90, 90);
                path.CloseFigure();
            }
            else
            {
                // A radius of 0 or less gives a plain rectangle with square corners.
                path.AddRectangle(rc);
            }

            return path;
        }
        #endregion
    }
}
