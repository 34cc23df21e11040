namespace CallaFen {
    using System;

    /// <summary>
    /// 天气图标资源 (myweather.resx, 名称 w00 .. w99, 空白占位图); MyWeather 按名称取图.
    /// </summary>
    internal class myweather {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal myweather() {
        }

        /// <summary>
        /// Looks up the "CallaFen.myweather" manifest resource in this assembly, created once on
        /// first use. The string must match the class's namespace and name.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("CallaFen.myweather", typeof(myweather).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }
    }
}
