using System;

namespace Devart.SytaTor
{
	/// <summary>
	/// Ids shared by the MySQL provider's parts.
	/// </summary>
	public static class Constants
	{
		/// <summary>
		/// The MySQL provider's id: the execution-warning rules are exported under it, and its services live in
		/// ServiceManager.GetContainer(MySqlProviderId).
		/// </summary>
		public static readonly Guid MySqlProviderId = new Guid("59F90733-4D68-4FDF-82A7-F0FCBF5460AA");
	}
}
