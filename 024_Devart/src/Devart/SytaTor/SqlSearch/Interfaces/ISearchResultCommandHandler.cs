/*
 * Contract for the handler of commands on search results: it exposes the search mode, the Object
 * Explorer flag and whether commands are enabled, and it checks and performs deletion, navigation
 * and clearing.
 */
using System.Collections.Generic;
using System.Security.Principal;

namespace Devart.SytaTor.SqlSearch.Interfaces
{
	internal interface ISearchResultCommandHandler
	{
		ObjectSearchMode SearchMode { get; }
		bool UseObjectExplorer { get; }
        bool IsCommandEnable { get; }
        bool CanDeleteObjects(IEnumerable<IDbObject> dbObjects);
        void DeleteObjects(IEnumerable<IDbObject> dbObjects);
        bool CanNavigateToSource();
        void NavigateToExplorer(IEnumerable<IDbObject> dbObjects);

        bool CanClearAll();
        void Clear();
    }
}
