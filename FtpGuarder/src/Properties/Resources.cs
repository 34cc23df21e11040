using System.Drawing;

namespace FtpGuarder.Properties
{
    /// <summary>
    /// 菜单图标（空白占位图）
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// Each access creates a new bitmap, which the caller then owns.
        /// </summary>
        internal static Bitmap Config { get { return new Bitmap(16, 16); } }

        internal static Bitmap _out { get { return new Bitmap(16, 16); } }
    }
}
