using System;
using Devart.Shell;

namespace Devart.SytaTor.ScriptSupport
{
	/// <summary>
	/// An object could not be built from its script: the model it was built for and the error in
	/// the script.
	/// </summary>
	public class ScriptObjectBuilderException : Exception
	{
		public ScriptObjectBuilderException(string message, object model, Error error)
			: base(message)
		{
			Model = model;
			Error = error;
		}

		public object Model { get; }

		public Error Error { get; }
	}
}
