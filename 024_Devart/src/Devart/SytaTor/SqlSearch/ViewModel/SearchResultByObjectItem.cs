/*
 * Wraps one result of a search by object name or body as a row of the results grid, and remembers
 * which mode produced it. Visible columns come from the ResourceDisplayName properties, and the
 * Browsable(false) ones stay hidden. Values and actions go to the wrapped IFindObjectResult, and
 * Edit and NavigateToSource pass the stored mode along. IsDependent lets the results view tell
 * when two rows describe the same object, and the DDL text and its matches come from the result on
 * request.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Devart.SytaTor;
using Devart.SytaTor.SqlSearch;
using Devart.SytaTor.SqlSearch.Interfaces;
using Devart.SytaTor.UI;
using Devart.Shell.Core.Interfaces.Attributes;
using SearchOperations;

namespace Devart.SytaTor.SqlSearch.ViewModel
{
    internal class SearchResultByObjectItem : ISearchResultItem
    {
        private ObjectSearchMode searchMode;
        private IFindObjectResult findResult;

        public SearchResultByObjectItem(IFindObjectResult result, ObjectSearchMode mode)
        {
            searchMode = mode;
            findResult = result;
            Name = new ImagedValue((result.ImageIndex), result.Name);
            // Only ObjectName maps to the name label; any other mode, such as Body, shows the body
            // label.
            FoundIn = mode == ObjectSearchMode.ObjectName ? CommonServicesSR.SqlSearchName : CommonServicesSR.SqlSearchBody;
        }

        [ResourceDisplayName(typeof(CommonServicesSR), "SqlSearchColumnName")]
        public ImagedValue Name { get; private set; }

        [ResourceDisplayName(typeof(CommonServicesSR), "SqlSearchOwnerName")]
        public string OwnerName
        {
            // A top-level object has no owner, so the column shows an empty string instead of
            // null.
            get {return findResult.OwnerObject ?? string.Empty; }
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

        [ResourceDisplayName(typeof (CommonServicesSR), "SqlSearchColumnObjectType")]
        public string DisplayObjectType
        {
            get { return SytaTorUtils.GetStringResourceByType(findResult.ObjectType, false); }
        }

        [ResourceDisplayName(typeof(CommonServicesSR), "SqlSearchColumnFoundIn")]
        public string FoundIn { get; private set; }

        [Browsable(false)]
        public string ObjectType
        {
            get { return findResult.ObjectType; }
        }

        [Browsable(false)]
        public bool CanBeDropped
        {
            // True only for top-level results; a result nested in an owner object cannot be
            // dropped on its own.
            get { return findResult.OwnerObject == null; }
        }

        [Browsable(false)]
        public int Position
        {
            get { return findResult.Position; }
            set { findResult.Position = value; }
        }

        public bool IsDependent(ISearchResultItem item)
        {
            // Only another object-search row can match, so a data-search row or null yields false.
            var oritem = item as SearchResultByObjectItem;

            if (oritem == null)
                return false;

            // string.Equals compares ordinally and case-sensitively, so "dbo.T" and "DBO.T" of the
            // same type count as different objects; a row compared with itself gives true.
            if (string.Equals(oritem.findResult.ObjectType, findResult.ObjectType)
                && string.Equals(oritem.findResult.FullName, findResult.FullName))
            {
                return true;
            }

            return false;
        }

        public void Navigate()
        {
            findResult.Navigate();
        }

        public void Edit()
        {
            findResult.Edit(searchMode);
        }

        public bool Drop()
        {
            return findResult.Drop();
        }

        public string GetDdlObject()
        {
            return findResult.GenerateDDL();
        }

        public IEnumerable<Tuple<int, string>> GetDDLMatches()
        {
            return findResult.DDLMatches;
        }

        public void NavigateToSource()
        {
            findResult.NavigateToSource(searchMode);
        }

        public IDbObject GetDbObject()
        {
            return findResult.CreateDbObject();
        }

        System.Data.DataTable ISearchResultItem.GetDataTable()
        {
            // Object results carry no match table, so calling this on an object row always throws;
            // only the data-search row fills a table.
            throw new NotSupportedException();
        }
    }
}
