using System;

namespace Devart.SytaTor
{
	/// <summary>
	/// How SytaTorUtils.CreateConnection makes a connection, and how a document gets the connection its file names:
	/// whether the user may be offered a new one, whether a connection other documents use may be taken.
	/// </summary>
	[Flags]
	public enum ConnectionCreationOptions
	{
		Default = 0,
		ProposeNewConnection = 1,
		IgnoreUsed = 2
	}
}
