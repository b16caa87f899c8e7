namespace Halos
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// A month calendar that can sit in a tool strip drop-down; it passes the calendar settings
    /// through and raises DateSelected when the user picks a date.
    /// </summary>
    public class ToolStripMonthCalendar : ToolStripControlHost
    {
        public ToolStripMonthCalendar()
            : base(new MonthCalendar())
        {
            MonthCalendar.DateSelected += (sender, e) => DateSelected?.Invoke(this, e);
        }

        public event DateRangeEventHandler DateSelected;

        public MonthCalendar MonthCalendar
        {
            get { return (MonthCalendar)Control; }
        }

        public DateTime[] AnnuallyBoldedDates
        {
            get { return MonthCalendar.AnnuallyBoldedDates; }
            set { MonthCalendar.AnnuallyBoldedDates = value; }
        }

        public DateTime[] BoldedDates
        {
            get { return MonthCalendar.BoldedDates; }
            set { MonthCalendar.BoldedDates = value; }
        }

        public DateTime[] MonthlyBoldedDates
        {
            get { return MonthCalendar.MonthlyBoldedDates; }
            set { MonthCalendar.MonthlyBoldedDates = value; }
        }

        public Size CalendarDimensions
        {
            get { return MonthCalendar.CalendarDimensions; }
            set { MonthCalendar.CalendarDimensions = value; }
        }

        public Day FirstDayOfWeek
        {
            get { return MonthCalendar.FirstDayOfWeek; }
            set { MonthCalendar.FirstDayOfWeek = value; }
        }

        public DateTime MaxDate
        {
            get { return MonthCalendar.MaxDate; }
            set { MonthCalendar.MaxDate = value; }
        }

        public DateTime MinDate
        {
            get { return MonthCalendar.MinDate; }
            set { MonthCalendar.MinDate = value; }
        }

        public SelectionRange SelectionRange
        {
            get { return MonthCalendar.SelectionRange; }
            set { MonthCalendar.SelectionRange = value; }
        }

        public DateTime TodayDate
        {
            get { return MonthCalendar.TodayDate; }
            set { MonthCalendar.TodayDate = value; }
        }

        public Color TitleBackColor
        {
            get { return MonthCalendar.TitleBackColor; }
            set { MonthCalendar.TitleBackColor = value; }
        }

        public Color TitleForeColor
        {
            get { return MonthCalendar.TitleForeColor; }
            set { MonthCalendar.TitleForeColor = value; }
        }

        public Color TrailingForeColor
        {
            get { return MonthCalendar.TrailingForeColor; }
            set { MonthCalendar.TrailingForeColor = value; }
        }
    }
}
