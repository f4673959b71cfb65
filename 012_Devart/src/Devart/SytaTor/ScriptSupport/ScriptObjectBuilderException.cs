using System;
using Devart.Shell;

namespace Devart.SytaTor.ScriptSupport
{
	/// <summary>
	/// A script's object could not be built into its model: the model it was building, where in the script, the error
	/// the builder reported, and the script's text that failed.
	/// </summary>
	[Serializable]
	public class ScriptObjectBuilderException : Exception
	{
		public ScriptObjectBuilderException(string message, IDbObjectModel model, ILocation location, IError error, string fragment, Exception innerException = null)
			: base(message, innerException)
		{
			Model = model;
			Location = location;
			Error = error;
			Fragment = fragment;
		}

		public IDbObjectModel Model { get; }

		public ILocation Location { get; }

		public IError Error { get; }

		public string Fragment { get; }
	}
}
