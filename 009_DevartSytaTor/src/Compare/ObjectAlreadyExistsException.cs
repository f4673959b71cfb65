using System;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// An object to be created is already there (a scripts folder already holds its file).
	/// </summary>
	public class ObjectAlreadyExistsException : Exception
	{
		public ObjectAlreadyExistsException(string message)
			: base(message)
		{
		}
	}
}
