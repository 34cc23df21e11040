/*
 * Keeps the settings of a clock play item and draws it into a device context in one of three modes
 * chosen by ShowMode: an analog dial, lines of digital date and time text, or a countdown to a set
 * day and time. Tick runs repeatedly; once at least a second has passed since TimeSet it stamps
 * TimeSet with the current time, picks the time to show (corrected, shifted by TimerOffset hours,
 * or plain) and calls SaveImage. DrawItem goes through DrawClock, which clears the background and
 * hands a Graphics object to the drawer for the current mode. Colours are stored as Color
 * properties marked XmlIgnore and saved through paired string attributes in HTML colour form, and
 * the font setters can also set the matching text colour. The TwelveHour and DispPm setters clear
 * each other, so whichever is set true last wins.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Drawing.Drawing2D;
using System.Text;


namespace CallaFen
{
    /// <summary>时钟播放节目</summary>
public class TimerItem : PlayItem
{
    #region 私有成员变量
    
    /// <summary>
    /// Hour-mark style, compared in DrawAClock against the circle, rectangle and number values; any
    /// other value draws no hour marks.
    /// </summary>
    private string _HrStyle;
    private string _MinStyle;
    /// <summary>
    /// Selects 4 or 12 hour marks in DrawAClock; any other value gives no hour marks, so all 60
    /// dial positions are drawn as minute marks.
    /// </summary>
    private string _MarksNum;
    private bool _ShowDate;
    private bool _DispMin;                // 分
    private bool _DispSec;                // 秒
    /// <summary>
    /// In DrawDClock this chooses between ":" separators and the 时/分/秒 suffixes.
    /// </summary>
    private bool _isNormalTimeFormat;     //是否采用标准时间显示格式(冒号分隔)
    private bool _DispWk;                 // 星期
    
    /// <summary>
    /// The time that is actually drawn; Tick sets it from TimeSet plus a correction or an hour
    /// offset.
    /// </summary>
    private DateTime showtime;
    /// <summary>
    /// Starts at today's midnight, so the first Tick after construction is already more than a
    /// second past it and redraws at once. DrawCClock also measures the countdown from this value.
    /// </summary>
    private DateTime _TimeSet;            // 上一次显示的时间――当日期发生变化时，需要改动图片内容
    /// <summary>
    /// Added to the time in Tick only when the digital auto-correction branch is not taken.
    /// </summary>
    private int _TimerOffset;		  // 时间偏移(单位：小时）
    
    /// <summary>
    /// The mark sizes are kept as strings and parsed with float.Parse on every analog draw, so a
    /// value that is not a number makes that draw throw.
    /// </summary>
    private string _HrXSize;              // 时针点阵 横向大小 域
    private string _MinXSize;             // 分针点阵 横向大小 域
    private Color _colHr;  // 时针颜色
    private Color _colHrHand;  // 时针自己的颜色
    private Color _colMin;  // 分针颜色
    private Color _colMinHand;  // 分针颜色
    private Color _colSecHand;  // 秒针颜色
    
    private string _CaptionFont;          // 时钟标题 使用的字体
    private string _DateFont;             // 日期信息 使用的字体
    private string _ClockFont;
    private string _WeekFont;             // 星期信息 使用的字体
    
    private DateTime _DjsDate;
    private string _Caption;
    /// <summary>
    /// Compared in DrawClock against the angle, digital and countdown values; with any other value
    /// the area is only cleared.
    /// </summary>
    private string _ShowMode;
    private bool _SingleLine;
    /// <summary>
    /// In DrawDClock, true selects the "HH"/"%H" hour patterns and false selects "hh"/"%h" and
    /// allows the AM/PM designator.
    /// </summary>
    private bool _TelveHour;
    private bool _Year2char;              // 年份采用两位  
    /// <summary>
    /// Also selects the two-digit or the one-digit hour pattern in DrawDClock; minutes and seconds
    /// are two digits either way.
    /// </summary>
    private bool _Disp0;                  // “月” “日” 采用两位    变更原因：提供两位数数字的显示方式 阵列    
    private bool _DispYear;               // 年
    private bool _DispMon;                // 月
    private bool _DispDay;                // 日
    private bool _DispCYear;              // 农历年
    private bool _DispCMon;               // 农历月
    private bool _DispCDay;               // 农历日
    private bool _DispHr;                 // 小时
    private bool _DispPm;                 // 上午 下午
    /// <summary>
    /// Read only by the analog drawer; the digital drawer uses DispCYear, DispCMon and DispCDay for
    /// lunar text instead.
    /// </summary>
    private bool _ShowCDate;              // 是否阴历显示
    private string _HrYSize;              // 时针点阵 纵向大小 域
    private string _MinYSize;             // 分针点阵 纵向大小 域
    private string _ClockStyle;
    
    private string _DjsFont;
    private Color _DjsFontColor;
    private string _HrMkFont;
    /// <summary>
    /// When true, DrawCClock shows every part of the countdown as an absolute value, so a passed
    /// target shows no minus sign.
    /// </summary>
    private bool _NoMinus;
    
    #endregion
    #region 构造
    
    /// <summary>
    /// Fills in every default; the font colours are set only at the end, through the chained
    /// assignment.
    /// </summary>
    public TimerItem()
    {
        _HrStyle = ZjStr.str_Timer_Circle;
        _MinStyle = ZjStr.str_Timer_Circle;
        _MarksNum = ZjStr.str_TimerMarks_NumAll;
        _DispMin = true;
        _DispSec = true;
        _isNormalTimeFormat = true;
        showtime = DateTime.Now;
        // Midnight today rather than now, so the first Tick is sure to pass the one-second check.
        _TimeSet = DateTime.Today;
        _HrXSize = "5";
        _MinXSize = "2";
        _colHr = Color.Lime;
        _colHrHand = Color.LightYellow;
        _colMin = Color.White;
        _colMinHand = Color.Lime;
        _colSecHand = Color.Red;
        _CaptionFont = ZjStr.str_Songti12;
        _DateFont = ZjStr.str_Songti12;
        _ClockFont = ZjStr.str_Songti12;
        _WeekFont = ZjStr.str_Songti8;
        // Assigned to the field, not through DjsDate, so the time of day is kept here; DrawCClock
        // reads only the year, month and day.
        _DjsDate = DateTime.Now.AddYears(1);
        _Caption = "";
        _ShowMode = ZjStr.str_Timer_Angle;
        _TelveHour = true;
        _Disp0 = true;
        _DispYear = true;
        _DispMon = true;
        _DispDay = true;
        _DispHr = true;
        _HrYSize = "5";
        _MinYSize = "3";
        _ClockStyle = ZjStr.str_Timer_Circle;
        _DjsFont = ZjStr.str_Songti12;
    		_DjsFontColor = Color.Red;
        _HrMkFont = "Arial,10"; 
        DateTime timeNow = DateTime.Now;
        // Subtracting TimeOfDay leaves the same date at 00:00:00, so the default countdown time of
        // day is midnight.
        _DjsTime = timeNow.Subtract(timeNow.TimeOfDay);
        
        this.Name = ZjStr.str_PT_Shizhong;
        // Sets the same mode as the field assignment above.
        this.ShowMode = ZjStr.str_Timer_Angle;
        this._Left = 0;
        this._Top = 0;
        this._Width = 100;
        this._Height = 100;
        
        // HrMkFontColor is not in this chain; it changes only through the HrMkFont setter, and the
        // constructor assigns _HrMkFont directly.
        this.CaptionFontColor = this.DateFontColor = this.WeekFontColor = this.ClockFontColor = this.DjsFontColor = Color.Red;
    }
    #endregion

    ///  <summary>
    ///  计时方式样式 pub
    ///  变量名称：HrStyle
    ///  作  用：时针样式
    ///  </summary>
    public string HrStyle
    {
        get
        {
            return _HrStyle;
        }
        set
        {
            _HrStyle = value;
        }
    }
    ///  <summary>
    ///  计时方式样式 pub
    ///  变量名称：MinStyle
    ///  作  用：分针样式
    ///  </summary>
    public string MinStyle
    {
        get
        {
            return _MinStyle;
        }
        set
        {
            _MinStyle = value;
        }
    }
    ///  <summary>
    ///  时钟参数,时钟刻度参数 pub
    ///  变量名称：MarksNum
    ///  作  用：刻度数量
    ///  </summary>
    public string MarksNum
    {
        get
        {
            return _MarksNum;
        }
        set
        {
            _MarksNum = value;
        }
    }
    ///  <summary>
    ///  时钟参数,是否显示日期 pub
    ///  变量名称：ShowDate
    ///  作  用：是否显示日期
    ///  </summary>
    public bool ShowDate
    {
        get
        {
            return _ShowDate;
        }
        set
        {
            _ShowDate = value;
        }
    }
    ///  <summary>
    ///  时钟参数,DispMin pub
    ///  变量名称：DispMin
    ///  作  用：DispMin
    ///  </summary>
    public bool DispMin
    {
        get
        {
            return _DispMin;
        }
        set
        {
            _DispMin = value;
        }
    }
    ///  <summary>
    ///  时钟参数,DispSec pub
    ///  变量名称：DispSec
    ///  作  用：DispSec
    ///  </summary>
    public bool DispSec
    {
        get
        {
            return _DispSec;
        }
        set
        {
            _DispSec = value;
        }
    }
    ///  <summary>
    ///  时钟参数 pub
    ///  变量名称：IsNormalTimeFormat
    ///  作  用：是否采用冒号分隔的标准时间格式
    ///  </summary>
    public bool IsNormalTimeFormat
    {
        get
        {
            return _isNormalTimeFormat;
        }
        set
        {
            _isNormalTimeFormat = value;
        }
    }
    ///  <summary>
    ///  时钟参数,DispWk pub
    ///  变量名称：DispWk
    ///  作  用：DispWk
    ///  </summary>
    public bool DispWk
    {
        get
        {
            return _DispWk;
        }
        set
        {
            _DispWk = value;
        }
    }
    
	///  <summary>
    ///  本条显示的时间 pub
    ///  变量名称：TimeSet
    ///  作  用：上一次显示的时间――当日期发生变化时，需要改动图片内容
    ///  </summary>
    [XmlIgnore]
    public DateTime TimeSet
    {
        // Tick writes this value once a second, and DrawCClock reads it, so the countdown uses the
        // raw current time without TimerOffset or the auto-correction.
        get
        {
            return _TimeSet;
        }
        set
        {
            _TimeSet = value;
        }
    }
    
	///  <summary>
    ///  时差,单位：小时
    ///  </summary>
    public int TimerOffset
    {
      // Whole hours added to the current time in Tick, e.g. 8 shows 02:00 when the local time is
      // 18:00.
      get{
        return _TimerOffset;
      }
      set{
        _TimerOffset = value;
      }
    }
    
    ///  <summary>
    ///  时钟参数 pub
    ///  变量名称：HrXSize
    ///  作  用：时针点阵 横向大小 域
    ///  </summary>
    public string HrXSize
    {
        get
        {
            return _HrXSize;
        }
        set
        {
            _HrXSize = value;
        }
    }
    ///  <summary>
    ///  时钟参数 pub
    ///  变量名称：MinXSize
    ///  作  用：分针点阵 横向大小 域
    ///  </summary>
    public string MinXSize
    {
        get
        {
            return _MinXSize;
        }
        set
        {
            _MinXSize = value;
        }
    }
    ///  <summary>
    ///  颜色 pub
    ///  变量名称：colHr
    ///  作  用：时针颜色
    ///  </summary>
    [XmlIgnore]
    public Color colHr
    {
        // Fills the hour marks; the hands use colHrHand, colMinHand and colSecHand instead.
        get
        {
            return _colHr;
        }
        set
        {
            _colHr = value;
        }
    }
    
    /// <summary>
    /// Saved as an HTML colour string; ToHtml drops alpha, so a half-transparent red comes back
    /// from FromHtml fully opaque.
    /// </summary>
    [XmlAttribute ("colHr")]
    public string colHr_str
    {
        get
        {
            return ColorTranslator.ToHtml(_colHr);
        }
        set
        {
            _colHr = ColorTranslator.FromHtml(value);
        }
    }
    ///  <summary>
    ///  颜色 pub
    ///  变量名称：colHrHand
    ///  作  用：时针自己的颜色
    ///  </summary>
    [XmlIgnore]
    public Color colHrHand
    {
        get
        {
            return _colHrHand;
        }
        set
        {
            _colHrHand = value;
        }
    }
    
    [XmlAttribute ("colHrHand")]
    public string colHrHand_str
    {
        get
        {
            return ColorTranslator.ToHtml(_colHrHand);
        }
        set
        {
            _colHrHand = ColorTranslator.FromHtml(value);
        }
    }
    ///  <summary>
    ///  颜色 pub
    ///  变量名称：colMin
    ///  作  用：分针颜色
    ///  </summary>
    [XmlIgnore]
    public Color colMin
    {
        get
        {
            return _colMin;
        }
        set
        {
            _colMin = value;
        }
    }
    
    [XmlAttribute ("colMin")]
    public string colMin_str
    {
        get
        {
            return ColorTranslator.ToHtml(_colMin);
        }
        set
        {
            _colMin = ColorTranslator.FromHtml(value);
        }
    }
    ///  <summary>
    ///  颜色 pub
    ///  变量名称：colMinHand
    ///  作  用：分针颜色
    ///  </summary>
    [XmlIgnore]
    public Color colMinHand
    {
        get
        {
            return _colMinHand;
        }
        set
        {
            _colMinHand = value;
        }
    }
    
    [XmlAttribute ("colMinHand")]
    public string colMinHand_str
    {
        get
        {
            return ColorTranslator.ToHtml(_colMinHand);
        }
        set
        {
            _colMinHand = ColorTranslator.FromHtml(value);
        }
    }
    ///  <summary>
    ///  颜色 pub
    ///  变量名称：colSecHand
    ///  作  用：秒针颜色
    ///  </summary>
    [XmlIgnore]
    public Color colSecHand
    {
        get
        {
            return _colSecHand;
        }
        set
        {
            _colSecHand = value;
        }
    }
    
    [XmlAttribute ("colSecHand")]
    public string colSecHand_str
    {
        get
        {
            return ColorTranslator.ToHtml(_colSecHand);
        }
        set
        {
            _colSecHand = ColorTranslator.FromHtml(value);
        }
    }
    ///  <summary>
    ///  字体 pub
    ///  变量名称：CaptionFont
    ///  作  用：时钟标题 使用的字体
    ///  </summary>
    public string CaptionFont
    {
        get
        {
            return _CaptionFont;
        }
        set
        {
            _CaptionFont = value;
            // A font string that names a color also sets this color. XML attributes are read
            // before elements, so a font string without one leaves the saved color attribute.
            if (_CaptionFont.Split(',').Length > 2) CaptionFontColor = BindItem.GetFontColor(_CaptionFont);
        }
    }
    
    [XmlIgnore]
    public Color CaptionFontColor{get;set;}
    
    [XmlAttribute ("CaptionFontColor")]
    public string CaptionFontColor_str
    {
        get
        {
            return ColorTranslator.ToHtml(CaptionFontColor);
        }
        set
        {
            CaptionFontColor = ColorTranslator.FromHtml(value);
        }
    }
    
    ///  <summary>
    ///  字体 pub
    ///  变量名称：DateFont
    ///  作  用：日期信息 使用的字体
    ///  </summary>
    public string DateFont
    {
        get
        {
            return _DateFont;
        }
        set
        {
            _DateFont = value;
            // Same rule as CaptionFont: the colour is taken from the string only when it has at
            // least three comma-separated parts.
            if (_DateFont.Split(',').Length > 2) DateFontColor = BindItem.GetFontColor(_DateFont);
        }
    }
    
    [XmlIgnore]
    public Color DateFontColor{get;set;}
    
    [XmlAttribute ("DateFontColor")]
    public string DateFontColor_str
    {
        get
        {
            return ColorTranslator.ToHtml(DateFontColor);
        }
        set
        {
            DateFontColor = ColorTranslator.FromHtml(value);
        }
    }
    
	///  <summary>
    ///  字体
    ///  </summary>
    public string ClockFont
    {
        get
        {
            return _ClockFont;
        }
        set
        {
            _ClockFont = value;
            // DrawDClock takes its text colour from this font string through GetFontColor, not
            // from ClockFontColor.
            if (_ClockFont.Split(',').Length > 2) ClockFontColor = BindItem.GetFontColor(_ClockFont);
        }
    }
    
    [XmlIgnore]
    public Color ClockFontColor{get;set;}
    
    [XmlAttribute ("ClockFontColor")]
    public string ClockFontColor_str
    {
        get
        {
            return ColorTranslator.ToHtml(ClockFontColor);
        }
        set
        {
            ClockFontColor = ColorTranslator.FromHtml(value);
        }
    }
    
    
    
    ///  <summary>
    ///  字体 pub
    ///  变量名称：WeekFont
    ///  作  用：星期信息 使用的字体
    ///  </summary>
    public string WeekFont
    {
        get
        {
            return _WeekFont;
        }
        set
        {
            _WeekFont = value;
            if (_WeekFont.Split(',').Length > 2) WeekFontColor = BindItem.GetFontColor(_WeekFont);
        }
    }
    
    [XmlIgnore]
    public Color WeekFontColor{get;set;}
    
    [XmlAttribute ("WeekFontColor")]
    public string WeekFontColor_str
    {
        get
        {
            return ColorTranslator.ToHtml(WeekFontColor);
        }
        set
        {
            WeekFontColor = ColorTranslator.FromHtml(value);
        }
    }
    
	///  <summary>
    ///  倒计时时间
    ///  </summary>
    public DateTime DjsDate
    {
        // Holds only a date; see the setter.
        get
        {
            return _DjsDate;
        }
        set
        {
            _DjsDate = value;
            // Drops the time of day, so a value at 15:30 becomes midnight of that day; the
            // countdown's time of day comes from DjsTime.
            _DjsDate -= _DjsDate.TimeOfDay;
        }
    }
    ///  <summary>
    ///  时钟参数 pub
    ///  变量名称：Caption
    ///  作  用：时钟标题
    ///  </summary>
    public string Caption
    {
        get
        {
            return _Caption;
        }
        set
        {
            _Caption = value;
        }
    }
    ///  <summary>
    ///  时钟参数 pub
    ///  变量名称：ShowMode
    ///  作  用：显示模式：角度时钟 数字时钟 倒计时
    ///  </summary>
    public string ShowMode
    {
        get
        {
            return _ShowMode;
        }
        set
        {
            _ShowMode = value;
        }
    }
    ///  <summary>
    ///  时钟参数 pub
    ///  变量名称：SingleLine
    ///  作  用：单行显示
    ///  </summary>
    public bool SingleLine
    {
        get
        {
            return _SingleLine;
        }
        set
        {
            _SingleLine = value;
        }
    }
    ///  <summary>
    ///  时钟参数 pub
    ///  变量名称：TelveHour
    ///  作  用：十二小时制
    ///  </summary>
    public bool TwelveHour
    {
        // Setting true clears DispPm; setting false leaves DispPm unchanged.
        get
        {
            return _TelveHour;
        }
        set
        {
            _TelveHour = value;
            // Keeps TwelveHour and DispPm from both being true; the partner setter does the
            // reverse.
            if(_TelveHour)
                _DispPm = false;
        }
    }
    ///  <summary>
    ///  时钟参数 pub
    ///  变量名称：Year2char
    ///  作  用：两位年
    ///  </summary>
    public bool Year2char
    {
        get
        {
            return _Year2char;
        }
        set
        {
            _Year2char = value;
        }
    }
    ///  <summary>
    ///  时钟参数 pub
    ///  变量名称：Disp0
    ///  作  用：两位数字
    ///  </summary>
    public bool Disp0
    {
        get
        {
            return _Disp0;
        }
        set
        {
            _Disp0 = value;
        }
    }
    ///  <summary>
    ///  时钟参数 pub
    ///  变量名称：DispYear
    ///  作  用：显示年份
    ///  </summary>
    public bool DispYear
    {
        get
        {
            return _DispYear;
        }
        set
        {
            _DispYear = value;
        }
    }
    ///  <summary>
    ///  pub
    ///  变量名称：DispMon
    ///  作  用：显示月份
    ///  </summary>
    public bool DispMon
    {
        get
        {
            return _DispMon;
        }
        set
        {
            _DispMon = value;
        }
    }
    ///  <summary>
    ///  时钟参数 pub
    ///  变量名称：DispDay
    ///  作  用：显示天数
    ///  </summary>
    public bool DispDay
    {
        get
        {
            return _DispDay;
        }
        set
        {
            _DispDay = value;
        }
    }
    ///  <summary>
    ///  时钟参数 pub
    ///  变量名称：DispCYear
    ///  作  用：农历年
    ///  </summary>
    public bool DispCYear
    {
        get
        {
            return _DispCYear;
        }
        set
        {
            _DispCYear = value;
        }
    }
    ///  <summary>
    ///  时钟参数 pub
    ///  变量名称：DispCMon
    ///  作  用：农历月份
    ///  </summary>
    public bool DispCMon
    {
        get
        {
            return _DispCMon;
        }
        set
        {
            _DispCMon = value;
        }
    }
    ///  <summary>
    ///  时钟参数 pub
    ///  变量名称：DispCDay
    ///  作  用：农历天数
    ///  </summary>
    public bool DispCDay
    {
        get
        {
            return _DispCDay;
        }
        set
        {
            _DispCDay = value;
        }
    }
    ///  <summary>
    ///  时钟参数 pub
    ///  变量名称：DispHr
    ///  作  用：显示时钟
    ///  </summary>
    public bool DispHr
    {
        get
        {
            return _DispHr;
        }
        set
        {
            _DispHr = value;
        }
    }
    ///  <summary>
    ///  时钟参数 pub
    ///  变量名称：DispPm
    ///  作  用：上午 下午
    ///  </summary>
    public bool DispPm
    {
        get
        {
            return _DispPm;
        }
        set
        {
            _DispPm = value;
            // Setting DispPm true turns TwelveHour off, so with a serialized file the property
            // read last decides the pair.
            if(_DispPm)
                _TelveHour = false;
        }
    }
    ///  <summary>
    ///  时钟参数 pub
    ///  变量名称：ShowCDate
    ///  作  用：是否阴历显示
    ///  </summary>
    public bool ShowCDate
    {
        get
        {
            return _ShowCDate;
        }
        set
        {
            _ShowCDate = value;
        }
    }
    ///  <summary>
    ///  时钟参数 pub
    ///  变量名称：HrYSize
    ///  作  用：时针点阵 纵向大小 域
    ///  </summary>
    public string HrYSize
    {
        get
        {
            return _HrYSize;
        }
        set
        {
            _HrYSize = value;
        }
    }
    ///  <summary>
    ///  时钟参数 pub
    ///  变量名称：MinYSize
    ///  作  用：分针点阵 纵向大小 域
    ///  </summary>
    public string MinYSize
    {
        get
        {
            return _MinYSize;
        }
        set
        {
            _MinYSize = value;
        }
    }
    ///  <summary>
    ///  计时方式样式 pub
    ///  变量名称：ClockStyle
    ///  作  用：时钟样式
    ///  </summary>
    public string ClockStyle
    {
        get
        {
            return _ClockStyle;
        }
        set
        {
            _ClockStyle = value;
        }
    }
    ///  <summary>
    ///  倒计时设置
    ///  变量名称：DjsFont
    ///  作  用：倒计时数字字体
    ///  </summary>
    public string DjsFont
    {
        get
        {
            return _DjsFont;
        }
        set
        {
            _DjsFont = value;
            // DrawCClock colours the countdown with GetFontColor of this string, not with
            // DjsFontColor.
            if (_DjsFont.Split(',').Length > 2) DjsFontColor = BindItem.GetFontColor(_DjsFont);
        }
    }
    [XmlIgnore]
    public Color DjsFontColor{
  		get{
  			return _DjsFontColor;
  		}
  		set{
  			_DjsFontColor = value;
  		}
  	}
  	[XmlAttribute("DjsFontColor")]
    public string DjsFontColor_str
    {
        get
        {
            return ColorTranslator.ToHtml(_DjsFontColor);
        }
        set
        {
            _DjsFontColor = ColorTranslator.FromHtml(value);
        }
    }
  	/// <summary>
    /// 数字字体
    /// 变量名称：HrMkFont
    /// 作    用：表盘数字字体
    /// </summary>
    public string HrMkFont
    {
        get
        {
            return _HrMkFont;
        }
        set
        {
            _HrMkFont = value;
            // Unlike the other font setters, this one calls GetFontColor for any string, even one
            // with only a name and a size such as the default.
            HrMkFontColor = BindItem.GetFontColor(_HrMkFont);
        }
    }
    
    [XmlIgnore]
    public Color HrMkFontColor{get;set;}
    
    [XmlAttribute ("HrMkFontColor")]
    public string HrMkFontColor_str
    {
        get
        {
            return ColorTranslator.ToHtml(HrMkFontColor);
        }
        set
        {
            HrMkFontColor = ColorTranslator.FromHtml(value);
        }
    }
  	/// <summary>
    /// 倒计时不显示负号
    /// 变量名称：NoMinus
    /// 作    用：倒计时数值取绝对值
    /// </summary>
    public bool NoMinus
    {
        get
        {
            return _NoMinus;
        }
        set
        {
            _NoMinus = value;
        }
    }
    /// <summary>
    /// 倒计时时间
    /// 变量名称：DjsTime
    /// 作    用：倒计时时间
    /// </summary>
    [XmlIgnore]
    public DateTime DjsTime
    {
        // Only Hour, Minute and Second are used, in DrawCClock; XmlIgnore means it is not saved,
        // so after loading it keeps the constructor's midnight.
        get
        {
            return _DjsTime;
        }
        set
        {
            _DjsTime = value;
        }
    }
    private DateTime _DjsTime;

    //自动校正时间
    public bool zzsj { get; set; }
    /// <summary>
    /// GetZzTime adds zzTime minus twTime to the current time, e.g. twTime 10:00:00 and zzTime
    /// 10:00:30 make the digital clock show 30 seconds ahead.
    /// </summary>
    public DateTime twTime { get; set; }
    public DateTime zzTime { get; set; }
    public bool zzCountdown { get; set; }

    #region 处理时钟过程
    /// <summary>
    /// Called repeatedly; redraws at most once per second and also decides the item's play state.
    /// </summary>
    public override void Tick()
    {
        DateTime nowT = DateTime.Now;
        // DateTime ticks are 100 ns, so 10,000,000 ticks is one second; calls that come sooner
        // skip the redraw.
        if (nowT.Ticks - TimeSet.Ticks >= (long)10000000) //一秒钟改变一次
        {
            // TimeSet is updated first, so the offset branch below shifts the new time.
            TimeSet = nowT;
            //自动校正时间            
            if (ShowMode == ZjStr.str_Timer_Digital && zzsj)
            {
                // The correction applies only in digital mode with zzsj set, and then TimerOffset
                // is ignored.
                showtime = GetZzTime();
            }
            else if(TimerOffset!=0)//时钟视频录制使用
            {
                showtime = TimeSet.AddHours(TimerOffset);
            }
            else{
                showtime = TimeSet;
            }

            // Called once for each change of second, after showtime is set.
            SaveImage();
        }

        //当为唯一播放节目并等待完成时, 计数达到900次后置为空闲
        if (GetParent().Items.Count == 1 && GetParent().WaitComplete)
        {
            // Postfix increment compares the old value, so starting from 0 the item goes idle on
            // the 901st call here, when the counter reads 900.
            if (stay_time++ >= 15 * 60)
            {
                // Resetting the counter lets the next 900-call period start from zero.
                state = BindItem.State.Idle;
                stay_time = 0;
            }
        }
        else
            state = BindItem.State.Idle;

    }
    #endregion

    private void DrawClock(GDIDC dc)
    {
        // While the parent's player is playing, the background is the colour key when transparent,
        // or BgColor otherwise.
        if (Parent != null && Parent.GetPlayer().Playing)
        {
            if (Transparent)
            {
                dc.Clear(color_key);
            }
            else
            {
                dc.Clear(BgColor);
            }
        }
        else
        {
            // When not playing, the area is cleared to the opaque ARGB value 255, 2, 2, 2.
            dc.Clear(Color.FromArgb(255, 2, 2, 2));
        }
        
        // One Graphics object over the DC handle is shared by the mode drawer and disposed after
        // it returns.
        Graphics g = Graphics.FromHdc(dc.hDC);
        g.SmoothingMode = SmoothingMode.AntiAlias;
        if (_ShowMode == ZjStr.str_Timer_Angle)//角度
        {
            DrawAClock(g);            
        }
      else if (_ShowMode == ZjStr.str_Timer_Digital)//数字
        {
            DrawDClock(g);
        }
      else if (_ShowMode == ZjStr.str_Timer_Countdown)
        {
          DrawCClock(g);
        }
        
        //释放资源
        g.Dispose();
    }
    ///  <summary>
    ///  绘制时钟
    ///  函数名称：DrawAClock
    ///  作  用：绘制时钟
    ///  参  数：g 图形
    ///  </summary>
    private void DrawAClock(Graphics g)
    {
      // Draws 60 dial marks, the caption, date and weekday text, then the hour, minute and second
      // hands with their hubs.
      float tmDeg, minDeg, secDeg;
      
      Pen hPen = new Pen(colHr);
      SolidBrush hBrush = new SolidBrush(colHr);
      
      float a, b;
      // Circle and square dials use equal radii of 0.9 times half the smaller side, e.g. 100×80
      // gives a = b = 36; the other styles use separate half-width and half-height radii.
      if (ClockStyle == ZjStr.str_Timer_Circle || ClockStyle == ZjStr.str_Timer_Square)
      {
          if (Width >= Height)
              a = b = Height / 2 * 0.9f;
          else
              a = b = Width / 2 * 0.9f;
      }
      else
      {
          a = Width / 2 * 0.9f;
          b = Height / 2 * 0.9f;
      }
      
      float x0, y0;
      // Centre of the item area; all marks and hands are placed relative to it.
      x0 = Width / 2;
      y0 = Height / 2;
      
      float sinL, cosL, tanL, ctL;
      
      // Zero means no hour marks; the check below uses hrCount > 0 before dividing 60 by it.
      byte hrCount = 0;
      if (MarksNum == ZjStr.str_TimerMarks_Num4)
      {
          hrCount = 4;
      }
      else if (MarksNum == ZjStr.str_TimerMarks_NumAll)
      {
          hrCount = 12;
      }
      
      float x, y;
      float angle;
	    float sinR;
      float cosR;
      // Hour marks use the hour sizes and every other position uses the minute sizes.
      float xSize = float.Parse(_HrXSize);
      float ySize = float.Parse(_HrYSize);
      float mxSize = float.Parse(_MinXSize);
      float mySize = float.Parse(_MinYSize);
      
      byte i;
      float jAngle, jiAngle, jiTan, jiCot;
      
      
      // One pass per minute position, 6 degrees apart.
      for (i = 0; i < 60; i++)
      {
          // Maths angle counter-clockwise from 3 o'clock: i = 0 gives 90 degrees (12 o'clock) and
          // i = 15 gives 0 (3 o'clock). y is subtracted below because screen y grows downward.
          jAngle = -(i * 6 - 90);
          angle = (float)((jAngle / 180) * Math.PI);
          sinL = (float)Math.Sin(angle);
          cosL = (float)Math.Cos(angle);
          
          if (ClockStyle == ZjStr.str_Timer_Circle)
          {
              x = (float)(x0 + a * cosL);
              y = (float)(y0 - b * sinL);
          }
          else if (ClockStyle == ZjStr.str_Timer_Ellipse)
          {
              // The four cardinal points are placed directly; the others use the ray-ellipse
              // intersection, where tan is finite.
              if (i % 15 == 0)
              {
                  x = (float)(x0 + a * cosL);
                  y = (float)(y0 - b * sinL);
              }
              else
              {
                  // The offsets ab/sqrt(b² + a²tan²) and ab/sqrt(b²/tan² + a²) are magnitudes, so
                  // each quarter applies its own signs.
                  tanL = sinL / cosL;
                  if (i < 15)
                  {
                      x = (float)x0 + a * b / (float)Math.Sqrt((double)(b * b + a * a * tanL * tanL));
                      y = (float)y0 - a * b / (float)Math.Sqrt((double)(b * b / tanL / tanL + a * a));
                  }
                  else if (i < 30)
                  {
                      x = (float)x0 + a * b / (float)Math.Sqrt((double)(b * b + a * a * tanL * tanL));
                      y = (float)y0 + a * b / (float)Math.Sqrt((double)(b * b / tanL / tanL + a * a));
                  }
                  else if (i < 45)
                  {
                      x = (float)x0 - a * b / (float)Math.Sqrt((double)(b * b + a * a * tanL * tanL));
                      y = (float)y0 + a * b / (float)Math.Sqrt((double)(b * b / tanL / tanL + a * a));
                  }
                  else
                  {
                      x = (float)x0 - a * b / (float)Math.Sqrt((double)(b * b + a * a * tanL * tanL));
                      y = (float)y0 - a * b / (float)Math.Sqrt((double)(b * b / tanL / tanL + a * a));
                  }
              }
          }
          else
          {
              // Rectangle and square styles: cardinal points sit at the side centres, other marks
              // where the ray from the centre meets the rectangle's edge.
              if (i % 15 == 0)
              {
                  x = (float)(x0 + a * cosL);
                  y = (float)(y0 - b * sinL);
              }
              else
              {
                  // Angle measured clockwise from 12 o'clock, so tan here is the horizontal offset
                  // over the vertical one.
                  jiAngle = i * 6;
                  angle = (jiAngle / 180) * (float)Math.PI;
                  sinR = (float)Math.Sin(angle);
                  cosR = (float)Math.Cos(angle);
                  tanL = sinR / cosR;
                  ctL = cosR / sinR;
                  if (i < 15)
                  {
                      // Picks the side the ray hits: with a = b = 36, i = 10 (60 degrees) gives
                      // b·tan ≈ 62.4 ≥ 36, so the right side at y0 − 36·cot ≈ y0 − 20.8; i = 5
                      // gives 20.8 < 36, so the top side at x0 + 20.8.
                      if (b * tanL >= a)
                      {
                          x = x0 + a;
                          y = y0 - a * ctL;
                      }
                      else
                      {
                          y = y0 - b;
                          x = x0 + b * tanL;
                      }
                  }
                  else if (i < 30)
                  {
                      // Between 3 and 6 o'clock tan is negative, so its negation is compared and
                      // the signs of the offsets flip.
                      if (-(b * tanL) >= a)
                      {
                          x = x0 + a;
                          y = y0 - a * ctL;
                      }
                      else
                      {
                          y = y0 + b;
                          x = x0 - b * tanL;
                      }
                  }
                  else if (i < 45)
                  {
                      if (b * tanL >= a)
                      {
                          x = x0 - a;
                          y = y0 + a * ctL;
                      }
                      else
                      {
                          y = y0 + b;
                          x = x0 - b * tanL;
                      }
                  }
                  else
                  {
                      if (-(b * tanL) >= a)
                      {
                          x = x0 - a;
                          y = y0 + a * ctL;
                      }
                      else
                      {
                          y = y0 - b;
                          x = x0 + b * tanL;
                      }
                  }
              }
          }
          // Each mark is drawn around the origin after moving to its point, so the transform is
          // reset for every position.
          g.ResetTransform();
          g.TranslateTransform(x, y);
          // Non-cardinal marks on rectangle and square dials are rotated by jAngle; all other
          // marks are rotated by i·6.
          if ((ClockStyle == ZjStr.str_Timer_Rect || ClockStyle == ZjStr.str_Timer_Square) && i % 15 != 0)
          {
              g.RotateTransform(jAngle);
          }
          else
          {
              g.RotateTransform((i * 6));
          }
          // With 12 marks every 5th position is an hour mark and with 4 every 15th; the other
          // positions fall through to minute marks.
          if (hrCount > 0 && (i % (60 / hrCount) == 0))//时针，水平刻度
          {
              hBrush.Color = colHr;
              
              RectangleF rect = new RectangleF(-xSize / 2, -ySize / 2, xSize, ySize);
              if (_HrStyle == ZjStr.str_Timer_Circle)
              {
                  g.FillEllipse(hBrush, rect);
              }
              else if (_HrStyle == ZjStr.str_Timer_Rect)
              {
                  g.FillRectangle(hBrush, rect);
              }
                  else if (_HrStyle == ZjStr.str_Timer_Number)
                  {
                      // Position divided by five gives the hour, with position 0 shown as 12, e.g.
                      // i = 15 gives 3.
                      int hr = i/5;
                      if (hr == 0)
                      {
                          hr = 12;
                      }
                          // Re-translates without rotation so the number is drawn upright, centred
                          // in the mark rectangle.
                          g.ResetTransform();
                          g.TranslateTransform(x, y);
                          StringFormat fmt = new StringFormat();
                          fmt.Alignment = StringAlignment.Center;
                          fmt.LineAlignment = StringAlignment.Center;  
                          hBrush.Color = HrMkFontColor;
                          g.DrawString(hr.ToString(), BindItem.GetFont(HrMkFont), hBrush, rect, fmt);
                  }
          }
          else
          {
              // Minute style values other than circle or rectangle draw nothing at these
              // positions.
              hBrush.Color = colMin;
              RectangleF rect = new RectangleF(-mxSize / 2, -mySize / 2, mxSize, mySize);
              if (_MinStyle == ZjStr.str_Timer_Circle)
              {
                  g.FillEllipse(hBrush, rect);
              }
              else if (_MinStyle == ZjStr.str_Timer_Rect)
              {
                  g.FillRectangle(hBrush, rect);
              }
          }
      }
      
      // Caption is centred horizontally and vertically around a quarter of the height, since cy is
      // y0/2 minus half the text height.
      g.ResetTransform();
      SizeF sf = g.MeasureString(Caption, BindItem.GetFont(CaptionFont));
      float cx = x0 - sf.Width / 2, cy = y0 / 2 - sf.Height / 2;
      hBrush.Color = CaptionFontColor;
      g.DrawString(Caption, BindItem.GetFont(CaptionFont), hBrush, new PointF(cx, cy));
      
      
      // Date text is the Gregorian date, followed on new lines by the lunar year and date when
      // ShowCDate is set.
      string ood = "";
      if (ShowDate)
          ood += showtime.ToString(ZjStr.str_DateFormat);
      
      if (ShowCDate)
      {
          if (ood.Length > 0)
              ood += "\n";
          
          ChineseCalendar nd = new ChineseCalendar();
          nd.setGregorian(showtime.Year, showtime.Month, showtime.Day);
          
          ood = ood + nd.getChineseYearString() + "\n" + nd.getChineseDateString();
      }
      
      string wk = "";
      if (DispWk)
      {
          // Full weekday name in the current culture.
          wk = showtime.ToString("dddd");
      }
      
      float dH1 = 0, dH2 = 0, dW1 = 0, dW2 = 0;
      if (ood.Length > 0)
      {
          sf = TextRenderer.MeasureText(ood, BindItem.GetFont(DateFont));
          dH1 = sf.Height;
          dW1 = sf.Width;
      }
      if (wk.Length > 0)
      {
          sf = TextRenderer.MeasureText(wk, BindItem.GetFont(WeekFont));
          dH2 = sf.Height;
          dW2 = sf.Width;
      }
      
      // The date block is centred around three quarters of the height (y0 + y0/2).
      if (ood.Length > 0)
      {
          cx = x0 - dW1 / 2;
          cy = y0 + y0 / 2 - dH1 / 2;
          TextFormatFlags fg = TextFormatFlags.HorizontalCenter;
          TextRenderer.DrawText(g, ood, BindItem.GetFont(DateFont), new Rectangle((int)cx, (int)cy, (int)dW1, (int)dH1), DateFontColor, fg);
      }
      
      if (wk.Length > 0)
      {
          cx = x0 - dW2 / 2;
          // The weekday starts right under the date block; with no date dH1 is 0 and it starts at
          // three quarters of the height.
          cy = y0 + y0 / 2 + dH1 / 2;
          TextFormatFlags fg = TextFormatFlags.HorizontalCenter;
          TextRenderer.DrawText(g, wk, BindItem.GetFont(WeekFont), new Rectangle((int)cx, (int)cy, (int)dW2, (int)dH2), WeekFontColor, fg);
      }
#region
      DateTime n = this.showtime;
      // The hour hand moves 0.5 degrees per minute, e.g. 3:30 gives (180 + 30)/12·6 = 105.
      tmDeg = (((n.Hour % 12) * 60 + n.Minute) / 12.0f) * 6.0f;
      // The minute hand moves 6 degrees per minute plus 0.1 per second, e.g. 30 min 15 s gives
      // 181.5.
      minDeg = ((n.Minute * 60 + n.Second) / 60.0f) * 6.0f;
      secDeg = n.Second * 6.0f;
      
      //指针
      float s_r = x0 < y0 ? x0 : y0;
      float hour = s_r * 0.8f;
      float min = hour * 0.8f;
      
      //画时针轴
      hBrush.Color = colHrHand;
      g.TranslateTransform(x0, y0);
      // Hub size scales with y0, not s_r, so on a wide, short area it stays small.
      g.FillEllipse(hBrush, -y0 * 0.05f, -y0 * 0.05f, y0 * 0.1f, y0 * 0.1f);
      
      //画时针
      g.ResetTransform();
      g.TranslateTransform(x0, y0);
      hPen.Color = colHrHand;
      hPen.Width = 4.0f;
      // Rotation turns clockwise from the straight-up line drawn next, so 0 degrees points to 12
      // o'clock.
      g.RotateTransform(tmDeg);
      g.DrawLine(hPen, new PointF(0, -y0 * 0.07f), new PointF(0, -1 * (min / 1.25f)));
      
      //画分针
      g.ResetTransform();
      g.TranslateTransform(x0, y0);
      hPen.Width = 2.0f;
      hPen.Color = colMinHand;
      g.RotateTransform(minDeg);
      g.DrawLine(hPen, new PointF(0, -y0 * 0.07f), new PointF(0, -1 * (hour / 1.25f)));
      
      //画秒针
      g.ResetTransform();
      g.TranslateTransform(x0, y0);
      hPen.Width = 1.0f;
      // The second hand starts at (0, 10), a short tail on the opposite side of the centre.
      hPen.StartCap = LineCap.DiamondAnchor;
      hPen.EndCap = LineCap.NoAnchor;
      g.RotateTransform(secDeg);
      hPen.Color = colSecHand;
      g.DrawLine(hPen, new PointF(0.0f, 10.0f), new PointF(0, -1 * (s_r / 1.25f)));
      
      //画秒针轴
      g.ResetTransform();
      hBrush.Color = colSecHand;
      g.TranslateTransform(x0, y0);
      g.FillEllipse(hBrush, -y0 * 0.02f, -y0 * 0.02f, y0 * 0.04f, y0 * 0.04f);
      g.ResetTransform();
#endregion
    }
    
    ///  <summary>
    ///  绘制数字时钟
    ///  函数名称：DrawDClock
    ///  作  用：绘制数字时钟
    ///  参  数：g 图形
    ///  </summary>
    private void DrawDClock(Graphics g)
    {
      // Builds up to four text rows plus an optional caption; c counts the non-empty rows (year,
      // week, flag, hour) for the layout below.
      float x0 = Width / 2f;
      float y0 = Height / 2f;
        
        string title, year, week, hour, flag;
    
        if (Caption.Trim().Equals(string.Empty))
            title = "";
        else
            title = Caption.Trim();
        
        StringBuilder sb = new StringBuilder();
        int c = 0;
        
        sb.Length = 0;
        if (DispYear)
        {
            // The year is four or two digits, followed by the year character.
            if (!Year2char)
                sb.Append(showtime.ToString("yyyy")+ZjStr.str_Nian);
            else
                sb.Append(showtime.ToString("yy")+ZjStr.str_Nian);
        }
        if (!Disp0)
        {
            // "%M" and "%d" force the custom one-digit month and day; a bare "M" or "d" would be
            // read as a standard date pattern.
            if (DispMon) sb.Append(showtime.ToString("%M") + ZjStr.str_Yue);
            
            if (DispDay) sb.Append(showtime.ToString("%d") + ZjStr.str_Ri);
        }
        else
        {
            if (DispMon) sb.Append(showtime.ToString("MM") + ZjStr.str_Yue);
            
            if (DispDay) sb.Append(showtime.ToString("dd") + ZjStr.str_Ri);
        }
        if (sb.Length > 0)
        {
            year = sb.ToString();
            c++;
        }
        else
            year = "";
        
        sb.Length = 0;
        // The lunar text goes into week; any of the three flags creates the ChineseCalendar.
        if (DispCYear || DispCMon || DispCDay)
        {
            ChineseCalendar nd = new ChineseCalendar();
            nd.setGregorian(showtime.Year, showtime.Month, showtime.Day);
            if (DispCYear)
            {
                sb.Append(nd.getChineseYearString());
            }
            if (DispCMon)
            {
                sb.Append(nd.getChineseMonString());
            }
            if (DispCDay)
            {
                sb.Append(nd.getChineseDayString());
            }
        }
        
        
        if (sb.Length > 0)
        {
            week = sb.ToString();
            c++;
        }
        else
            week = "";
        
        sb.Length = 0;
        // The weekday goes into flag.
        if (DispWk)
            sb.Append(showtime.ToString("dddd"));
        if (sb.Length > 0)
        {
            flag = sb.ToString();
            c++;
        }
        else
            flag = "";
        
        sb.Length = 0;
        // AM/PM designator only when DispPm is on and TwelveHour is off.
        if (DispPm && (!TwelveHour))
            sb.Append(showtime.ToString("tt"));

        if (DispHr)
        {
            if (Disp0)
            {
            	if(!TwelveHour)
                	sb.Append(showtime.ToString("hh"));
                else
                	sb.Append(showtime.ToString("HH"));
            }
            else
            {
            	if(!TwelveHour)
                	sb.Append(showtime.ToString("%h"));
                else
                	sb.Append(showtime.ToString("%H"));
            }
            
            if (!_isNormalTimeFormat)
            {
                sb.Append("时");
            }
        }
        if (DispMin)
        {
            // Colons appear only between shown parts, e.g. at 14:05:09 with all parts, TwelveHour
            // on and Disp0 on the row is "14:05:09", or "14时05分09秒" when the normal format is off.
            if (_isNormalTimeFormat && DispHr)
            {
                sb.Append(":");
            }
            sb.Append(showtime.ToString("mm"));
            if (!_isNormalTimeFormat)
            {
                sb.Append("分");
            }
        }
        if (DispSec)
        {
            if (_isNormalTimeFormat)
            {
                if (DispHr || DispMin)
                {
                    sb.Append(":");
                }
            }
            sb.Append(showtime.ToString("ss"));
            if (!_isNormalTimeFormat)
            {
                sb.Append("秒");
            }
        }
        
        if (sb.Length > 0)
        {
            hour = sb.ToString();
            c++;
        }
        else
            hour = "";
        
        // Index 0 is the caption, 1–4 the year, week, flag and hour rows; a width of 0 means that
        // row is skipped.
        float W0 = 0f, W1 = 0f, W2 = 0f, W3 = 0f, W4 = 0f, H0 = 0f, H1 = 0f, H2 = 0f, H3 = 0f, H4 = 0f;
        SizeF sf;
        string hr;
        
        hr = "";
        
        if (!title.Equals(string.Empty))
        {
            sf = TextRenderer.MeasureText(title, BindItem.GetFont(CaptionFont));
            W0 = sf.Width;
            H0 = sf.Height;
        }
        
        if (!year.Equals(string.Empty))
        {
            if (SingleLine)
            {
                // On one line the parts are joined, each with a leading space, and measured once
                // later.
                hr = " " + year;
            }
            else
            {
                sf = TextRenderer.MeasureText(year, BindItem.GetFont(ClockFont));
                W1 = sf.Width;
                H1 = sf.Height;
            }
        }
        if (!week.Equals(string.Empty))
        {
            if (SingleLine)
            {
                hr = hr + " " + week;
            }
            else
            {
                sf = TextRenderer.MeasureText(week, BindItem.GetFont(ClockFont));
                W2 = sf.Width;
                H2 = sf.Height;
            }
        }
        if (!flag.Equals(string.Empty))
        {
            if (SingleLine)
            {
                hr = hr + " " + flag;
            }
            else
            {
                sf = TextRenderer.MeasureText(flag, BindItem.GetFont(ClockFont));
                W3 = sf.Width;
                H3 = sf.Height;
            }
        }
        if (!hour.Equals(string.Empty))
        {
            if (SingleLine)
            {
                hr = hr + " " + hour;
            }
            else
            {
                sf = TextRenderer.MeasureText(hour, BindItem.GetFont(ClockFont));
                W4 = sf.Width;
                H4 = sf.Height;
            }
        }
        
        float cx, cy, rh;
        TextFormatFlags fg = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
        
        // Caption and joined text sit side by side, centred as a pair, pushed to 0 when wider or
        // taller than the area, both as high as the taller of the two.
        if (SingleLine)
        {
            sf = TextRenderer.MeasureText(hr, BindItem.GetFont(ClockFont));
            W1 = sf.Width;
            H1 = sf.Height;
            cx = x0 - (W1 + W0) / 2;
            rh = System.Math.Max(H0, H1);
            cy = y0 - rh / 2;
            if (cx < 0)
                cx = 0;
            if (cy < 0)
                cy = 0;
            TextRenderer.DrawText(g, title, BindItem.GetFont(CaptionFont), new Rectangle((int)cx, (int)cy, (int)W0, (int)rh), CaptionFontColor, fg);
            TextRenderer.DrawText(g, hr, BindItem.GetFont(ClockFont), new Rectangle((int)(cx + W0), (int)cy, (int)W1, (int)rh), BindItem.GetFontColor(ClockFont), fg);
        }
        else
        {
            // Multi-line: the height is split into c + 1 equal bands with a caption, or c bands
            // without, and each shown row is centred in the next band. E.g. Height 100 with
            // caption, year and hour: bands of 33.3, caption at 0, year at 33.3, hour at 66.7.
            float ph = 0f;
            float pn = 0f;
            if (W0 > 0)
            {
                cx = x0 - W0 / 2;
                rh = Height / ((float)c + 1);
                cy = (rh - H0) / 2;
                pn = rh;
                TextRenderer.DrawText(g, title, BindItem.GetFont(CaptionFont), new Rectangle((int)cx, (int)cy, (int)W0, (int)H0), CaptionFontColor, fg);
            }
            else
            {
                // With no caption and c = 0 the float division gives infinity without throwing,
                // and no row is drawn.
                rh = Height / (float)c;
            }
            if (W1 > 0)
            {
                cx = x0 - W1 / 2;
                cy = pn + (rh - H1) / 2;
                pn += rh;
                TextRenderer.DrawText(g, year, BindItem.GetFont(ClockFont), new Rectangle((int)cx, (int)cy, (int)W1, (int)H1), BindItem.GetFontColor(ClockFont), fg);
            }
            if (W2 > 0)
            {
                cx = x0 - W2 / 2;
                cy = pn + (rh - H2) / 2;
                pn += rh;
                TextRenderer.DrawText(g, week, BindItem.GetFont(ClockFont), new Rectangle((int)cx, (int)cy, (int)W2, (int)H2), BindItem.GetFontColor(ClockFont), fg);
            }
            if (W3 > 0)
            {
                cx = x0 - W3 / 2;
                cy = pn + (rh - H3) / 2;
                pn += rh;
                TextRenderer.DrawText(g, flag, BindItem.GetFont(ClockFont), new Rectangle((int)cx, (int)cy, (int)W3, (int)H3), BindItem.GetFontColor(ClockFont), fg);
            }
            if (W4 > 0)
            {
                cx = x0 - W4 / 2;
                cy = pn + (rh - H4) / 2;
                pn += rh;
                TextRenderer.DrawText(g, hour, BindItem.GetFont(ClockFont), new Rectangle((int)cx, (int)cy, (int)W4, (int)H4), BindItem.GetFontColor(ClockFont), fg);
            }
        }
        
    }
    ///  <summary>
    ///  绘制数字倒计时时钟
    ///  函数名称：DrawCClock
    ///  作  用：绘制时钟
    ///  参  数：g 图形
    ///  </summary>
    private void DrawCClock(Graphics g)
    {
      // Countdown text from the difference between the target and TimeSet, laid out with the
      // caption.
      float x0 = Width / 2f;
      float y0 = Height / 2f;
        
        // Target moment: the date of DjsDate with the time of day of DjsTime.
        DateTime dt = new DateTime(DjsDate.Year, DjsDate.Month, DjsDate.Day, DjsTime.Hour, DjsTime.Minute, DjsTime.Second);
        
        // Positive while the target is ahead and negative after it.
        TimeSpan ts = dt - TimeSet;
        
        string str = "";
        // Zero parts are left out, and once a part is written the later parts are absolute, so
        // only the first one can carry a minus sign. E.g. 1 day 2 h 3 min late gives -1 days, 2
        // hours and 3 minutes, with no seconds part.
        int k = NoMinus?System.Math.Abs(ts.Days):ts.Days;
        if (DispDay && k != 0)
            str = k.ToString() + ZjStr.str_djs_Tian;
        k = (str.Length>0||NoMinus)?System.Math.Abs(ts.Hours):ts.Hours;
        if (DispHr && k != 0)
            str = str + k.ToString() + ZjStr.str_djs_Xiaoshi;
        k = (str.Length>0||NoMinus)?System.Math.Abs(ts.Minutes):ts.Minutes;
        if (DispMin && k != 0)
            str = str + k.ToString() + ZjStr.str_djs_Fenzhong;
        k = (str.Length>0||NoMinus)?System.Math.Abs(ts.Seconds):ts.Seconds;
        if (DispSec && k != 0)
            str = str + k.ToString() + ZjStr.str_djs_Miao;
        
        SizeF sc = TextRenderer.MeasureText(Caption, BindItem.GetFont(CaptionFont));
        SizeF sd = TextRenderer.MeasureText(str, BindItem.GetFont(DjsFont));
        
        float cW0 = sc.Width;
        float cH0 = sc.Height;
        float dW0 = sd.Width;
        float dH0 = sd.Height;
        TextFormatFlags fg = TextFormatFlags.HorizontalCenter|TextFormatFlags.VerticalCenter;
        float cx, cy, rh, dx, dy, a;
        // Two rows when not single-line and the caption is non-blank; otherwise caption and
        // countdown sit side by side.
        if (!SingleLine && Caption.Trim() != "")
        {
            cx = x0 - cW0 / 2;
            dx = x0 - dW0 / 2;

            // The gap grows with the height squared over the text heights, e.g. Height 100 and
            // heights 20 and 30 give a = 1, cy = 24 and dy = 46.
            a = Height * 0.005f * ((float)Height / (cH0 + dH0));
            cy = (Height - (cH0 + dH0 + 2 * a)) / 2;
            dy = cy + cH0 + 2 * a;
        }
        else
        {
            // Gap from the width, e.g. Width 200, widths 60 and 140 give a = 1, cx = −1 and dx =
            // 61, so a block wider than the area starts left of it.
            a = Width * 0.005f * ((float)Width / (cW0 + dW0));
            cx = (Width - (cW0 + dW0 + 2 * a)) / 2;
            dx = cx + cW0 + 2 * a;
            
            cy = y0 - cH0 / 2;
            dy = y0 - dH0 / 2;
        }
        
        // Both colours come from GetFontColor of the font strings, not from CaptionFontColor or
        // DjsFontColor.
        TextRenderer.DrawText(g, Caption, BindItem.GetFont(CaptionFont), new Rectangle((int)cx, (int)cy, (int)cW0, (int)cH0), BindItem.GetFontColor(CaptionFont), fg);
        TextRenderer.DrawText(g, str, BindItem.GetFont(DjsFont), new Rectangle((int)dx, (int)dy, (int)dW0, (int)dH0), BindItem.GetFontColor(DjsFont), fg);
        
        return;
    }
    
    /// <summary>
    /// 有关时钟属性的一些操作
    /// </summary>
    public override void DrawItem(GDIDC dc)
    {
        // All drawing goes through DrawClock, which picks the mode.
        DrawClock(dc);
    }

    /// <summary>
    /// Shifts the current time by zzTime minus twTime; equal values give the current time
    /// unchanged.
    /// </summary>
    public DateTime GetZzTime()
    {
        TimeSpan ts = zzTime-twTime;
        return DateTime.Now.Add(ts);
    }
    }
    
    
}
