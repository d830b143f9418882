using System;
using System.Text;

namespace org.ralnovel.Common {
    /// <summary>
    /// A structure that stores all of the relevant bits to specify a specific time on a recurring calendar.
    /// </summary>
    public struct CalendarDayTime {
        // Year
        public short Year;
        // Month number
        public short Month;
        // Day of the week (defined by the DirXML:DateTime schema)
        public short DayOfWeek;
        // Week of the month (1 = first, 5 = last)
        public short WeekOfMonth;
        // Hour
        public short Hour;
        // Minute
        public short Minute;
        // Seconds
        public short Second;
        // Milliseconds
        public short Millisecond;

        public override string ToString() {
            // Builds the text as Year.Month.Week(DayOfWeek) Hour:Minute:Second.Millisecond with no
            // zero padding, so minute 5 prints as "5". A default instance prints "0.0.0(0)
            // 0:0:0.0".
            StringBuilder value = new StringBuilder();
            value.Append(this.Year.ToString());
            value.Append(".");
            value.Append(this.Month.ToString());
            value.Append(".");
            value.Append(this.WeekOfMonth.ToString());
            value.Append("(");
            value.Append(this.DayOfWeek.ToString());
            value.Append(") ");
            value.Append(this.Hour.ToString());
            value.Append(":");
            value.Append(this.Minute.ToString());
            value.Append(":");
            value.Append(this.Second.ToString());
            value.Append(".");
            value.Append(this.Millisecond.ToString());

            return value.ToString();
        }
    }
}
