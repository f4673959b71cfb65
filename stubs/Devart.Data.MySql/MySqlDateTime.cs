// Stand-in for Devart.Data.MySql.MySqlDateTime (the maker's MySQL provider is not served): a MySQL
// date and time that may be the zero date 0000-00-00, which DateTime cannot hold.
using System;
using System.Globalization;

namespace Devart.Data.MySql
{
	public struct MySqlDateTime
	{
		public MySqlDateTime(int year, int month, int day, int hour, int minute, int second, int millisecond)
		{
			Year = year;
			Month = month;
			Day = day;
			Hour = hour;
			Minute = minute;
			Second = second;
			Millisecond = millisecond;
		}

		public MySqlDateTime(DateTime value)
			: this(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second, value.Millisecond)
		{
		}

		public int Year { get; }
		public int Month { get; }
		public int Day { get; }
		public int Hour { get; }
		public int Minute { get; }
		public int Second { get; }
		public int Millisecond { get; }

		/// <summary>
		/// False for the zero date and for dates with a zero month or day.
		/// </summary>
		public bool IsValidDateTime
		{
			get { return Year > 0 && Month > 0 && Day > 0; }
		}

		public DateTime Value
		{
			get { return new DateTime(Year, Month, Day, Hour, Minute, Second, Millisecond); }
		}

		/// <summary>
		/// Formats as DateTime does; an invalid date (zero parts) is written as its parts.
		/// </summary>
		public string ToString(string format)
		{
			if (IsValidDateTime)
			{
				return Value.ToString(format, CultureInfo.CurrentCulture);
			}
			return ToString();
		}

		public override string ToString()
		{
			if (IsValidDateTime)
			{
				return Value.ToString(CultureInfo.CurrentCulture);
			}
			return string.Format(CultureInfo.InvariantCulture, "{0:0000}-{1:00}-{2:00} {3:00}:{4:00}:{5:00}", Year, Month, Day, Hour, Minute, Second);
		}

		internal static MySqlDateTime From(MySqlConnector.MySqlDateTime value)
		{
			return new MySqlDateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second, value.Microsecond / 1000);
		}
	}
}
