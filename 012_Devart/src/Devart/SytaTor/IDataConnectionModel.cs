using System;

namespace Devart.SytaTor
{
	/// <summary>
	/// What identifies a connection across runs: an id that stays the same for the same server and
	/// login, and its name.
	/// </summary>
	public interface IDataConnectionModel
	{
		Guid Id { get; }

		string Name { get; }

		/// <summary>
		/// The id of the database provider ("MySql"), whose container serves the connection.
		/// </summary>
		string Provider { get; }
	}
}
