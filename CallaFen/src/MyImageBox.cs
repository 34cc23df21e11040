using System;
using System.Drawing;
using System.Windows.Forms;

namespace CallaFen
{
    /// <summary>
    /// 图片显示框：按 SizeMode 把图片画到播放区（拉伸、居中、按比例或左上角）。
    /// </summary>
    public class MyImageBox : PictureBox, MyDrawControl
    {
        public MyImageBox()
        {
            BackColor = Color.Black;
        }

        /// <summary>
        /// 节目文件里的媒体路径以 "\" 分隔（NetManager 如此生成）；非 Windows 系统上图片库自己打开文件，
        /// 所以先把分隔符换成本系统的。
        /// </summary>
        public new void Load(string url)
        {
            base.Load(url.Replace('\\', System.IO.Path.DirectorySeparatorChar));
        }

        /// <summary>
        /// The box is cleared to BackColor before the null check, so having no image leaves a blank
        /// frame instead of the previous one.
        /// </summary>
        public void DrawToDC(GDIDC dc)
        {
            if (dc.hDC == IntPtr.Zero)
                return;
            using (Graphics g = Graphics.FromHdc(dc.hDC))
            {
                g.Clear(BackColor);
                Image img = Image;
                if (img == null)
                    return;
                int w = Width, h = Height;
                Rectangle r;
                // In CenterImage mode, an image larger than the box gets a negative offset and is
                // cropped evenly on both sides.
                if (SizeMode == PictureBoxSizeMode.StretchImage)
                    r = new Rectangle(0, 0, w, h);
                else if (SizeMode == PictureBoxSizeMode.CenterImage)
                    r = new Rectangle((w - img.Width) / 2, (h - img.Height) / 2, img.Width, img.Height);
                else if (SizeMode == PictureBoxSizeMode.Zoom)
                {
                    // Zoom takes the smaller scale so the whole image fits. For example, a 200x100
                    // box and a 400x400 image give k = 0.25, drawn as 100x100 at (50, 0).
                    float k = Math.Min((float)w / img.Width, (float)h / img.Height);
                    int iw = (int)(img.Width * k), ih = (int)(img.Height * k);
                    r = new Rectangle((w - iw) / 2, (h - ih) / 2, iw, ih);
                }
                else
                    r = new Rectangle(0, 0, img.Width, img.Height);
                g.DrawImage(img, r);
            }
        }

        /// <summary>
        /// 图片只有一页
        /// </summary>
        public bool NextPage()
        {
            // True means the last page is done, as with MyTextBox.NextPage.
            return true;
        }
    }
}
