/*
 * Borderless black form that shows an HrfFile. Draw renders the file into the off-screen GDIDC
 * buffer and copies it to the window, and every Paint copies that buffer again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CallaFen
{
    public class jcHubRecView : System.Windows.Forms.Form
    {
        /// <summary>
        /// Shared by Draw and Paint, so Paint repaints whatever Draw last rendered.
        /// </summary>
        public GDIDC gdi_dc = new GDIDC();
        public HrfFile myFile;

        public jcHubRecView()
        {
            InitializeComponent();


        }

        private void jcHubRecView_Paint(object sender, PaintEventArgs e)
        {

            // GetHdc and ReleaseHdc are paired; the Graphics cannot be used again until the HDC is
            // released.
            gdi_dc.Draw(e.Graphics.GetHdc(), 0, 0, 0, 0);
            e.Graphics.ReleaseHdc();
        }

        /// <summary>
        /// myFile must be set first, or nothing is drawn. On each call the buffer is recreated at
        /// the form's current outer size, then filled by myFile.
        /// </summary>
        public void Draw()
        {
            if (myFile == null)
            {
                return;
            }

            gdi_dc.CreateBitmap(this.Width, this.Height);




            myFile.Draw(gdi_dc);

            Graphics g = this.CreateGraphics();

            gdi_dc.Draw(g.GetHdc(), 0, 0, 0, 0);
            g.ReleaseHdc();

            g.Dispose();



        }

        private void jcHubRecView_Load(object sender, EventArgs e)
        {

        }


        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(412, 242);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "jcHubRecView";
            this.Text = "jcHubRecView";
            this.Load += new System.EventHandler(this.jcHubRecView_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.jcHubRecView_Paint);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
