using System;

namespace org.ralnovel.Exceptions
{
	/// <summary>
	/// Base of the library's conditions: an exception that carries instructions on how to deal with it.
	/// </summary>
	public class RuntimeCondition : ApplicationException
	{
		private string _instructionText = string.Empty;

		public RuntimeCondition(string message) : base(message)
		{
		}

		public RuntimeCondition(string message, string instructionText) : base(message)
		{
			_instructionText = instructionText;
		}

		public string InstructionText
		{
			get { return _instructionText; }
		}
	}
}
