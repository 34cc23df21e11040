namespace CallaFen.Properties {
    using System;

    /// <summary>
    /// 窗体设计器用的图片资源 (Resources.resx, 空白占位图).
    /// </summary>
    internal class Resources {

        /// <summary>
        /// Created on first use of ResourceManager and then reused for every lookup.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        /// <summary>
        /// Lookups read the "CallaFen.Properties.Resources" manifest resource in this assembly.
        /// Renaming the namespace or the .resx without changing this string breaks every getter
        /// below.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The null check has no lock, so two threads can each build a manager here; either
                // one reads the same resources.
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("CallaFen.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// While this is null, lookups use the current UI culture. Setting it changes what every
        /// bitmap getter below returns.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        /// A getter returns null when no entry has that name, and the cast throws if the entry is
        /// not a Bitmap. Each name string must match its .resx key exactly.
        /// </summary>
        internal static System.Drawing.Bitmap AlignCenterCenter {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("AlignCenterCenter", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap AlignCenterLeft {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("AlignCenterLeft", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap AlignCenterRight {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("AlignCenterRight", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap ChinaFlag16 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ChinaFlag16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Merge {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Merge", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap RussiaFlag16 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("RussiaFlag16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap TaiwanFlag16 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("TaiwanFlag16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap UKFlag16 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("UKFlag16", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap Unmerge {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Unmerge", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap VideoRec {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("VideoRec", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap VideoRecStop {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("VideoRecStop", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap img0001 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("img0001", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap img0002 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("img0002", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap img0005 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("img0005", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap img0016 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("img0016", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap img0017 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("img0017", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap img0018 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("img0018", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap img0019 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("img0019", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap lspLogo {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("lspLogo", resourceCulture))); }
        }
    }
}
