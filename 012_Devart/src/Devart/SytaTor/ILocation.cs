namespace Devart.SytaTor
{
	/// <summary>
	/// Where models come from: for server models, the connection they were read through.
	/// </summary>
	public interface ILocation
	{
		IDataConnectionSupport ConnectionSupport { get; }

		/// <summary>
		/// The document (file) the object's text is in; null for a server.
		/// </summary>
		string Moniker { get; }

		/// <summary>
		/// Where in that document the object's text is.
		/// </summary>
		Devart.Shell.TextSpan TextSpan { get; }
	}
}
