using System;

namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// Two definitions name the same object: Duplicating is the model of the second one met.
	/// </summary>
	[Serializable]
	public class ObjectAlreadyExistsException : Exception
	{
		public ObjectAlreadyExistsException(string message, IDbObjectModel duplicating)
			: base(message)
		{
			Duplicating = duplicating;
		}

		public IDbObjectModel Duplicating { get; }
	}
}
