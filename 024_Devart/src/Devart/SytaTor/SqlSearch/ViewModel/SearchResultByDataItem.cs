/*
 * Wraps one result of a search through table data as a row of the search results grid. Properties
 * marked with ResourceDisplayName become visible columns, and those marked Browsable(false) stay
 * hidden. Each value and action is read from, or passed to, the wrapped IFindObjectResult.
 * GetDataTable turns the result's MatchData XML into a DataTable.
 */
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using Devart.SytaTor;
using Devart.SytaTor.SqlSearch;
using Devart.SytaTor.SqlSearch.Interfaces;
using Devart.SytaTor.UI;
using Devart.Shell.Core.Interfaces.Attributes;
using SearchOperations;

namespace Devart.SytaTor.SqlSearch.ViewModel
{
    internal class SearchResultByDataItem : ISearchResultItem
    {
        private IFindObjectResult findResult;
        private ImagedValue name;

        public SearchResultByDataItem(IFindObjectResult result)
        {
            findResult = result;
            name = new ImagedValue(result.ImageIndex, result.Name);
            // MatchesCount is copied only here, so the column keeps the count the result had at
            // construction even if the result's own count changes later.
            MatchesCount = findResult.MatchesCount;
        }

        [ResourceDisplayName(typeof(CommonServicesSR), "SqlSearchColumnName")]
        public ImagedValue Name
        {
            get { return name; }
        }

        [ResourceDisplayName(typeof(CommonServicesSR), "SqlSearchColumnSchema")]
        public string Schema
        {
            get { return findResult.Schema; }
        }

        [ResourceDisplayName(typeof(CommonServicesSR), "SqlSearchColumnDatabase")]
        public string Database
        {
            get { return findResult.Owner; }
        }

        [ResourceDisplayName(typeof(CommonServicesSR), "SqlSearchColumnObjectType")]
        public string DisplayObjectType
        {
            get { return SytaTorUtils.GetStringResourceByType(findResult.ObjectType, false); }
        }

        [ResourceDisplayName(typeof (CommonServicesSR), "SqlSearchColumnMatchesCount")]
        public int MatchesCount { get; private set; }

        [Browsable(false)]
        public string ObjectType
        {
            get { return findResult.ObjectType; }
        }

        [Browsable(false)]
        public bool CanBeDropped
        {
            // A result with an owner object cannot be dropped; only results whose OwnerObject is
            // null report true.
            get { return findResult.OwnerObject == null; }
        }

        [Browsable(false)]
        public int Position
        {
            get { return findResult.Position; }
            set { findResult.Position = value; }
        }

        public void Navigate()
        {
            findResult.Navigate();
        }

        public void Edit()
        {
            // Data results always open in Body mode, because this item keeps no search mode of its
            // own.
            findResult.Edit(ObjectSearchMode.Body);
        }

        public bool Drop()
        {
            return findResult.Drop();
        }

        public string GetDdlObject()
        {
            // Data results have no DDL to show, so callers receive an empty string rather than
            // null.
            return string.Empty;
        }

        public bool IsDependent(ISearchResultItem item)
        {
            // A data row never counts as dependent on another row, so this is false for any
            // argument, including null.
            return false;
        }

        public void NavigateToSource()
        {
            findResult.NavigateToSource(ObjectSearchMode.Body);
        }

        public IDbObject GetDbObject()
        {
            return findResult.CreateDbObject();
        }

        public DataTable GetDataTable()
        {
            DataTable table = new DataTable();

            // MatchData must hold XML that DataTable's ReadXml accepts; a null MatchData makes the
            // StringReader constructor throw ArgumentNullException.
            using(StringReader reader = new StringReader(findResult.MatchData))
            {
                using(XmlTextReader xmlReader = new XmlTextReader(reader))
                {
                    // With no resolver set, the reader does not fetch external resources, such as
                    // DTDs, that the match XML might reference.
                    xmlReader.XmlResolver = null;
                    table.TableName = "CacheTable";
                    ((IXmlSerializable)table).ReadXml(xmlReader);
                    xmlReader.Close();
                    reader.Close();
                }
            }

            return table;
        }
    }
}
