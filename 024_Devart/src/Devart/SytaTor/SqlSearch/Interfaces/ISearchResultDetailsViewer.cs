/*
 * Contract for a details pane that receives a result, supplies toolbar items and updates its
 * position.
 */
using System.Security.Principal;
using DevExpress.XtraBars;

namespace Devart.SytaTor.SqlSearch.Interfaces
{
	internal interface ISearchResultDetailsViewer
	{
        void OnReady(ISearchResultItem searchResult);
		BarItem[] GetToolBarItems();
		void UpdatePosition();
	}
}
