/*
 * Describes one search hit: where it was found, its match count and matched text. It also offers
 * actions that script, drop, open or edit the object.
 */
using System;
using System.Collections.Generic;

namespace Devart.SytaTor
{
	/// <summary>
	/// One search hit.
	/// </summary>
	public interface IFindObjectResult
	{
		string Name { get; }

		string Schema { get; }

		string Owner { get; }

		string OwnerObject { get; }

		string OwnerObjectType { get; }

		string ObjectType { get; }

		string FullName { get; }

		int MatchesCount { get; }

		/// <summary>
		/// Position and IsInvalidObject are the only settable members; everything else is read-only
		/// to callers.
		/// </summary>
		int Position { get; set; }

		string MatchData { get; }

		IEnumerable<Tuple<int, string>> DDLMatches { get; }

		int ImageIndex { get; }

		bool IsInvalidObject { get; set; }

		string GenerateDDL();

		IDbObject CreateDbObject();

		bool Drop();

		void Navigate();

		void NavigateToSource(ObjectSearchMode searchMode);

		void Edit(ObjectSearchMode searchMode);
	}
}
