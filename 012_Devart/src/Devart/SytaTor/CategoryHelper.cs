using System;
using System.Linq;
using Devart.Shell;

namespace Devart.SytaTor
{
	/// <summary>
	/// The category of a server's database as the documents show it: the category of the saved connection of the provider
	/// whose open connection reaches that server.
	/// </summary>
	public sealed class CategoryHelper
	{
		private readonly string providerId;

		private CategoryHelper (string providerId)
		{
			this.providerId = providerId;
		}

		public static Indexer Instances { get; } = new Indexer();

		public sealed class Indexer
		{
			public CategoryHelper this[string providerId]
			{
				get { return new CategoryHelper(providerId); }
			}
		}

		/// <summary>
		/// Guid.Empty when no such connection has a category (and returnDefaultCategory is false; there is no default category).
		/// </summary>
		public Guid GetCategoryId (string serverIdentity, string database, bool returnDefaultCategory)
		{
			IDataConnectionService connections = ServiceManager.GetService<IDataConnectionService>();
			IDataConnection found = connections?.GetConnections().FirstOrDefault(c => c.ConnectionSupport != null && c.ConnectionSupport.Provider == providerId
				&& c.ConnectionSupport.IsOpen && c.ConnectionSupport.ServerIdentity == serverIdentity);
			return found?.CategoryId ?? Guid.Empty;
		}
	}
}
