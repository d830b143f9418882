/*
 * Round-trip tests for SxonSerializer: a Sample object is serialized to an XDocument, written out
 * as text and deserialized back as Sample. The checks cover scalar types, a nested object, lists
 * of objects, lists of nullable ints, string arrays and null at every level. Two tests check the
 * inputs it rejects: a cyclic object graph and a null item in a list of a non-nullable value type.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using org.ralnovel.Xml;
using Xunit;

namespace org.ralnovel.Tests
{
	public class SxonSerializerTests
	{
		public class Sample
		{
			public string Text { get; set; }
			public int Number { get; set; }
			public bool Flag { get; set; }
			public int? Maybe { get; set; }
			public DateTime When { get; set; }
			public Guid Id { get; set; }
			public decimal Amount { get; set; }
			/// <summary>
			/// Child and Children nest Sample inside itself, so the round trip covers recursion.
			/// </summary>
			public Sample Child { get; set; }
			public List<Sample> Children { get; set; }
			public List<int?> Numbers { get; set; }
			public string[] Words { get; set; }
		}

		private static Sample _roundTrip(Sample sample)
		{
			SxonSerializer serializer = new SxonSerializer();
			XDocument xml = serializer.Serialize(sample);
			// Deserialize is given the written text, not the XDocument, so the textual form is
			// what has to survive.
			return (Sample)serializer.Deserialize(xml.ToString(), typeof(Sample));
		}

		[Fact]
		public void RoundTripKeepsValuesNestedObjectsAndLists()
		{
			Guid id = Guid.NewGuid();
			Sample read = _roundTrip(new Sample
			{
				Text = "text",
				Number = -7,
				Flag = true,
				Maybe = 4,
				When = new DateTime(2024, 7, 1, 13, 45, 30),
				Id = id,
				Amount = 12.5m,
				Child = new Sample { Text = "child", Amount = 0.25m },
				Children = new List<Sample> { new Sample { Number = 2 } },
				Numbers = new List<int?> { 1, 3 },
				Words = new[] { "a", "b" },
			});

			Assert.Equal("text", read.Text);
			Assert.Equal(-7, read.Number);
			Assert.True(read.Flag);
			Assert.Equal(4, read.Maybe);
			Assert.Equal(new DateTime(2024, 7, 1, 13, 45, 30), read.When);
			Assert.Equal(id, read.Id);
			Assert.Equal(12.5m, read.Amount);
			Assert.Equal("child", read.Child.Text);
			Assert.Equal(0.25m, read.Child.Amount);
			Assert.Equal(2, Assert.Single(read.Children).Number);
			Assert.Equal(new int?[] { 1, 3 }, read.Numbers);
			Assert.Equal(new[] { "a", "b" }, read.Words);
		}

		[Fact]
		public void RoundTripKeepsNullsOfEachKind()
		{
			Sample read = _roundTrip(new Sample
			{
				Children = new List<Sample> { null },
				Numbers = new List<int?> { null },
				Words = new string[] { null },
			});

			Assert.Null(read.Text);
			Assert.Null(read.Maybe);
			Assert.Null(read.Child);
			Assert.Null(Assert.Single(read.Children));
			Assert.Null(Assert.Single(read.Numbers));
			Assert.Null(Assert.Single(read.Words));

			// Lists that were never set come back null, not as empty lists.
			Sample empty = _roundTrip(new Sample());
			Assert.Null(empty.Children);
			Assert.Null(empty.Numbers);
			Assert.Null(empty.Words);
		}

		[Fact]
		public void CyclicGraphThrows()
		{
			Sample sample = new Sample();
			// The child points back to the root, so the graph has a cycle, which Serialize rejects
			// with ArgumentException.
			sample.Child = new Sample { Child = sample };

			Assert.Throws<ArgumentException>(() => new SxonSerializer().Serialize(sample));
		}

		[Fact]
		public void NullInListOfNonNullableValueTypeThrows()
		{
			// Handwritten input: a list whose second item carries a null attribute, read as
			// List<int>, which cannot hold null and so throws ArgumentException.
			string xml = "<_ a=\"list\"><_ p=\"1\" /><_ p=\"\" null=\"\" /></_>";

			Assert.Throws<ArgumentException>(() => new SxonSerializer().Deserialize(xml, typeof(List<int>)));
		}
	}
}
