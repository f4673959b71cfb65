using System;

namespace Devart.SytaTor.DbObjects
{
	/// <summary>
	/// A named object is not on the server.
	/// </summary>
	public class NotExistedException : Exception
	{
		public NotExistedException(string objectName)
			: base("Object " + objectName + " does not exist.")
		{
			ObjectName = objectName;
		}

		public string ObjectName { get; }
	}
}
