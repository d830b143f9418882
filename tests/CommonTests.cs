/*
 * xUnit tests for the Common and Diagnostics helpers: text building, bit conversion, time zone
 * rules, Fixture lookups, EnumList, validation conditions, EncodedStringWriter, and the
 * caller-naming output of TestFixture, TestTimer and Dbg. The time zone tests share one Eastern
 * rule with daylight and standard change days. The output tests redirect Console.Out or add a
 * Debug listener, and restore it in finally so later tests write to the real targets.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using org.ralnovel.Common;
using org.ralnovel.Diagnostics;
using org.ralnovel.Exceptions;
using Xunit;

// The console and the debug listeners are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace org.ralnovel.Tests
{
	public class CommonTests
	{
		/// <summary>
		/// Fixture subclass for the lookup tests: each value has an integer id and a display name
		/// that differs from its field name.
		/// </summary>
		public class Color : Fixture
		{
			public static readonly Color Red = new Color(1, "Red colour");
			public static readonly Color Blue = new Color(2, "Blue colour");

			private Color(int id, string name) : base(id, name)
			{
			}
		}

		/// <summary>
		/// Bias is in minutes: 300 puts local time five hours behind UTC, and DaylightBias -60
		/// narrows that to four hours between the second Sunday of March and the first Sunday of
		/// November, at 02:00.
		/// </summary>
		private static readonly TimeZoneData Eastern = new TimeZoneData
		{
			Name = "Eastern Standard Time",
			Attributes = new TimeZoneAttributes
			{
				Bias = 300,
				StandardBias = 0,
				DaylightBias = -60,
				DaylightChangeDay = new CalendarDayTime { Month = 3, WeekOfMonth = 2, Hour = 2 },
				StandardChangeDay = new CalendarDayTime { Month = 11, WeekOfMonth = 1, Hour = 2 },
			},
		};

		[Fact]
		public void TextBuildsTabsFillsAndTokenizes()
		{
			Assert.Equal("\t\t\t", Text.Tabs(3));
			Assert.Equal(string.Empty, Text.Tabs(0));
			// Fill repeats its pattern up to the length and cuts it: "ab" to 5 gives "ababa", and
			// "abcdef" to 3 gives "abc".
			Assert.Equal("ababa", Text.Fill("ab", 5));
			Assert.Equal("abc", Text.Fill("abcdef", 3));
			// Tokenize wraps each item in the quote string and joins the items with the separator.
			Assert.Equal("\"a\",\"b\"", Text.Tokenize(",", "\"", new[] { "a", "b" }));
		}

		[Fact]
		public void UInt32ExConvertsToAndFromBits()
		{
			// 0x80000005 sets bits 0, 2 and 31, so index 0 is the least significant bit and
			// exactly three entries are true.
			bool[] bits = UInt32Ex.ToBitArray(0x80000005);

			Assert.Equal(32, bits.Length);
			Assert.True(bits[0] && bits[2] && bits[31]);
			Assert.Equal(3, bits.Count(bit => bit));
			Assert.Equal(0x80000005, UInt32Ex.FromBitArray(bits));
		}

		[Fact]
		public void TimeZoneExAppliesDaylightBiasOnlyInsideItsWindow()
		{
			// Summer: 12:00 UTC minus 300 + (-60) minutes gives 08:00. Winter uses the full 300
			// minutes and gives 07:00; ToUtc below reverses both cases.
			Assert.Equal(new DateTime(2024, 7, 1, 8, 0, 0), TimeZoneEx.FromUtc(Eastern, new DateTime(2024, 7, 1, 12, 0, 0)));
			Assert.Equal(new DateTime(2024, 1, 15, 7, 0, 0), TimeZoneEx.FromUtc(Eastern, new DateTime(2024, 1, 15, 12, 0, 0)));
			Assert.Equal(new DateTime(2024, 7, 1, 12, 0, 0), TimeZoneEx.ToUtc(Eastern, new DateTime(2024, 7, 1, 8, 0, 0)));
			Assert.Equal(new DateTime(2024, 1, 15, 12, 0, 0), TimeZoneEx.ToUtc(Eastern, new DateTime(2024, 1, 15, 7, 0, 0)));

			// The second Sunday of March 2024 is the 10th.
			Assert.False(TimeZoneEx.IsDaylightTime(Eastern, new DateTime(2024, 3, 10, 1, 0, 0)));
			// The switch happens at 02:00 local time, so 01:00 on the change day is still standard
			// time and 03:00 is daylight time.
			Assert.True(TimeZoneEx.IsDaylightTime(Eastern, new DateTime(2024, 3, 10, 3, 0, 0)));
			// 03:00 on the first Sunday of November is past the 02:00 return to standard time.
			Assert.False(TimeZoneEx.IsDaylightTime(Eastern, new DateTime(2024, 11, 3, 3, 0, 0)));
		}

		[Fact]
		public void TimeZoneExWithoutDaylightRuleAppliesOnlyBias()
		{
			// No change days are set, so there is no daylight window.
			TimeZoneData zone = new TimeZoneData { Attributes = new TimeZoneAttributes { Bias = -60, StandardBias = 30 } };

			Assert.False(TimeZoneEx.IsDaylightTime(zone, new DateTime(2024, 7, 1)));
			// Only Bias applies: 12:00 minus -60 minutes gives 13:00, and the StandardBias of 30
			// has no effect on the result.
			Assert.Equal(new DateTime(2024, 7, 1, 13, 0, 0), TimeZoneEx.FromUtc(zone, new DateTime(2024, 7, 1, 12, 0, 0)));
		}

		[Fact]
		public void TimeZoneExRejectsWeekOfMonthOutsideOneToFive()
		{
			TimeZoneData zone = Eastern;
			zone.Attributes.DaylightChangeDay.WeekOfMonth = 6;

			// A WeekOfMonth of 6 is outside 1 to 5 and is expected to throw ApplicationException
			// on conversion.
			Assert.Throws<ApplicationException>(() => TimeZoneEx.FromUtc(zone, new DateTime(2024, 7, 1)));
		}

		[Fact]
		public void TimeZoneExTakesLastSundayForWeekFive()
		{
			TimeZoneData zone = Eastern;
			// Week 5 means the last matching weekday of the month, not a fifth one that may not
			// exist.
			zone.Attributes.DaylightChangeDay.WeekOfMonth = 5;

			// The last Sunday of March 2024 is the 31st.
			Assert.False(TimeZoneEx.IsDaylightTime(zone, new DateTime(2024, 3, 31, 1, 0, 0)));
			Assert.True(TimeZoneEx.IsDaylightTime(zone, new DateTime(2024, 3, 31, 3, 0, 0)));
		}

		[Fact]
		public void FixtureParsesListsAndFilters()
		{
			// Parse by text matches the field name ignoring case ("RED" finds Red), not the
			// display name; parse by number matches the id.
			Assert.Same(Color.Red, Fixture.Parse<Color>("RED"));
			Assert.Same(Color.Blue, Fixture.Parse<Color>(2));
			// ToString gives the field name, while GetNames below returns the display names.
			Assert.Equal("Blue", Color.Blue.ToString());
			Assert.Equal(new[] { "Blue colour", "Red colour" }, Fixture.GetNames<Color>().OrderBy(name => name));
			// BuildFilteredList keeps only the values the predicate accepts; Blue is the only one
			// with an id above 1.
			Assert.Equal(new[] { Color.Blue }, Fixture.BuildFilteredList<Color>(color => color.Id > 1));
		}

		[Fact]
		public void FixtureRejectsUnknownValues()
		{
			// An unknown name or id throws ArgumentException, not a null result.
			Assert.Throws<ArgumentException>(() => Fixture.Parse<Color>("Green"));
			Assert.Throws<ArgumentException>(() => Fixture.Parse<Color>(3));
		}

		[Fact]
		public void EnumListMatchesKeysAndValues()
		{
			EnumList list = new EnumList();
			list.Add(1, "One");

			Assert.True(list.HasKey(1));
			Assert.False(list.HasKey(2));
			Assert.True(list.HasValue("One"));
			Assert.False(list.HasValue("Two"));
		}

		[Fact]
		public void DataValidationConditionMergesViolationsOfOneMember()
		{
			DataValidationCondition condition = new DataValidationCondition();
			// Adding a second InvalidMember for the same member name merges it into the existing
			// entry.
			condition.InvalidMembers.Add(new DataValidationCondition.InvalidMember("Name", "Required"));
			condition.InvalidMembers.Add(new DataValidationCondition.InvalidMember("Name", "TooLong"));

			Assert.Single(condition.InvalidMembers.Keys);
			// Both violations are kept under the single key, in the order they were added.
			Assert.Equal(new[] { "Required", "TooLong" }, condition.InvalidMembers["Name"].Violations.Cast<string>());
		}

		[Fact]
		public void EncodedStringWriterDeclaresItsEncoding()
		{
			// A plain StringWriter reports UTF-16, so its XML declaration would name that; this
			// writer reports the encoding it is given.
			EncodedStringWriter writer = new EncodedStringWriter(Encoding.UTF8);
			using (XmlWriter xml = XmlWriter.Create(writer))
			{
				xml.WriteElementString("a", "b");
			}

			Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?>", writer.ToString());
		}

		[Fact]
		public void TestFixtureAndTestTimerNameTheCaller()
		{
			// Called in the test method itself, which is the caller that both name.
			TextWriter original = Console.Out;
			// Console output is captured so the lines written by the summary and the timers can be
			// checked.
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				TestFixture.WriteSummary("Summary text");
				// Two nested timers: the outer one is depth 1 with no label, the inner one depth 2
				// with the label "inner".
				using (TestTimer.New())
				{
					using (TestTimer.New("inner"))
					{
					}
				}
			}
			finally
			{
				Console.SetOut(original);
			}
			// Lines are compared by position; the header lines at 0, 1 and 3 are not checked.
			string[] lines = output.ToString().Split('\n');

			string method = "org.ralnovel.Tests.CommonTests::TestFixtureAndTestTimerNameTheCaller()";
			Assert.Equal("\torg.ralnovel.Tests.CommonTests", lines[2]);
			Assert.Equal("\tSummary text", lines[4]);
			// Each timer writes a start line and an end line with arrows and a number for its
			// depth; the end lines go on with " [".
			Assert.StartsWith("->1 " + method, lines[5]);
			Assert.StartsWith("-->2 " + method + "  `inner`", lines[6]);
			Assert.StartsWith("-->2 " + method + "  `inner` [", lines[7]);
			Assert.StartsWith("->1 " + method + " [", lines[8]);
		}

		[Fact]
		public void DbgWritesMessageAndCaller()
		{
			StringWriter output = new StringWriter();
			TextWriterTraceListener listener = new TextWriterTraceListener(output);
			// Debug output is captured through a listener that is always removed again in finally,
			// so no later test writes into this StringWriter.
			Debug.Listeners.Add(listener);
			try
			{
				Dbg.Show("plain");
				Dbg.Showf("value {0}", 42);
			}
			finally
			{
				Debug.Listeners.Remove(listener);
			}

			// Both Show and Showf append the calling method in this form after the message.
			string caller = "[Caller:org.ralnovel.Tests.CommonTests.DbgWritesMessageAndCaller():line0 ]";
			Assert.Contains("plain " + caller, output.ToString());
			Assert.Contains("value 42 " + caller, output.ToString());
		}
	}
}
