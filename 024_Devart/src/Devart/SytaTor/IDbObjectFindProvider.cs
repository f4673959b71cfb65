/*
 * Defines a server type's search engine. Search settings are read/write properties, and there are
 * queries for object types, group names and databases. StartSearch and CancelOperation run and
 * stop a search, and events report its start, its stop and each added result.
 */
using System;
using System.Collections.Generic;
using Devart.Shell;

namespace Devart.SytaTor
{
	/// <summary>
	/// A server type's search engine: finds objects by name or definition, or rows by value.
	/// </summary>
	public interface IDbObjectFindProvider
	{
		IDataConnectionSupport ConnectionSupport { get; set; }

		bool CombineNameAndSource { get; set; }

		string FindWhat { get; set; }

		string NameFilter { get; set; }

		IDictionary<string, ICollection<string>> FindObjects { get; set; }

		string[] OwnerObjects { get; set; }

		FindOptions FindOptions { get; set; }

		List<string> FindTypes { get; set; }

		List<IFindObjectResult> Results { get; }

		List<string> GetSearchObjectTypes(ObjectSearchMode mode);

		string GetDisplayGroupNameByType(string groupType);

		string GetTypeGroupName(string typeName);

		IEnumerable<string> GetAvailableDatabases();

		/// <summary>
		/// Returns a flag and hands back the owner's tables and views through out parameters, using
		/// asyncCallback during the lookup.
		/// </summary>
		bool GetObjectsForDataSearch(string owner, IAsyncOperation asyncCallback, out IEnumerable<string> tables, out IEnumerable<string> views);

		/// <summary>
		/// firstOperation defaults to true, so a call that omits it passes true.
		/// </summary>
		void StartSearch(ObjectSearchMode searchMode, bool firstOperation = true);

		void CancelOperation();

		bool IsSystemDatabase(string database);

		event EventHandler OperationStart;

		event EventHandler<EventArgs<bool>> OperationStop;

		event DelegateAddItem AddResultItem;
	}
}
