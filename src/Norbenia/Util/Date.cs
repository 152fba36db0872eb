/*
 * GetFirstDate returns the first date on or after the given one that falls on the given weekday at
 * the given time of day. For example, Monday 15:00 with Wednesday 10:00 moves to Tuesday 10:00,
 * then steps a day to Wednesday 10:00.
 */
using System;

namespace Norbenia.Util
{
    public class Date
    {
        public static DateTime GetFirstDate(DateTime date, DayOfWeek day, TimeSpan time)
        {
            // Drops whole days and sub-second parts, so a span of 1 day 2 hours counts as 2:00.
            time = new TimeSpan(time.Hours, time.Minutes, time.Seconds);
            var dateTime = new TimeSpan(date.Hour, date.Minute, date.Second);

            if (dateTime != time)
            {
                if (dateTime < time)
                {
                    date = date.Add(time.Subtract(dateTime));
                }
                else
                {
                    // Moves to midnight, then adds the target time; a time already past today
                    // lands on the next day.
                    date = date.Add(new TimeSpan(24, 0, 0).Subtract(dateTime));
                    date = date.Add(time);
                }
            }

            while (date.DayOfWeek != day)
            {
                date = date.AddDays(1);
            }

            return date;
        }
    }
}
