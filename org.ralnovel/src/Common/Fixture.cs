using System;
using System.Collections.Generic;
using System.Reflection;

namespace org.ralnovel.Common
{
	/// <summary>
	/// Base class of all typical fixture (enumeration) classes.
	/// </summary>
	[Obsolete("The Fixture class and IFixture interface have been deprecated.  Callers should instead use an indexed Factype class such as Factype32.")]
	public abstract class Fixture : IFixture
	{
		#region fields

		private int _id;
		private string _name;

		#endregion

		#region public static methods

		/// <summary>
		/// Converts a fixture value into a string based upon the underlying fixture member name.
		/// </summary>
		public static string ToString<T>(T fixture) where T : IFixture
		{
			Type ImpliedType = fixture.GetType();
			FieldInfo[] AllFields = ImpliedType.GetFields();

			foreach (FieldInfo AField in AllFields)
			{
				// Only public static fields whose declared type is exactly the runtime type count,
				// and the match is by reference, so an equal but separate instance finds no name.
				if (AField.FieldType == ImpliedType && AField.IsStatic == true)
				{
					Object TestFixture = AField.GetValue(null);
					if (TestFixture == (object)fixture)
					{
						// This is the field name, not the Name property, which can differ.
						return AField.Name;
					}
				}
			}

			// Null when no such field holds this instance.
			return null;
		}

		/// <summary>
		/// Parses a string value to discover the corresponding fixture value.
		/// </summary>
		public static T Parse<T>(string name) where T : IFixture
		{
			// A null name throws here. Matching ignores case and compares against field names via
			// ToString, not Name.
			name = name.ToLower();

			List<T> AllValues = BuildDefaultList<T>();
			foreach (T ATestFixture in AllValues)
			{
				if (ATestFixture.ToString().ToLower() == name)
				{
					return ATestFixture;
				}
			}
			// The message shows the lower-cased name, not the caller's text.
			throw new ArgumentException(String.Format("Value {0} is not a member of {1}", name, typeof(T).ToString()));
		}

		/// <summary>
		/// Parses an integer value to discover the corresponding fixture value.
		/// </summary>
		public static T Parse<T>(int id) where T : IFixture
		{
			List<T> AllValues = BuildDefaultList<T>();
			foreach (T ATestFixture in AllValues)
			{
				// If two members share an Id, the first in field order wins.
				if (ATestFixture.Id == id)
				{
					return ATestFixture;
				}
			}
			throw new ArgumentException(String.Format("Value {0} is not a member of {1}", id, typeof(T).ToString()));
		}

		/// <summary>
		/// Gets an array of all strings supporting a given Fixture.
		/// </summary>
		public static string[] GetNames<T>() where T : IFixture
		{
			var ValueCollection = Fixture.BuildDefaultList<T>();

			string[] Result = new string[ValueCollection.Count];
			for (int Index = 0; Index < Result.Length; Index++)
			{
				// These are Name values, which Parse(string) does not match against.
				Result[Index] = ValueCollection[Index].Name;
			}

			return Result;
		}

		/// <summary>
		/// Builds a complete list of fixtures supporting a given Fixture class.
		/// </summary>
		public static List<T> BuildDefaultList<T>() where T : IFixture
		{
			List<T> Result = new List<T>();

			Type ImpliedType = typeof(T);
			// Reflection returns fields in no guaranteed order, so the list order is not fixed.
			FieldInfo[] AllFields = ImpliedType.GetFields();

			foreach (FieldInfo AField in AllFields)
			{
				// With T as a base type, members declared as a subtype are not listed.
				if (AField.FieldType == ImpliedType && AField.IsStatic == true)
				{
					T TestValue = (T)AField.GetValue(null);
					Result.Add(TestValue);
				}
			}

			return Result;
		}

		/// <summary>
		/// Builds a list of fixtures supporting a given Fixture class that 
		/// are determined to be members by a given filterig delegate.
		/// </summary>
		public static List<T> BuildFilteredList<T>(FixtureFilterCriteria<T> filteringDelegate) where T : IFixture
		{
			List<T> Result = BuildDefaultList<T>();
			// Walking backwards keeps RemoveAt from shifting the items not yet tested.
			for (int Index = Result.Count - 1; Index >= 0; Index--)
			{
				bool IsMember = filteringDelegate(Result[Index]);
				if (!IsMember)
				{
					Result.RemoveAt(Index);
				}
			}

			return Result;
		}

		/// <summary>
		/// A default comparison delegate used in sorting.  Resolves values by text name.
		/// </summary>
		public static int ComparisonByText<T>(T itemA, T itemB) where T : IFixture
		{
			// A null Name on itemA throws.
			return itemA.Name.CompareTo(itemB.Name);
		}

		#endregion

		#region public static operators

		/// <summary>
		/// Implicitly converts a Fixture into its corresponding integer Id.
		/// </summary>
		public static implicit operator int(Fixture fixture)
		{
			return fixture.Id;
		}

		/// <summary>
		/// Implicitly converts a Fixture into its corresponding string.
		/// </summary>
		public static implicit operator string(Fixture fixture)
		{
			return fixture.ToString();
		}

		#endregion

		#region protected constructors

		/// <summary>
		/// Constructs a Fixture from the supplied values.  
		/// Protected because it is only used by child classes to construct static field instances.
		/// </summary>
		protected Fixture(int id, string name)
		{
			this._id = id;
			this._name = name;
		}

		#endregion

		#region public properties

		/// <summary>
		/// Returns an integer identity associated with this Fixture.
		/// </summary>
		public int Id
		{
			get { return _id; }
		}

		/// <summary>
		/// Returns a string identity associated with this Fixture.
		/// </summary>
		public string Name
		{
			get { return _name; }
		}
		#endregion

		#region public methods

		/// <summary>
		/// Overrides the default ToString method to return the textual representation of this instance.
		/// </summary>
		public override string ToString()
		{
			// The runtime type is used inside, so subclasses resolve their own fields despite T
			// being Fixture.
			return Fixture.ToString<Fixture>(this);
		}

		#endregion

		#region public delegate

		public delegate bool FixtureFilterCriteria<T>(T criteria);

		#endregion
	}
}
