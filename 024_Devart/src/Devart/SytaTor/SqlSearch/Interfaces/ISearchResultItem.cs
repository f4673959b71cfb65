/*
 * Contract for one search hit: its imaged name, schema, database and object types, a settable
 * position, and operations to navigate, edit, drop, or fetch its DDL, database object or data
 * table.
 */
using System.Data;
using Devart.SytaTor.UI;

namespace Devart.SytaTor.SqlSearch.Interfaces
{
	internal interface ISearchResultItem
	{
		ImagedValue Name { get; }
		string Schema { get; }
		string Database { get; }
		string DisplayObjectType { get; }
		string ObjectType { get; }
		bool CanBeDropped { get; }
        int Position { get; set; }
        bool IsDependent(ISearchResultItem item);
        void Navigate();
        void NavigateToSource();
        void Edit();
        bool Drop();
        string GetDdlObject();
        IDbObject GetDbObject();
        DataTable GetDataTable();
    }
}
