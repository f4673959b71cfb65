namespace Devart.SytaTor
{
	/// <summary>
	/// A named, saved connection to a server.
	/// </summary>
	public interface IDataConnection
	{
		string Id { get; }

		string Name { get; }

		string Database { get; }

		IDataConnectionSupport ConnectionSupport { get; }

		string GetDefaultName();

		/// <summary>
		/// The connection's category (Guid.Empty for none).
		/// </summary>
		System.Guid CategoryId { get; }

		/// <summary>
		/// The server type's id, as its connection support's.
		/// </summary>
		string Provider { get; }
	}
}
