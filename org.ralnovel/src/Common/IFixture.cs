using System;
using System.Web.Mvc;

namespace org.ralnovel.Common
{
	/// <summary>
	/// Represents a setup collection for a data grouping
	/// or other facility whereby there is a large collection of
	/// IDs mapped to a corresponding set of strings.
	/// </summary>
	[Obsolete( "The Fixture class and IFixture interface have been deprecated.  Callers should instead use an indexed Factype class such as Factype32." )]
	public interface IFixture
	{
		/// <summary>
		/// Each entry pairs an integer ID with the display string for it.
		/// </summary>
		int Id { get; }
		string Name { get; }
	}
}
