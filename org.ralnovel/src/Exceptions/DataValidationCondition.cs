using System;

namespace org.ralnovel.Exceptions
{
	/// <summary>
	/// This Condition identifies problems with data validation.  
	/// Note that anticipated data validation problems could be validated before performing an operation,
	/// which requires data validation to complete successfully, and deal with those problems prior
	/// to attempting the operation.
	/// </summary>
	public class DataValidationCondition : RuntimeCondition
	{
		/// <summary>
		/// The message of the exception if you do not set the message and instructionText yourself.
		/// </summary>
		public const string DEFAULT_MESSAGE = "Validation of data failed on one or more class members.";

		public DataValidationCondition() : base(DEFAULT_MESSAGE)
		{
		}

		protected DataValidationCondition(string message, string instructionText) : base(message, instructionText)
		{
		}

		/// <summary>
		/// This class just identifies an object member name (MemberName) and the violations that it contains.
		/// </summary>
		public class InvalidMember
		{
			private string _memberName = string.Empty;
			private System.Collections.Specialized.StringCollection _violations = new System.Collections.Specialized.StringCollection();

			#region Properties

			public string MemberName
			{
				get { return _memberName; }
				set { _memberName = value; }
			}

			public System.Collections.Specialized.StringCollection Violations
			{
				get { return _violations; }
			}

			#endregion

			#region Constructors
			/// <summary>
			/// Default constructor, useful for serializing this type.
			/// </summary>
			public InvalidMember()
			{
			}

			/// <summary>
			/// This constructor creates a valid member and pases in the name of the member, but no voilations.
			/// </summary>
			/// <param name="memberName">The name of the class member that is considered invalid.</param>
			public InvalidMember(string memberName)
			{
				_memberName = memberName;
			}

			/// <summary>
			/// This constructor idenfiies that a voilation exists on the named member.
			/// </summary>
			/// <param name="memberName">The name of the member on which the violation occurred.</param>
			/// <param name="violation">The name of the violation that was detected.</param>
			public InvalidMember(string memberName, string violation)
			{
				_memberName = memberName;
				_violations.Add(violation);
			}

			#endregion
		}


		/// <summary>
		/// A strongly typed dictionary of foremost invalid members, with a string indexer.
		/// </summary>
		public class InvalidMembersDictionary : System.Collections.DictionaryBase
		{

			public System.Collections.ICollection Keys
			{
				get { return this.Dictionary.Keys; }
			}

			public InvalidMember this[string key]
			{
				get { return (InvalidMember)this.Dictionary[key]; }
				set { this.Dictionary[key] = value; }
			}

			/// <summary>
			/// Adds the specified member as a new member, or merges its violations into an existing one.
			/// </summary>
			/// <param name="invalidMember">The invalid member and the violations that were detected on it.</param>
			public void Add(InvalidMember invalidMember)
			{
				// A duplicate name appends its violations to the stored member, keeping repeats,
				// and the incoming object is dropped; a null MemberName fails as a key.
				if (this.Dictionary.Contains(invalidMember.MemberName))
				{
					InvalidMember member = (InvalidMember)this.Dictionary[invalidMember.MemberName];
					foreach (string violation in invalidMember.Violations)
					{
						member.Violations.Add(violation);
					}
				}
				else
				{
					this.Dictionary.Add(invalidMember.MemberName, invalidMember);
				}
			}

			/// <summary>
			/// Idenfies whether a specified member name is invalid
			/// </summary>
			/// <param name="key">The dictionary key, which is the name of the member in question.</param>
			/// <returns>True if the member is contained within this dictionary.</returns>
			public bool Contains(string key)
			{
				return this.Dictionary.Contains(key);
			}
		}

		private InvalidMembersDictionary _invalidMembers = new InvalidMembersDictionary();

		/// <summary>
		/// Gets a strongly typed Invalid Members Collection consisting of InvalidMember types.
		/// </summary>
		public InvalidMembersDictionary InvalidMembers
		{
			get	{return _invalidMembers;}
		}
	}
}
