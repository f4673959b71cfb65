using System;
using System.Collections.Generic;

namespace Devart.SytaTor.DbObjects
{
	/// <summary>
	/// Reads a group of objects of one type ("Table", "Procedure"…) of one database from the server.
	/// </summary>
	public interface IDbObjectDescriber
	{
		IDataConnectionSupport ConnectionSupport { get; set; }

		bool CacheObjects { get; set; }

		ITextCache TextCache { get; set; }

		string DatabaseName { get; set; }

		string GroupName { get; set; }

		/// <summary>
		/// The object names to read; null reads the whole group.
		/// </summary>
		object[] Criteria { get; set; }

		bool ForceRefresh { get; set; }

		bool CancelRequested { get; }

		IList<IDbObject> DescribedObjects { get; }

		event EventHandler<DbObjectFailedEventArgs> Failed;

		event EventHandler<DbObjectErrorEventArgs> Error;

		void Invoke();

		void Cancel();

		void DescribeSingleObject(IDbObject dbObject, object options);
	}
}
