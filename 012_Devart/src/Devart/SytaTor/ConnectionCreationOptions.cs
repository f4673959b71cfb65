namespace Devart.SytaTor
{
	/// <summary>
	/// How SytaTorUtils.CreateConnection makes a connection.
	/// </summary>
	public enum ConnectionCreationOptions
	{
		Default
	}
}
