/*
 * Tracks which database objects a search covers and how many databases have been listed, and feeds
 * them to a tables view. The filter registers itself on that view in its constructor. Selected
 * object names are kept per database in the settings' DatabaseSchemas map, and that map also
 * builds the summary Text. Reset zeroes the database count and refreshes the view, going through
 * ServiceManager.SyncInvoke when an invoke is required. AddDatabase counts one more database and
 * passes its tables and views on to the view.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Devart.SytaTor;
using Devart.Shell;
using Devart.SytaTor.SqlSearch.Common;
using Devart.SytaTor.SqlSearch.View;

namespace SqlSearchControls
{
    internal class ObjectsFilter
    {
        public ObjectsFilter(SqlSearchSettings manager, TablesView presenter)
        {
            this.Enabled = true;
            this.presenter = presenter;
            this.presenter.Filter = this;
            this.manager = manager;
            this.SelectAll = true;
        }
        public string Text
        {
            get
            {
                if (this.SelectAll)
                {
                    return CommonServicesSR.SqlSearchObjectsString;
                }
                // With no databases added, the text reports that nothing was found, even if names
                // are still stored as selected.
                if (this.DatabaseCount == 0)
                {
                    return CommonServicesSR.SqlSearchNoObjectsFound;
                }
                string arg = ".";
                StringBuilder stringBuilder = new StringBuilder();
                // The countdown is checked after its decrement, so output stops after twelve
                // names: the twelfth is appended, then "...", even if no more names follow.
                int num = 10;
                bool truncated = false;
                foreach (KeyValuePair<string, ICollection<string>> keyValuePair in manager.DatabaseSchemas)
                {
                    foreach (string text in keyValuePair.Value)
                    {
                        // Names are joined with "; " and cut after their first dot, so
                        // sales.Orders shows as Orders; a name without a dot stays whole, because
                        // IndexOf returns -1.
                        stringBuilder.AppendFormat((stringBuilder.Length == 0) ? "{0}" : "; {0}", text.Substring(text.IndexOf(arg) + 1));
                        if (num-- < 0)
                        {
                            stringBuilder.Append("...");
                            truncated = true;
                            break;
                        }
                    }
                    if (truncated)
                    {
                        break;
                    }
                }
                return stringBuilder.ToString();
            }
        }
        public int PrimaryImageIndex => this.primaryImageIndex;
        public int SecondaryImageIndex => this.secondaryImageIndex;
        public bool SelectAll { get => selectAll; set => selectAll = value; }
        public int DatabaseCount { get => this.databaseCount; private set => this.databaseCount = value; }
        public bool Enabled { get => this.enabled; set => this.enabled = value; }
        public void Reset()
        {
            this.DatabaseCount = 0;

            // Both paths call NotifyObjectsChanged(true); the invoked path reaches it through
            // RefreshPresenter.
            if (ServiceManager.SyncInvoke.InvokeRequired)
            {
                ServiceManager.SyncInvoke.Invoke(new Action(this.RefreshPresenter), null);
                return;
            }
            this.presenter.NotifyObjectsChanged(true);
        }

        public void AddDatabase(string database, IEnumerable<string> tables, IEnumerable<string> views)
        {
            int num = this.DatabaseCount;
            this.DatabaseCount = num + 1;
            this.presenter.AddDatabase(database, tables, views);
        }
        public void SetSelectedObjects(string database, ICollection<string> objects)
        {
            // An empty selection removes the database's entry rather than storing an empty set.
            if (objects.Count > 0)
            {
                this.manager.DatabaseSchemas[database] = objects;
                return;
            }
            this.manager.DatabaseSchemas.Remove(database);
        }
        private void RefreshPresenter() => this.presenter.NotifyObjectsChanged(true);
        private TablesView presenter;
        private SqlSearchSettings manager;
        private bool selectAll;
        private int databaseCount;
        private bool enabled;
        /// <summary>
        /// The image indices are looked up once, when each instance is created.
        /// </summary>
        private int primaryImageIndex = ServiceManager.Images.GetImageIndex(1019, SkinColors.Default);
        private int secondaryImageIndex = ServiceManager.Images.GetImageIndex(1009, SkinColors.Default);
    }
}
