/*
 * Formats a TimeSpan as unit-labelled parts such as "1d 2h 3m 4s", replacing any negative
 * component with 0 so that a past time prints zeros.
 */
using System;
using UnityEngine;

namespace SausageRun.Utilities
{
	public static class GenerateTimeSpanString
	{
		public static string HoursMinutesSeconds(TimeSpan time)
		{
			// Only the components are used, not totals, so 26 hours gives "2h 0m 0s" because the
			// day is dropped.
			var hours = (time.Hours < 0) ? 0 : time.Hours;
			var minutes = (time.Minutes < 0) ? 0 : time.Minutes;
			var seconds = (time.Seconds < 0) ? 0 : time.Seconds;
			return hours + "h " + minutes + "m " + seconds + "s";
		}

		public static string DayHoursMinutesSeconds(TimeSpan time)
		{
			// A negative span such as -90 seconds has Minutes -1 and Seconds -30, and both print
			// as 0.
			var days = (time.Days < 0) ? 0 : time.Days;
			var hours = (time.Hours < 0) ? 0 : time.Hours;
			var minutes = (time.Minutes < 0) ? 0 : time.Minutes;
			var seconds = (time.Seconds < 0) ? 0 : time.Seconds;
			return days + "d " + hours + "h " + minutes + "m " + seconds + "s";
		}

		public static string DayHoursMinutes(TimeSpan time)
		{
			var days = (time.Days < 0) ? 0 : time.Days;
			var hours = (time.Hours < 0) ? 0 : time.Hours;
			var minutes = (time.Minutes < 0) ? 0 : time.Minutes;
			return days + "d " + hours + "h " + minutes + "m";
		}

		public static string DayHours(TimeSpan time)
		{
			var days = (time.Days < 0) ? 0 : time.Days;
			var hours = (time.Hours < 0) ? 0 : time.Hours;
			return days + "d " + hours + "h";
		}

		static string Prefixed(int value)
		{
			// Single digits are padded, so 7 becomes "07" and 12 stays "12".
			return (value < 10) ? "0" + value : value.ToString();
		}
	}
}
