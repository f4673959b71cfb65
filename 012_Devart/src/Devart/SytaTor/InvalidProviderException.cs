using System;

namespace Devart.SytaTor
{
	/// <summary>
	/// A document names a database provider the program does not have.
	/// </summary>
	[Serializable]
	public class InvalidProviderException : Exception
	{
		public InvalidProviderException(string message)
			: base(message)
		{
		}
	}
}
