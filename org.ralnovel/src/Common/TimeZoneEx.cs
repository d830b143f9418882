using System;
using org.ralnovel.Common;

namespace org.ralnovel.Common
{
	/// <summary>
	/// Converts between UTC and a zone's local time from its Bias, DaylightBias, StandardBias and
	/// change-day rules in TimeZoneData.
	/// </summary>
	public class TimeZoneEx
	{
		/// <summary>
		/// Determines whether the specified date and time fall within Daylight Savings Time as defined within the 
		/// specified TimeZoneData element.
		/// </summary>
		/// <param name="targetTimeZone">The TimeZone that you are testing for DST against.</param>
		/// <param name="targetDateTime">The local time for which you are testing DST</param>
		/// <returns>True if the specified date and time fall within DST for the specified target zone, False if it does not.</returns>

		public static bool IsDaylightTime(TimeZoneData targetTimeZone, System.DateTime targetDateTime)
		{
			// First, make sure that base Daylight & Standard change dates are correct

			System.DateTime daylightChange = _getChangeDate(targetTimeZone.Attributes.DaylightChangeDay, targetDateTime);
			System.DateTime standardChange = _getChangeDate(targetTimeZone.Attributes.StandardChangeDay, targetDateTime);

			// A change date in year 1900 means the zone has no daylight rule (Month 0), so such
			// zones never report DST.
			if (daylightChange.Year != 1900)
			{
				// Both bounds are exclusive, and the test assumes the daylight change falls before
				// the standard change within one calendar year; a zone whose DST window spans the
				// new year always gets false here.
				if (targetDateTime < standardChange && targetDateTime > daylightChange)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns the corresponding local time for a specified UTC time (Daylight Saving Time sensitive).
		/// </summary>
		/// <param name="targetTimeZone">The TimeZone to convert the UTC time to.</param>
		/// <param name="utcDateTime">The UTC time (as defined by the NTP timeserver).</param>
		/// <returns>The local time in the target time zone.</returns>
		public static System.DateTime FromUtc(TimeZoneData targetTimeZone, System.DateTime utcDateTime)
		{
			// Negative polarity subtracts the bias, turning UTC into local time; with Bias 300,
			// 12:00 UTC becomes 07:00 before any DST adjustment.
			return _convert(targetTimeZone, utcDateTime, BiasPolarityEnum.Negative);
		}

		/// <summary>
		/// Returns the corresponding UTC time for a specified time within the specified time zone (Daylight Saving Time sensitive).
		/// </summary>
		/// <param name="targetTimeZone">The TimeZone of the local time you are converting.</param>
		/// <param name="localDateTime">The local time that you are converting into UTC.</param>
		/// <returns>The local date and time as converted into UTC</returns>
		public static System.DateTime ToUtc(TimeZoneData targetTimeZone, System.DateTime localDateTime)
		{
			// Positive polarity adds the bias, so local 07:00 with Bias 300 becomes 12:00 UTC.
			return _convert(targetTimeZone, localDateTime, BiasPolarityEnum.Positive);
		}
		

		#region Private Methods

		/// <summary>
		/// The numeric values are used as multipliers on the bias minutes, so they must stay -1 and
		/// 1.
		/// </summary>
		private enum BiasPolarityEnum
		{
			Negative = -1, Positive = 1
		}

		/// <summary>
		/// The DST window is tested against the time after the base bias is applied, not against
		/// the input time.
		/// </summary>
		private static System.DateTime _convert(TimeZoneData targetTimeZone, System.DateTime targetDateTime, BiasPolarityEnum biasPolarity)
		{
			// First, add the bias to get into UTC
			// (Remember that the bias is always used to convert to UTC, and therefore we
			// need to take it back out if we want to see what a standard time is)
			
			System.DateTime localTargetDateTime = targetDateTime.AddMinutes(targetTimeZone.Attributes.Bias * (int)biasPolarity);

			// Determine if DST is in effect, and add the matching bias
			// Now, check to see if we're in a DST window.

			System.DateTime daylightChange = _getChangeDate(targetTimeZone.Attributes.DaylightChangeDay, localTargetDateTime);
			System.DateTime standardChange = _getChangeDate(targetTimeZone.Attributes.StandardChangeDay, localTargetDateTime);

			// For zones with no daylight rule only Bias is applied; StandardBias is ignored as
			// well.
			if (daylightChange.Year != 1900)
			{
				if (localTargetDateTime < standardChange && localTargetDateTime > daylightChange)
				{
					localTargetDateTime = localTargetDateTime.AddMinutes(targetTimeZone.Attributes.DaylightBias * (int)biasPolarity);
				}
				else
				{
					localTargetDateTime = localTargetDateTime.AddMinutes(targetTimeZone.Attributes.StandardBias * (int)biasPolarity);
				}
			}

			return localTargetDateTime;
		}

		/// <summary>
		/// Returns the change moment in the target's year, or 1 Jan 1900 when Month is 0 as a
		/// marker for no rule.
		/// </summary>
		private static System.DateTime _getChangeDate(CalendarDayTime changeDay, System.DateTime target)
		{
			if (changeDay.Month == 0)
			{
				return new System.DateTime(1900,1,1);
			}
			else
			{
				// Month must be 1 to 12 and the time parts must be in range, or the DateTime
				// constructor throws.
				System.DateTime firstDayOfMonthWhenChangeShouldOccure = new System.DateTime(target.Year, changeDay.Month, 1, changeDay.Hour, changeDay.Minute, changeDay.Second, changeDay.Millisecond);
				System.DateTime lastDayOfMonthWhenChangeShouldOccure = firstDayOfMonthWhenChangeShouldOccure.AddMonths(1).AddDays(-1);

				if (firstDayOfMonthWhenChangeShouldOccure.DayOfWeek != DayOfWeek.Sunday)
				{
					// Moves forward to the first Sunday; if the 1st is a Monday it adds 6 days to
					// reach the 7th.
					firstDayOfMonthWhenChangeShouldOccure = firstDayOfMonthWhenChangeShouldOccure.AddDays(7 - (int)firstDayOfMonthWhenChangeShouldOccure.DayOfWeek);
				}

				if (lastDayOfMonthWhenChangeShouldOccure.DayOfWeek != DayOfWeek.Sunday)
				{
					// DayOfWeek counts from Sunday as 0, so subtracting it steps back to the last
					// Sunday of the month.
					lastDayOfMonthWhenChangeShouldOccure = lastDayOfMonthWhenChangeShouldOccure.AddDays((int)lastDayOfMonthWhenChangeShouldOccure.DayOfWeek * -1);
				}

				switch (changeDay.WeekOfMonth)
				{
					case 1:
						return firstDayOfMonthWhenChangeShouldOccure;
					case 2:
						return firstDayOfMonthWhenChangeShouldOccure.AddDays(7);
					case 3:
						return firstDayOfMonthWhenChangeShouldOccure.AddDays(14);
					case 4:
						return firstDayOfMonthWhenChangeShouldOccure.AddDays(21);
					// Week 5 means the last Sunday, which may be the fourth or fifth Sunday of the
					// month.
					case 5:
						return lastDayOfMonthWhenChangeShouldOccure;
					// Any week other than 1 to 5 throws instead of guessing a date.
					default:
						throw new System.ApplicationException("Could not determine Daylight Savings Time change day for supplied changeDay.  Change Day = " + changeDay.ToString());
				}
			}
		}


		#endregion
	}
}
