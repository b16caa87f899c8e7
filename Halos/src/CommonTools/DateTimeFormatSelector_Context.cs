using System;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.Threading;

namespace Halos.CommonTools
{
    /// <summary>
    /// The date and time format kept in the Settings table DateAndTimeFormat (newest row wins).
    /// Building it applies that format to the program's culture; with no row the format set at
    /// start (yyyy-MM-dd, 24 h) stays.
    /// </summary>
    public class DateTimeFormatSelector_Context
    {
        public const string YearMonthDay = "YMD";
        public const string DayMonthYear = "DMY";
        public const string MonthDayYear = "MDY";
        public const string Hours24 = "24h";
        public const string Hours12 = "12h";

        private readonly HalosContext _context;

        public string DateSorting { get; private set; } = YearMonthDay;
        public string DateSeparator { get; private set; } = "-";
        public string TimeSeparator { get; private set; } = ":";
        public string TimeFormat { get; private set; } = Hours24;

        public DateTimeFormatSelector_Context(HalosContext context)
        {
            _context = context;
            DataTable table = context.SettingsStorage.ReadTable("DateAndTimeFormat", "SELECT DateSorting, DateSeparator, TimeSeparator, TimeFormat FROM DateAndTimeFormat ORDER BY rowid DESC LIMIT 1;");
            if (table.Rows.Count > 0)
            {
                DateSorting = table.Rows[0]["DateSorting"].ToString();
                DateSeparator = table.Rows[0]["DateSeparator"].ToString();
                TimeSeparator = table.Rows[0]["TimeSeparator"].ToString();
                TimeFormat = table.Rows[0]["TimeFormat"].ToString();
                Apply();
            }
        }

        /// <summary>
        /// Stores the format as a new row and applies it.
        /// </summary>
        public void Save(string dateSorting, string dateSeparator, string timeSeparator, string timeFormat)
        {
            DateTime now = DateTime.Now;
            HalosContext.Execute(_context.SettingsStorage,
                "INSERT INTO DateAndTimeFormat (DateSorting, DateSeparator, TimeSeparator, TimeFormat, UpdatedTime, UTCUpdatedTime) VALUES (@sorting, @dateSeparator, @timeSeparator, @timeFormat, @time, @utcTime);",
                new SQLiteParameter("@sorting", dateSorting),
                new SQLiteParameter("@dateSeparator", dateSeparator),
                new SQLiteParameter("@timeSeparator", timeSeparator),
                new SQLiteParameter("@timeFormat", timeFormat),
                new SQLiteParameter("@time", now.ToString("yyyy-MM-dd HH:mm:ss")),
                new SQLiteParameter("@utcTime", now.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss")));
            DateSorting = dateSorting;
            DateSeparator = dateSeparator;
            TimeSeparator = timeSeparator;
            TimeFormat = timeFormat;
            Apply();
        }

        /// <summary>
        /// The culture's date and time format with the given choices, e.g. DMY, "/" and 24h give
        /// dd/MM/yyyy HH:mm:ss.
        /// </summary>
        internal static DateTimeFormatInfo FormatFor(DateTimeFormatInfo baseFormat, string dateSorting, string dateSeparator, string timeSeparator, string timeFormat)
        {
            DateTimeFormatInfo format = (DateTimeFormatInfo)baseFormat.Clone();
            string date = dateSorting == DayMonthYear ? "dd/MM/yyyy" : dateSorting == MonthDayYear ? "MM/dd/yyyy" : "yyyy/MM/dd";
            string time = timeFormat == Hours12 ? "hh:mm:ss tt" : "HH:mm:ss";
            format.DateSeparator = dateSeparator;
            format.TimeSeparator = timeSeparator;
            format.ShortDatePattern = date;
            format.LongDatePattern = date;
            format.LongTimePattern = time;
            format.ShortTimePattern = timeFormat == Hours12 ? "hh:mm tt" : "HH:mm";
            format.FullDateTimePattern = date + " " + time;
            return format;
        }

        private void Apply()
        {
            CultureInfo culture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
            culture.DateTimeFormat = FormatFor(culture.DateTimeFormat, DateSorting, DateSeparator, TimeSeparator, TimeFormat);
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }
}
