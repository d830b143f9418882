using System;
using System.Linq;

namespace org.ralnovel.Common
{
	/// <summary>
	/// TimeZoneAttributes are part of the fixture data set, which is derived
	/// from https://www.microsoft.com/resources/documentation/windows/xp/all/deployguide/en-us/tz_appendix.mspx .
	/// </summary>
	public struct TimeZoneAttributes
	{
		/// <summary>
		/// Bias, or the offset from UTC+0, for this timezone.
		/// </summary>
		/// <remarks>
		/// <para>
		/// See http://msdn.microsoft.com/en-us/library/ms912393.aspx for additional information.
		/// </para>
		/// </remarks>
		public int Bias;

		/// <summary>
		/// StandardBias is the value in minutes to add to the bias to determine
		/// overall bias during 'Standard' time.
		/// </summary>
		/// <remarks>
		/// <para>
		/// See http://msdn.microsoft.com/en-us/library/ms912393.aspx for additional information.
		/// </para>
		/// </remarks>
		public int StandardBias;

		/// <summary>
		/// DaylightBias is the value in minutes to add to the bias to determine
		/// overall bias during daylight savings or 'Summer' time.
		/// </summary>
		/// <remarks>
		/// <para>
		/// See http://msdn.microsoft.com/en-us/library/ms912393.aspx for additional information.
		/// </para>
		/// </remarks>
		public int DaylightBias;

		/// <summary>
		/// StandardChangeDay defines the time of year when the timezone
		/// switches back to StandardBias ('NA' = no switch).
		/// </summary>
		public CalendarDayTime StandardChangeDay;

		/// <summary>
		/// DaylightChangeDay defines the time of year when the timezone
		/// switches back to DaylightBias ('NA' = no switch).
		/// </summary>
		public CalendarDayTime DaylightChangeDay;
	}

	/// <summary>
	/// This struct corresponds to the example provided at
	/// http://msdn.microsoft.com/en-us/library/ms912393.aspx .
	/// </summary>
	public struct TimeZoneData
	{
		/// <summary>
		/// Index is a value corresponding to where this timezone is in the registry.
		/// It is not strictly related or used, and must not be assumed to be zero-based
		/// nor order-repetitive.
		/// </summary>
		public int Index;
		
		/// <summary>
		/// Timezone key name on Windows XP machines corresponding to this timezone
		/// that appear in the registry.
		/// </summary>
		public string Name;

		/// <summary>
		/// The display name is how you should show the user the timezone in
		/// a list of time zone choices.  This is normal practice on Microsoft
		/// platforms.
		/// </summary>
		public string DisplayName;

		/// <summary>
		/// StandardTimeName refers to the legacy string timezone system.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Note all StandardTimeName values begin with the string 'Standard' .
		/// </para>
		/// </remarks>
		public string StandardTimeName;

		/// <summary>
		/// DaylightTimeName refers to the legacy string timezone system.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Note all DaylightTimeName values begin with the string 'DaylightTimeName' .
		/// </para>
		/// </remarks>
		public string DaylightTimeName;

		/// <summary>
		/// Attributes are derived from SYSTEMTIME that are 16 bytes in length
		/// http://msdn.microsoft.com/en-us/library/ms724950(VS.85).aspx . 
		/// </summary>
		public TimeZoneAttributes Attributes;
	};
}
