/*
 * Converts a Gregorian date to Chinese lunisolar text through ChineseLunisolarCalendar, plus
 * festival names from the two tables. The constructor works out the month, day and leap flag once.
 * Dates out of range are marked invalid, and the lunar methods then return an empty string.
 */
using System;
using System.Globalization;

namespace BraraTia.Utils
{
	/// <summary>
	/// 农历日期（1901-2100年）
	/// </summary>
	public class ChineseDate
	{
		private static ChineseLunisolarCalendar calendar = new ChineseLunisolarCalendar();
		private static string[] solarHolidays = { "0101元旦", "0214情人节", "0308妇女节", "0312植树节", "0501劳动节", "0504青年节", "0601儿童节", "0910教师节", "1001国庆节", "1225圣诞节" };
		private static string[] lunarHolidays = { "0101春节", "0115元宵节", "0505端午节", "0707七夕", "0815中秋节", "0909重阳节", "1208腊八" };
		private const string Numbers = "一二三四五六七八九十";
		private DateTime date;
		private bool valid;
		private int month;
		private int day;
		private bool leap;

		public ChineseDate(DateTime date)
		{
			this.date = date.Date;
			// 1901年2月19日之前不在农历计算范围内
			valid = this.date >= calendar.MinSupportedDateTime && this.date <= calendar.MaxSupportedDateTime;
			if (valid)
			{
				int leapMonth = calendar.GetLeapMonth(calendar.GetYear(this.date));
				month = calendar.GetMonth(this.date);
				day = calendar.GetDayOfMonth(this.date);
				leap = month == leapMonth;
				// The calendar counts a leap month as an extra month, so later months shift down
				// by one. With leapMonth 7, month 7 becomes leap month 6 and month 8 becomes 7.
				if (leapMonth > 0 && month >= leapMonth)
					month--;
			}
		}

		// 干支年，如“甲辰年”
		public string FormatYear()
		{
			if (!valid)
				return "";
			int n = calendar.GetSexagenaryYear(date);
			return "甲乙丙丁戊己庚辛壬癸"[calendar.GetCelestialStem(n) - 1].ToString() + "子丑寅卯辰巳午未申酉戌亥"[calendar.GetTerrestrialBranch(n) - 1] + "年";
		}

		// 农历月日，如“正月初一”
		public string GetLunarDate()
		{
			if (!valid)
				return "";
			string m = month == 1 ? "正" : month == 11 ? "冬" : month == 12 ? "腊" : Numbers[month - 1].ToString();
			// Days 10, 20 and 30 are special cases because day % 10 - 1 would be -1. Otherwise day
			// / 10 picks the prefix, so 15 gives 十五 and 23 gives 廿三.
			string d = day == 10 ? "初十" : day == 20 ? "二十" : day == 30 ? "三十" : "初十廿"[day / 10].ToString() + Numbers[day % 10 - 1];
			return (leap ? "闰" : "") + m + "月" + d;
		}

		// 公历节日
		public string GetHoliday()
		{
			return Find(solarHolidays, date.ToString("MMdd"));
		}

		// 农历节日
		public string GetLunarHoliday()
		{
			if (!valid || leap)
				return "";
			// If tomorrow is 正月初一, today is New Year's Eve, whether the last month has 29 or 30
			// days.
			if (new ChineseDate(date.AddDays(1)).GetLunarDate() == "正月初一")
				return "除夕";
			return Find(lunarHolidays, month.ToString("00") + day.ToString("00"));
		}

		private static string Find(string[] list, string key)
		{
			foreach (string s in list)
			{
				// Each entry begins with its MMdd key, e.g. key 0815 returns 中秋节.
				if (s.StartsWith(key))
					return s.Substring(4);
			}
			return "";
		}
	}
}
