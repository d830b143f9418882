/*
 * Builds a customer with a nested address, a null nullable field and a string list, and serializes
 * it to SXON with SxonSerializer. It prints the XML, then passes that text back to Deserialize
 * with the target type and prints the fields it read. Floor is left null so the output shows how a
 * null int? survives the round trip.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using org.ralnovel.Xml;

namespace org.ralnovel.Example
{
	public class Address
	{
		public string City { get; set; }
		public int? Floor { get; set; }
	}

	public class Customer
	{
		public string Name { get; set; }
		public decimal Balance { get; set; }
		public Address Address { get; set; }
		public List<string> Tags { get; set; }
	}

	/// <summary>
	/// Serializes a customer to SXON, prints the XML, reads it back and prints what it read.
	/// </summary>
	class Program
	{
		static void Main(string[] args)
		{
			Customer customer = new Customer
			{
				Name = "Ada",
				Balance = 12.5m,
				Address = new Address { City = "London", Floor = null },
				Tags = new List<string> { "first", "second" },
			};

			SxonSerializer serializer = new SxonSerializer();
			XDocument xml = serializer.Serialize(customer);
			Console.WriteLine(xml);

			// Deserialize takes the XML text and the target Type and returns object, so the result
			// is cast back to Customer.
			Customer read = (Customer)serializer.Deserialize(xml.ToString(), typeof(Customer));
			Console.WriteLine();
			// A null Floor is printed as the word "null" instead of an empty placeholder.
			Console.WriteLine("Read back: Name {0}, Balance {1}, Address.City {2}, Address.Floor {3}, Tags {4}", read.Name, read.Balance, read.Address.City, read.Address.Floor == null ? "null" : read.Address.Floor.ToString(), string.Join(", ", read.Tags));
		}
	}
}
