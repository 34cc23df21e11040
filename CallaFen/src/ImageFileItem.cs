/*
 * Shows a bitmap or JPEG picture in a MyImageBox. Open builds the box and picks its size mode from
 * DisplayMode. Load then loads the file; files over 1 MiB are first redrawn into a temporary JPEG
 * at the box's size. After that, Load applies the parent's transition effect. tmStayTime exposes
 * the StayTime text as 100-nanosecond ticks, sameOpt passes changes on to the parent FileItem, and
 * changing DisplayMode after Open updates the box and asks the parents to redraw.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace CallaFen
{
    /// <summary>
    /// 图像子项
    /// 如JPG，BMP,GIF等图片在播放群中播放功能
    /// </summary>
    public class ImageFileItem : FileItemBase
    {
        /// <summary>
        /// Backing field for sameOpt. Only the setter's change check guards calls to the parent.
        /// </summary>
        private bool _sameOpt = false;
        private MyImageBox image_box;
        /// <summary>
        /// Compared with ZjStr.str_Imgmode_Suofang: an equal value means stretch, and any other
        /// value centres the picture.
        /// </summary>
        private string _DisplayMode;
        /// <summary>
        /// 停留时间
        /// </summary>
        [XmlIgnore]
        public Int64 tmStayTime
        {
            get
            {
                try
                {
                    // StayTime holds whole seconds as text, and multiplying by 10,000,000 gives
                    // ticks. For example, "5" becomes 50,000,000. Text that fails to parse,
                    // including null, yields 0.
                    return int.Parse(this.StayTime) * 10000000L;
                }
                catch
                {
                    return 0;
                }
            }
            set
            {
                int last_sta = 0;
                try
                {
                    last_sta = int.Parse(this.StayTime);
                }
                catch
                {
                    // StayTime text that fails to parse is overwritten with "0" before the
                    // comparison.
                    this.StayTime = "0";
                    last_sta = 0;
                }
                // Integer division drops partial seconds. For example, 25,000,000 ticks becomes 2
                // seconds. StayTime is written only when the whole-second value differs.
                if (last_sta != (value / 10000000L))
                {
                    StayTime = (value / 10000000L).ToString();
                }
            }
        }
        /// <summary>
        /// 所有相册开启
        /// </summary>
        /// <param name="value"></param>
        public bool sameOpt
        {
            get
            {
                return this._sameOpt;
            }
            set
            {
                // Assigning the current value again does nothing, so setAllImageSameOpt is called
                // only on a real change.
                if (this._sameOpt != value)
                {
                    this._sameOpt = value;
                    // The new value is passed to the parent together with this item.
                    if ((this._parent) != null)
                    {
                        ((this._parent as FileItem)).setAllImageSameOpt(this._sameOpt, this);
                    }
                }
            }
        }
        /// <summary>
        /// 构造函数进行公共属性的初始化
        /// </summary>
        public ImageFileItem()
        {
            //新创建的文档默认处理按比例缩放
            DisplayMode = ZjStr.str_Imgmode_Suofang;
        }
        /// <summary>
        /// 打开方法覆盖
        /// </summary>
        /// <returns></returns>
        public override Control Open()
        {
            // Each Open creates a new box, and its size mode follows the same rule as the
            // DisplayMode setter.
            image_box = new MyImageBox();
            if (this._DisplayMode == ZjStr.str_Imgmode_Suofang)
            {
                image_box.SizeMode = PictureBoxSizeMode.StretchImage;
            }
            else
            {
                image_box.SizeMode = PictureBoxSizeMode.CenterImage;
            }
            return image_box;
        }
        /// <summary>
        /// 图片压缩相关
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        private System.Drawing.Imaging.ImageCodecInfo GetEncoder(System.Drawing.Imaging.ImageFormat format)
        {
            // Searches the installed GDI+ decoders for one whose FormatID equals the format's
            // Guid. It returns null when none matches.
            System.Drawing.Imaging.ImageCodecInfo[] codecs = System.Drawing.Imaging.ImageCodecInfo.GetImageDecoders();
            foreach (System.Drawing.Imaging.ImageCodecInfo codec in codecs)
            {
                if (codec.FormatID == format.Guid)
                {
                    return codec;
                }
            }
            return null;
        }
        /// <summary>
        /// Gdi+方式保存JPG
        /// </summary>
        /// <param name="fn"></param>
        /// <param name="lQuality"> 质量</param>
        /// <returns></returns>
        private String SaveAsToJpeg(string fn, long lQuality)
        {
            // Loads the source into the box first, so that Image and the box's Width and Height
            // are available. The output bitmap takes the box's size, not the picture's.
            this.image_box.Load(fn);
            System.Drawing.Bitmap orgBitmap = new System.Drawing.Bitmap(this.image_box.Width, this.image_box.Height);
            System.Drawing.Graphics orgGraphics =System.Drawing. Graphics.FromImage(orgBitmap);
            orgGraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
            // Draws the whole source picture, scaled into the full target rectangle, with
            // high-quality bilinear filtering.
            orgGraphics.DrawImage(this.image_box.Image, new System.Drawing.Rectangle(0, 0, orgBitmap.Width, orgBitmap.Height),
                   0, 0, this.image_box.Image.Width, this.image_box.Image.Height, System.Drawing.GraphicsUnit.Pixel);
            orgGraphics.Dispose();
            System.Drawing.Imaging.ImageCodecInfo myImageCodecInfo = GetEncoder(System.Drawing.Imaging.ImageFormat.Jpeg);
            System.Drawing.Imaging.Encoder myEncoder = System.Drawing.Imaging.Encoder.Quality;
            System.Drawing.Imaging.EncoderParameters myEncoderParameters = new System.Drawing.Imaging.EncoderParameters(1);
            // Quality is the only encoder parameter; Load passes 100.
            System.Drawing.Imaging.EncoderParameter myEncoderParameter = new System.Drawing.Imaging.EncoderParameter(myEncoder, lQuality);
            myEncoderParameters.Param[0] = myEncoderParameter;
            // The Guid in "N" format gives a unique file name in the user's temp folder for each
            // call.
            string outFn = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".jpg");
            orgBitmap.Save(outFn, myImageCodecInfo, myEncoderParameters);
            orgBitmap.Dispose();
            return outFn;
        }
        /// <summary>
        /// 图像文档载入完成
        /// </summary>
        /// <returns></returns>
        public override bool Load()
        {
            if (this.image_box != null && File.Exists(this.FileName))
            {
                FileInfo fi = new FileInfo(this.FileName);
                string loadName = this.FileName;
                // 1048576 bytes is 1 MiB. For example, a 3 MB photo is first redrawn and saved as
                // a temporary JPEG, while an 800 KB file is loaded directly.
                if (fi.Length > 1048576L)
                {
                    loadName = this.SaveAsToJpeg(this.FileName, 100);
                }
                this.image_box.Load(loadName);
                // The scaled copy is only needed while loading; where the image box still holds
                // it open, it stays in the temporary folder.
                if (loadName != this.FileName)
                {
                    try { File.Delete(loadName); } catch (IOException) { }
                }
                // The effect is applied only after the picture has loaded. _EffectTime must parse
                // as a float, or float.Parse throws FormatException.
                this._parent.SetEffect(this._EffectName, float.Parse(this._EffectTime));
            }
            // Returns true even when no box exists or the file is missing.
            return true;
        }
        /// <summary>
        /// 此用户控件支持的文件类型
        /// </summary>
        /// <returns></returns>
        public static new string Ext()
        {
            return "*.bmp;*.jpg;*.jpeg";
        }
        public static new string Describe()
        {
            return ZjStr.str_FileFilter_Image;
        }
        /// <summary>
        /// 显示模式
        /// </summary>
        public string DisplayMode
        {
            get
            {
                return this._DisplayMode;
            }
            set
            {
                this._DisplayMode = value;
                // Before Open, only the mode text is stored; Open applies it when the box is
                // created.
                if (this.image_box != null)
                {
                    if (this._DisplayMode == ZjStr.str_Imgmode_Suofang)
                    {
                        this.image_box.SizeMode = PictureBoxSizeMode.StretchImage;
                    }
                    else
                    {
                        this.image_box.SizeMode = PictureBoxSizeMode.CenterImage;
                    }
                    // After the size mode changes, the parent's SaveImage runs, and the
                    // grandparent, when present, is refreshed.
                    this._parent.SaveImage();
                    if (_parent.GetParent() != null)
                    {
                        _parent.GetParent().Refresh();
                    }
                }
            }
        }
    }
}
