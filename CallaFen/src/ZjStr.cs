namespace CallaFen {
    using System;

    /// <summary>
    /// 界面字符串 (str*) 与工具栏图片 (bmp*) 的强类型资源类, 资源在 ZjStr.resx (中文) 与 ZjStr.en.resx (英文).
    /// </summary>
    internal class ZjStr {

        /// <summary>
        /// Holds the lazily created manager. It stays null until the ResourceManager property is
        /// first read, and that same instance is reused for every lookup after that.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Null by default. A null culture makes every GetString and GetObject call below resolve
        /// against the calling thread's CurrentUICulture, so the language can differ per thread
        /// unless this is set.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// Every member is static, so an instance carries no state. Nothing is gained by creating
        /// one.
        /// </summary>
        internal ZjStr() {
        }

        /// <summary>
        /// All string and bitmap properties go through this manager, so the first property read of
        /// any kind triggers its creation.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must equal the embedded resource's manifest name, which is the
                    // default namespace plus the .resx file name. If the class, namespace or resx
                    // file is renamed without keeping this string in step, the first lookup throws
                    // MissingManifestResourceException instead of returning text. The satellite
                    // assembly built from ZjStr.en.resx is found through this same base name.
                    resourceMan = new global::System.Resources.ResourceManager("CallaFen.ZjStr", typeof(ZjStr).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Setting this overrides the UI culture for every lookup in the class at once, including
        /// the bitmaps. Setting it back to null restores per-thread behaviour. Keys absent from a
        /// culture's resx fall back to the neutral ZjStr.resx values. A key absent everywhere makes
        /// GetString return null rather than throw.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>向下扫描</summary>
        internal static string strEff1 {
            // The key string must match the resx entry name character for character. Renaming the
            // property alone does not change what is looked up, and changing only the key breaks
            // the lookup. The numeric suffixes in the strEff keys are part of the names and are
            // not a contiguous range.
            get { return ResourceManager.GetString("strEff1", resourceCulture); }
        }

        /// <summary>向上扫描</summary>
        internal static string strEff2 {
            get { return ResourceManager.GetString("strEff2", resourceCulture); }
        }

        /// <summary>向左右扫描</summary>
        internal static string strEff5 {
            get { return ResourceManager.GetString("strEff5", resourceCulture); }
        }

        /// <summary>从左右向中间扫描</summary>
        internal static string strEff6 {
            get { return ResourceManager.GetString("strEff6", resourceCulture); }
        }

        /// <summary>向上下扫描</summary>
        internal static string strEff7 {
            get { return ResourceManager.GetString("strEff7", resourceCulture); }
        }

        /// <summary>从上下向中间扫描</summary>
        internal static string strEff8 {
            get { return ResourceManager.GetString("strEff8", resourceCulture); }
        }

        /// <summary>垂直百叶窗</summary>
        internal static string strEff13 {
            get { return ResourceManager.GetString("strEff13", resourceCulture); }
        }

        /// <summary>水平百叶窗</summary>
        internal static string strEff14 {
            get { return ResourceManager.GetString("strEff14", resourceCulture); }
        }

        /// <summary>向四角扫描</summary>
        internal static string strEff17 {
            get { return ResourceManager.GetString("strEff17", resourceCulture); }
        }

        /// <summary>从四角扫描</summary>
        internal static string strEff18 {
            get { return ResourceManager.GetString("strEff18", resourceCulture); }
        }

        /// <summary>水平随机线条</summary>
        internal static string strEff23 {
            get { return ResourceManager.GetString("strEff23", resourceCulture); }
        }

        /// <summary>垂直随机线条</summary>
        internal static string strEff24 {
            get { return ResourceManager.GetString("strEff24", resourceCulture); }
        }

        /// <summary>随机方块</summary>
        internal static string strEff25 {
            get { return ResourceManager.GetString("strEff25", resourceCulture); }
        }

        /// <summary>错误</summary>
        internal static string strErr {
            // strErr and str_Error are separate keys with the same Chinese text. Editing or
            // translating one does not change the other.
            get { return ResourceManager.GetString("strErr", resourceCulture); }
        }

        /// <summary>无法打开文件“{0}”，请确认已安装 Microsoft Excel。</summary>
        internal static string strErr_NoExcel {
            // The value is a composite format string with one placeholder, {0}. Callers must pass
            // it through string.Format with at least one argument. Fewer arguments throw
            // FormatException. A translation that adds {1} would fail the same way.
            get { return ResourceManager.GetString("strErr_NoExcel", resourceCulture); }
        }

        /// <summary>无法打开文件“{0}”，请确认已安装 Microsoft Word。</summary>
        internal static string strErr_NoWord {
            // One placeholder, {0}, just like strErr_NoExcel. The English resx entry has to keep
            // exactly that placeholder.
            get { return ResourceManager.GetString("strErr_NoWord", resourceCulture); }
        }

        /// <summary>未找到 WinPcap 网卡驱动，无法向显示屏发送数据。</summary>
        internal static string strErr_Winpcap {
            get { return ResourceManager.GetString("strErr_Winpcap", resourceCulture); }
        }

        /// <summary>写注册表失败</summary>
        internal static string strErr_WriteReg {
            get { return ResourceManager.GetString("strErr_WriteReg", resourceCulture); }
        }

        /// <summary>风扇编号:</summary>
        internal static string strSchFanNum {
            get { return ResourceManager.GetString("strSchFanNum", resourceCulture); }
        }

        /// <summary>前一节目</summary>
        internal static string strSch_QianYiJiemu {
            get { return ResourceManager.GetString("strSch_QianYiJiemu", resourceCulture); }
        }

        /// <summary>半小时</summary>
        internal static string strWeather_HalfHour {
            get { return ResourceManager.GetString("strWeather_HalfHour", resourceCulture); }
        }

        /// <summary>不刷新</summary>
        internal static string strWeather_NoRefresh {
            get { return ResourceManager.GetString("strWeather_NoRefresh", resourceCulture); }
        }

        /// <summary>居中对齐</summary>
        internal static string str_AlignedCenter {
            get { return ResourceManager.GetString("str_AlignedCenter", resourceCulture); }
        }

        /// <summary>左对齐</summary>
        internal static string str_AlignedLeft {
            get { return ResourceManager.GetString("str_AlignedLeft", resourceCulture); }
        }

        /// <summary>右对齐</summary>
        internal static string str_AlignedRight {
            get { return ResourceManager.GetString("str_AlignedRight", resourceCulture); }
        }

        /// <summary>所有显示屏</summary>
        internal static string str_AllLed {
            get { return ResourceManager.GetString("str_AllLed", resourceCulture); }
        }

        /// <summary>表格</summary>
        internal static string str_Biaogexiang {
            get { return ResourceManager.GetString("str_Biaogexiang", resourceCulture); }
        }

        /// <summary>显示屏</summary>
        internal static string str_CBDT_led {
            get { return ResourceManager.GetString("str_CBDT_led", resourceCulture); }
        }

        /// <summary>屏幕区域</summary>
        internal static string str_CBDT_rect {
            get { return ResourceManager.GetString("str_CBDT_rect", resourceCulture); }
        }

        /// <summary>窗口</summary>
        internal static string str_CBDT_wnd {
            get { return ResourceManager.GetString("str_CBDT_wnd", resourceCulture); }
        }

        /// <summary>按住鼠标左键拖动，选择要复制的区域</summary>
        internal static string str_CB_DrawText_Rect {
            get { return ResourceManager.GetString("str_CB_DrawText_Rect", resourceCulture); }
        }

        /// <summary>单击要复制的窗口</summary>
        internal static string str_CB_DrawText_Wnd {
            get { return ResourceManager.GetString("str_CB_DrawText_Wnd", resourceCulture); }
        }

        /// <summary>找不到要复制的显示屏</summary>
        internal static string str_CB_LEDErr {
            get { return ResourceManager.GetString("str_CB_LEDErr", resourceCulture); }
        }

        /// <summary>找不到要复制的窗口</summary>
        internal static string str_CB_WndErr {
            get { return ResourceManager.GetString("str_CB_WndErr", resourceCulture); }
        }

        /// <summary>测试</summary>
        internal static string str_Ceshi {
            get { return ResourceManager.GetString("str_Ceshi", resourceCulture); }
        }

        /// <summary>IP 地址格式不正确</summary>
        internal static string str_ChekIPStrErr {
            get { return ResourceManager.GetString("str_ChekIPStrErr", resourceCulture); }
        }

        /// <summary>正在清除控制器数据...</summary>
        internal static string str_ClearHubData {
            get { return ResourceManager.GetString("str_ClearHubData", resourceCulture); }
        }

        /// <summary>yyyy年M月d日</summary>
        internal static string str_DateFormat {
            // The value is a .NET custom DateTime format pattern, not display text. The Chinese
            // characters are not format specifiers, so they are copied into the output literally.
            // For example, 2024-03-05 formats as 2024年3月5日 because single M and d drop leading
            // zeros. A translation must stay a valid pattern.
            get { return ResourceManager.GetString("str_DateFormat", resourceCulture); }
        }

        /// <summary>向左弧形展开</summary>
        internal static string str_Eff_CurvedRevealLeft {
            get { return ResourceManager.GetString("str_Eff_CurvedRevealLeft", resourceCulture); }
        }

        /// <summary>从左伸展</summary>
        internal static string str_Eff_ExpandInFromLeft {
            get { return ResourceManager.GetString("str_Eff_ExpandInFromLeft", resourceCulture); }
        }

        /// <summary>从右伸展</summary>
        internal static string str_Eff_ExpandInFromRight {
            get { return ResourceManager.GetString("str_Eff_ExpandInFromRight", resourceCulture); }
        }

        /// <summary>向中间伸展</summary>
        internal static string str_Eff_ExpandInToMiddle {
            get { return ResourceManager.GetString("str_Eff_ExpandInToMiddle", resourceCulture); }
        }

        /// <summary>从中间伸展</summary>
        internal static string str_Eff_ExpandOutFromMiddle {
            get { return ResourceManager.GetString("str_Eff_ExpandOutFromMiddle", resourceCulture); }
        }

        /// <summary>静止</summary>
        internal static string str_Eff_Jingzhi {
            get { return ResourceManager.GetString("str_Eff_Jingzhi", resourceCulture); }
        }

        /// <summary>向下推移</summary>
        internal static string str_Eff_PushDown {
            get { return ResourceManager.GetString("str_Eff_PushDown", resourceCulture); }
        }

        /// <summary>向左推移</summary>
        internal static string str_Eff_PushLeft {
            get { return ResourceManager.GetString("str_Eff_PushLeft", resourceCulture); }
        }

        /// <summary>向右推移</summary>
        internal static string str_Eff_PushRight {
            get { return ResourceManager.GetString("str_Eff_PushRight", resourceCulture); }
        }

        /// <summary>向上推移</summary>
        internal static string str_Eff_PushUp {
            get { return ResourceManager.GetString("str_Eff_PushUp", resourceCulture); }
        }

        /// <summary>从左下展开</summary>
        internal static string str_Eff_RevealBottomLeft {
            get { return ResourceManager.GetString("str_Eff_RevealBottomLeft", resourceCulture); }
        }

        /// <summary>从右下展开</summary>
        internal static string str_Eff_RevealBottomRight {
            get { return ResourceManager.GetString("str_Eff_RevealBottomRight", resourceCulture); }
        }

        /// <summary>从左展开</summary>
        internal static string str_Eff_RevealFromLleft {
            get { return ResourceManager.GetString("str_Eff_RevealFromLleft", resourceCulture); }
        }

        /// <summary>从右展开</summary>
        internal static string str_Eff_RevealFromRight {
            get { return ResourceManager.GetString("str_Eff_RevealFromRight", resourceCulture); }
        }

        /// <summary>向中心展开</summary>
        internal static string str_Eff_RevealInToCentre {
            get { return ResourceManager.GetString("str_Eff_RevealInToCentre", resourceCulture); }
        }

        /// <summary>从中心展开</summary>
        internal static string str_Eff_RevealOutFromCentre {
            get { return ResourceManager.GetString("str_Eff_RevealOutFromCentre", resourceCulture); }
        }

        /// <summary>从左上展开</summary>
        internal static string str_Eff_RevealTopLeft {
            get { return ResourceManager.GetString("str_Eff_RevealTopLeft", resourceCulture); }
        }

        /// <summary>从右上展开</summary>
        internal static string str_Eff_RevealTopRight {
            get { return ResourceManager.GetString("str_Eff_RevealTopRight", resourceCulture); }
        }

        /// <summary>随机</summary>
        internal static string str_Eff_Suiji {
            get { return ResourceManager.GetString("str_Eff_Suiji", resourceCulture); }
        }

        /// <summary>错误</summary>
        internal static string str_Error {
            get { return ResourceManager.GetString("str_Error", resourceCulture); }
        }

        /// <summary>所有支持的文件|</summary>
        internal static string str_FileFilter_All {
            // The trailing "|" separates a FileDialog filter description from its pattern list.
            // The pattern part has to be appended before use, or the Filter string has an odd
            // number of "|"-separated parts and the dialog rejects it.
            get { return ResourceManager.GetString("str_FileFilter_All", resourceCulture); }
        }

        /// <summary>Flash 动画</summary>
        internal static string str_FileFilter_Flash {
            // This and the other str_FileFilter_* descriptions carry no "|" or pattern. Only
            // str_FileFilter_Jiemu is a complete description|pattern pair on its own.
            get { return ResourceManager.GetString("str_FileFilter_Flash", resourceCulture); }
        }

        /// <summary>图片文件</summary>
        internal static string str_FileFilter_Image {
            get { return ResourceManager.GetString("str_FileFilter_Image", resourceCulture); }
        }

        /// <summary>节目文件(*.lsp)|*.lsp</summary>
        internal static string str_FileFilter_Jiemu {
            // This value is already a full description|pattern pair. Concatenating another pair
            // needs a "|" between them, and a translation must keep "*.lsp" unchanged after the
            // bar.
            get { return ResourceManager.GetString("str_FileFilter_Jiemu", resourceCulture); }
        }

        /// <summary>文本文件</summary>
        internal static string str_FileFilter_Text {
            get { return ResourceManager.GetString("str_FileFilter_Text", resourceCulture); }
        }

        /// <summary>视频文件</summary>
        internal static string str_FileFilter_Video {
            get { return ResourceManager.GetString("str_FileFilter_Video", resourceCulture); }
        }

        /// <summary>Word/Excel 文档</summary>
        internal static string str_FileFilter_Word {
            get { return ResourceManager.GetString("str_FileFilter_Word", resourceCulture); }
        }

        /// <summary>播放完毕</summary>
        internal static string str_FlashMode1 {
            get { return ResourceManager.GetString("str_FlashMode1", resourceCulture); }
        }

        /// <summary>播放时间</summary>
        internal static string str_FlashMode2 {
            get { return ResourceManager.GetString("str_FlashMode2", resourceCulture); }
        }

        /// <summary>全局页</summary>
        internal static string str_GlobalPage {
            get { return ResourceManager.GetString("str_GlobalPage", resourceCulture); }
        }

        /// <summary>黑体</summary>
        internal static string str_Heiti {
            get { return ResourceManager.GetString("str_Heiti", resourceCulture); }
        }

        /// <summary>黑体,16</summary>
        internal static string str_Heiti16 {
            // The value packs a font family name and a point size separated by a comma. A
            // translated value must keep that same name,size layout for whatever splits it.
            get { return ResourceManager.GetString("str_Heiti16", resourceCulture); }
        }

        /// <summary>控制器录制结束</summary>
        internal static string str_HubRecEnd {
            get { return ResourceManager.GetString("str_HubRecEnd", resourceCulture); }
        }

        /// <summary>开始录制到控制器</summary>
        internal static string str_HubRecStart {
            get { return ResourceManager.GetString("str_HubRecStart", resourceCulture); }
        }

        /// <summary>停止录制</summary>
        internal static string str_HubRecStop {
            get { return ResourceManager.GetString("str_HubRecStop", resourceCulture); }
        }

        /// <summary>居中</summary>
        internal static string str_Imgmode_Juzhong {
            get { return ResourceManager.GetString("str_Imgmode_Juzhong", resourceCulture); }
        }

        /// <summary>平铺</summary>
        internal static string str_Imgmode_Pingpu {
            get { return ResourceManager.GetString("str_Imgmode_Pingpu", resourceCulture); }
        }

        /// <summary>缩放</summary>
        internal static string str_Imgmode_Suofang {
            get { return ResourceManager.GetString("str_Imgmode_Suofang", resourceCulture); }
        }

        /// <summary>1 像素</summary>
        internal static string str_LineW_1 {
            get { return ResourceManager.GetString("str_LineW_1", resourceCulture); }
        }

        /// <summary>2 像素</summary>
        internal static string str_LineW_2 {
            get { return ResourceManager.GetString("str_LineW_2", resourceCulture); }
        }

        /// <summary>3 像素</summary>
        internal static string str_LineW_3 {
            get { return ResourceManager.GetString("str_LineW_3", resourceCulture); }
        }

        /// <summary>当前节目已修改，是否保存？</summary>
        internal static string str_Msg_NewPrg {
            get { return ResourceManager.GetString("str_Msg_NewPrg", resourceCulture); }
        }

        /// <summary>节目已修改，退出前是否保存？</summary>
        internal static string str_Msg_QuitSave {
            get { return ResourceManager.GetString("str_Msg_QuitSave", resourceCulture); }
        }

        /// <summary>语言设置将在程序重新启动后生效。</summary>
        internal static string str_Msg_Restart {
            get { return ResourceManager.GetString("str_Msg_Restart", resourceCulture); }
        }

        /// <summary>年</summary>
        internal static string str_Nian {
            get { return ResourceManager.GetString("str_Nian", resourceCulture); }
        }

        /// <summary>无</summary>
        internal static string str_Null {
            get { return ResourceManager.GetString("str_Null", resourceCulture); }
        }

        /// <summary>单行文本</summary>
        internal static string str_PT_DanhangWenben {
            get { return ResourceManager.GetString("str_PT_DanhangWenben", resourceCulture); }
        }

        /// <summary>DVD</summary>
        internal static string str_PT_Dvd {
            get { return ResourceManager.GetString("str_PT_Dvd", resourceCulture); }
        }

        /// <summary>复制窗</summary>
        internal static string str_PT_Fuzhichuang {
            get { return ResourceManager.GetString("str_PT_Fuzhichuang", resourceCulture); }
        }

        /// <summary>计时窗</summary>
        internal static string str_PT_JishiChuang {
            get { return ResourceManager.GetString("str_PT_JishiChuang", resourceCulture); }
        }

        /// <summary>网页</summary>
        internal static string str_PT_Liulanqi {
            get { return ResourceManager.GetString("str_PT_Liulanqi", resourceCulture); }
        }

        /// <summary>视频输入</summary>
        internal static string str_PT_ShipinShuru {
            get { return ResourceManager.GetString("str_PT_ShipinShuru", resourceCulture); }
        }

        /// <summary>时钟</summary>
        internal static string str_PT_Shizhong {
            get { return ResourceManager.GetString("str_PT_Shizhong", resourceCulture); }
        }

        /// <summary>天气预报</summary>
        internal static string str_PT_Weather {
            get { return ResourceManager.GetString("str_PT_Weather", resourceCulture); }
        }

        /// <summary>多行文本</summary>
        internal static string str_PT_WenbenChuang {
            get { return ResourceManager.GetString("str_PT_WenbenChuang", resourceCulture); }
        }

        /// <summary>文件窗</summary>
        internal static string str_PT_WenjianChuang {
            get { return ResourceManager.GetString("str_PT_WenjianChuang", resourceCulture); }
        }

        /// <summary>LED 节目编辑播放器</summary>
        internal static string str_ProductName {
            get { return ResourceManager.GetString("str_ProductName", resourceCulture); }
        }

        /// <summary>录制失败</summary>
        internal static string str_RecordFails {
            get { return ResourceManager.GetString("str_RecordFails", resourceCulture); }
        }

        /// <summary>{0}分{1}秒</summary>
        internal static string str_RecordTime2 {
            // The value has two placeholders: {0} for minutes and {1} for seconds. Formatting with
            // 2 and 7 yields 2分7秒. Both arguments must be supplied.
            get { return ResourceManager.GetString("str_RecordTime2", resourceCulture); }
        }

        /// <summary>正在录制...</summary>
        internal static string str_Recording {
            get { return ResourceManager.GetString("str_Recording", resourceCulture); }
        }

        /// <summary>日</summary>
        internal static string str_Ri {
            get { return ResourceManager.GetString("str_Ri", resourceCulture); }
        }

        /// <summary>暂停</summary>
        internal static string str_SchCmd_Pause {
            get { return ResourceManager.GetString("str_SchCmd_Pause", resourceCulture); }
        }

        /// <summary>播放</summary>
        internal static string str_SchCmd_Play {
            get { return ResourceManager.GetString("str_SchCmd_Play", resourceCulture); }
        }

        /// <summary>停止</summary>
        internal static string str_SchCmd_Stop {
            get { return ResourceManager.GetString("str_SchCmd_Stop", resourceCulture); }
        }

        /// <summary>宋体</summary>
        internal static string str_Songti {
            get { return ResourceManager.GetString("str_Songti", resourceCulture); }
        }

        /// <summary>宋体,12</summary>
        internal static string str_Songti12 {
            // Uses the same name,size layout as str_Heiti16. The size part is plain digits and
            // must not be localised.
            get { return ResourceManager.GetString("str_Songti12", resourceCulture); }
        }

        /// <summary>宋体,8</summary>
        internal static string str_Songti8 {
            get { return ResourceManager.GetString("str_Songti8", resourceCulture); }
        }

        /// <summary>纯色</summary>
        internal static string str_Test_Chunse {
            get { return ResourceManager.GetString("str_Test_Chunse", resourceCulture); }
        }

        /// <summary>4个数字</summary>
        internal static string str_TimerMarks_Num4 {
            get { return ResourceManager.GetString("str_TimerMarks_Num4", resourceCulture); }
        }

        /// <summary>12个数字</summary>
        internal static string str_TimerMarks_NumAll {
            get { return ResourceManager.GetString("str_TimerMarks_NumAll", resourceCulture); }
        }

        /// <summary>指针时钟</summary>
        internal static string str_Timer_Angle {
            get { return ResourceManager.GetString("str_Timer_Angle", resourceCulture); }
        }

        /// <summary>圆形</summary>
        internal static string str_Timer_Circle {
            get { return ResourceManager.GetString("str_Timer_Circle", resourceCulture); }
        }

        /// <summary>倒计时</summary>
        internal static string str_Timer_Countdown {
            get { return ResourceManager.GetString("str_Timer_Countdown", resourceCulture); }
        }

        /// <summary>数字时钟</summary>
        internal static string str_Timer_Digital {
            get { return ResourceManager.GetString("str_Timer_Digital", resourceCulture); }
        }

        /// <summary>椭圆</summary>
        internal static string str_Timer_Ellipse {
            get { return ResourceManager.GetString("str_Timer_Ellipse", resourceCulture); }
        }

        /// <summary>数字</summary>
        internal static string str_Timer_Number {
            get { return ResourceManager.GetString("str_Timer_Number", resourceCulture); }
        }

        /// <summary>矩形</summary>
        internal static string str_Timer_Rect {
            get { return ResourceManager.GetString("str_Timer_Rect", resourceCulture); }
        }

        /// <summary>正方形</summary>
        internal static string str_Timer_Square {
            get { return ResourceManager.GetString("str_Timer_Square", resourceCulture); }
        }

        /// <summary>停止</summary>
        internal static string str_Tingzhi {
            // str_Tingzhi and str_SchCmd_Stop hold the same text under separate keys, so each can
            // be translated independently.
            get { return ResourceManager.GetString("str_Tingzhi", resourceCulture); }
        }

        /// <summary>保存节目</summary>
        internal static string str_Title_QuitSave {
            get { return ResourceManager.GetString("str_Title_QuitSave", resourceCulture); }
        }

        /// <summary>未成功</summary>
        internal static string str_Unsuccessful {
            get { return ResourceManager.GetString("str_Unsuccessful", resourceCulture); }
        }

        /// <summary>开始录像</summary>
        internal static string str_VidRecStart {
            get { return ResourceManager.GetString("str_VidRecStart", resourceCulture); }
        }

        /// <summary>文本</summary>
        internal static string str_Wenbenxiang {
            get { return ResourceManager.GetString("str_Wenbenxiang", resourceCulture); }
        }

        /// <summary>月</summary>
        internal static string str_Yue {
            get { return ResourceManager.GetString("str_Yue", resourceCulture); }
        }

        /// <summary>暂停</summary>
        internal static string str_ctrl_Pause {
            // Same text as str_SchCmd_Pause under a separate key. Changing one entry leaves the
            // other as it was.
            get { return ResourceManager.GetString("str_ctrl_Pause", resourceCulture); }
        }

        /// <summary>分钟</summary>
        internal static string str_djs_Fenzhong {
            get { return ResourceManager.GetString("str_djs_Fenzhong", resourceCulture); }
        }

        /// <summary>秒</summary>
        internal static string str_djs_Miao {
            get { return ResourceManager.GetString("str_djs_Miao", resourceCulture); }
        }

        /// <summary>天</summary>
        internal static string str_djs_Tian {
            get { return ResourceManager.GetString("str_djs_Tian", resourceCulture); }
        }

        /// <summary>小时</summary>
        internal static string str_djs_Xiaoshi {
            get { return ResourceManager.GetString("str_djs_Xiaoshi", resourceCulture); }
        }

        /// <summary>对比度</summary>
        internal static string str_ds_Duibidu {
            get { return ResourceManager.GetString("str_ds_Duibidu", resourceCulture); }
        }

        /// <summary>节目文件</summary>
        internal static string str_ds_Jiemuwenjian {
            get { return ResourceManager.GetString("str_ds_Jiemuwenjian", resourceCulture); }
        }

        /// <summary>亮度</summary>
        internal static string str_ds_Liangdu {
            get { return ResourceManager.GetString("str_ds_Liangdu", resourceCulture); }
        }

        /// <summary>色温</summary>
        internal static string str_ds_Sewen {
            get { return ResourceManager.GetString("str_ds_Sewen", resourceCulture); }
        }

        /// <summary>自定义</summary>
        internal static string str_pptEff_Custom {
            get { return ResourceManager.GetString("str_pptEff_Custom", resourceCulture); }
        }

        /// <summary>彩虹</summary>
        internal static string str_tm_Caihong {
            get { return ResourceManager.GetString("str_tm_Caihong", resourceCulture); }
        }

        /// <summary>春</summary>
        internal static string str_tm_Chun {
            get { return ResourceManager.GetString("str_tm_Chun", resourceCulture); }
        }

        /// <summary>冬</summary>
        internal static string str_tm_Dong {
            get { return ResourceManager.GetString("str_tm_Dong", resourceCulture); }
        }

        /// <summary>蓝天</summary>
        internal static string str_tm_Lan {
            get { return ResourceManager.GetString("str_tm_Lan", resourceCulture); }
        }

        /// <summary>秋</summary>
        internal static string str_tm_Qiu {
            get { return ResourceManager.GetString("str_tm_Qiu", resourceCulture); }
        }

        /// <summary>天地</summary>
        internal static string str_tm_Tiandi {
            get { return ResourceManager.GetString("str_tm_Tiandi", resourceCulture); }
        }

        /// <summary>童趣</summary>
        internal static string str_tm_Tong {
            get { return ResourceManager.GetString("str_tm_Tong", resourceCulture); }
        }

        /// <summary>夏</summary>
        internal static string str_tm_Xia {
            get { return ResourceManager.GetString("str_tm_Xia", resourceCulture); }
        }

        /// <summary>绚丽</summary>
        internal static string str_tm_Xuanli {
            get { return ResourceManager.GetString("str_tm_Xuanli", resourceCulture); }
        }

        /// <summary>
        /// Bitmaps are looked up with resourceCulture too, so a culture-specific resx can supply a
        /// different image under the same key. If none is supplied, the neutral image is used.
        /// </summary>
        internal static System.Drawing.Bitmap bmpAlgCenter {
            // GetObject returns object. The cast throws InvalidCastException if the resx entry
            // under this key is not a Bitmap. A missing key yields null, which the cast passes
            // through, so callers receive null rather than an exception.
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("bmpAlgCenter", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap bmpAlgLeft {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("bmpAlgLeft", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap bmpAlgRight {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("bmpAlgRight", resourceCulture))); }
        }

        /// <summary>
        /// The key must match the resx entry exactly, as with the string properties. A mismatch
        /// shows up only as a null image at run time, not as a build error.
        /// </summary>
        internal static System.Drawing.Bitmap bmpBakPlay {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("bmpBakPlay", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap bmpCopy {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("bmpCopy", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap bmpDelete {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("bmpDelete", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap bmpDisplay {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("bmpDisplay", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap bmpDown {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("bmpDown", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap bmpEdit {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("bmpEdit", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap bmpItemFlag {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("bmpItemFlag", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap bmpLckDisp {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("bmpLckDisp", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap bmpNew {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("bmpNew", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap bmpNewFile {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("bmpNewFile", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap bmpNewItem {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("bmpNewItem", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap bmpNewPage {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("bmpNewPage", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap bmpOpen {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("bmpOpen", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap bmpPaste {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("bmpPaste", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap bmpPause {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("bmpPause", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap bmpPlay {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("bmpPlay", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap bmpSave {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("bmpSave", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap bmpStop {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("bmpStop", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap bmpUp {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("bmpUp", resourceCulture))); }
        }
    }
}
