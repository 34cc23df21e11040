using System;
using System.Globalization;

namespace CallaFen
{
    /// <summary>
    /// 农历：由公历日期算出干支年、农历月（含闰月）和日的中文写法。
    /// 超出 ChineseLunisolarCalendar 的范围（1901-2100）时各字符串为空。
    /// </summary>
    public class ChineseCalendar
    {
        private static readonly ChineseLunisolarCalendar cal = new ChineseLunisolarCalendar();
        private static readonly string[] Stems = { "甲", "乙", "丙", "丁", "戊", "己", "庚", "辛", "壬", "癸" };
        private static readonly string[] Branches = { "子", "丑", "寅", "卯", "辰", "巳", "午", "未", "申", "酉", "戌", "亥" };
        private static readonly string[] Animals = { "鼠", "牛", "虎", "兔", "龙", "蛇", "马", "羊", "猴", "鸡", "狗", "猪" };
        private static readonly string[] Months = { "正", "二", "三", "四", "五", "六", "七", "八", "九", "十", "冬", "腊" };
        private static readonly string[] Tens = { "初", "十", "廿", "三" };
        private static readonly string[] Digits = { "一", "二", "三", "四", "五", "六", "七", "八", "九", "十" };

        private bool _valid;
        private int _stem, _branch, _month, _day;
        private bool _leap;

        public void setGregorian(int y, int m, int d)
        {
            // Cleared first, so an out-of-range date leaves every getter returning "" rather than
            // the previous date's text.
            _valid = false;
            DateTime dt = new DateTime(y, m, d);
            if (dt < cal.MinSupportedDateTime || dt > cal.MaxSupportedDateTime)
                return;
            int sy = cal.GetSexagenaryYear(dt);
            // GetCelestialStem and GetTerrestrialBranch are 1-based; shifting to 0-based lets them
            // index Stems, Branches and Animals directly.
            _stem = cal.GetCelestialStem(sy) - 1;
            _branch = cal.GetTerrestrialBranch(sy) - 1;
            int ly = cal.GetYear(dt);
            int lm = cal.GetMonth(dt);
            // GetLeapMonth returns the month index of the leap month, for example 5 when the leap
            // month follows the fourth month. In that year, lm 5 gives leap fourth month and lm 6
            // gives the fifth month.
            int leap = cal.GetLeapMonth(ly);
            _leap = leap > 0 && lm == leap;
            // 有闰月的年份，闰月及其后的月份序号比月名多 1
            _month = (leap > 0 && lm >= leap) ? lm - 1 : lm;
            _day = cal.GetDayOfMonth(dt);
            _valid = true;
        }

        /// <summary>
        /// 如“甲辰(龙)年”
        /// </summary>
        public string getChineseYearString()
        {
            if (!_valid) return "";
            return Stems[_stem] + Branches[_branch] + "(" + Animals[_branch] + ")年";
        }

        /// <summary>
        /// 如“闰四月初五”
        /// </summary>
        public string getChineseDateString()
        {
            return getChineseMonString() + getChineseDayString();
        }

        public string getChineseMonString()
        {
            if (!_valid) return "";
            return (_leap ? "闰" : "") + Months[_month - 1] + "月";
        }

        public string getChineseDayString()
        {
            if (!_valid) return "";
            // The general formula gives the wrong text for these days. Day 10 would come out as
            // 十十.
            if (_day == 10) return "初十";
            if (_day == 20) return "二十";
            if (_day == 30) return "三十";
            // Worked examples: day 1 gives 初一, day 15 gives 十五, day 21 gives 廿一. _day is always 1
            // to 30 here.
            return Tens[_day / 10] + Digits[(_day - 1) % 10];
        }
    }
}
