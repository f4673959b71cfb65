/*
 * Keeps the database choice for the SQL search: the known databases live in a private list, and
 * the chosen ones live in the collection the settings return from GetDatabases. SetAndValidate
 * loads the known list and keeps at most one chosen database, while SetValues replaces the chosen
 * set. Both recompute the SelectAll tri-state and raise ValueListChanged. Text and the caption
 * methods build what the database picker shows, using captions from the search manager. The
 * constructor registers the owner with the view as its DatabasesHandler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Devart.SytaTor;
using Devart.SytaTor.SqlSearch.Common;

namespace Devart.SytaTor.SqlSearch.View
{
	internal class DatabaseListOwner
    {
		public DatabaseListOwner(SqlSearchSettings config, DatabasesView presenter, SearchManager ip)
		{
            this.services = ip;

            
            this.presenter = presenter;
            // The view gets a back reference to this owner here, so presenter must not be null.
            presenter.DatabasesHandler = this;
            this.config = config;
            this.selectedValues = new List<string>();
		}

        /// <summary>
        /// Holds the full list of known databases, filled by SetAndValidate and exposed by
        /// AllValues; the chosen databases live in the settings instead.
        /// </summary>
        private readonly IList<string> selectedValues;

        private DatabasesView presenter;
        private bool updateEnabled = false;
        private SqlSearchSettings config;
        private SearchManager services;

        [Bindable(true)]
        public bool UpdateEnabled
        {
            get
            {
                return updateEnabled;
            }
            set
            {
                updateEnabled = value;
            }
        }

        private CheckState m_SelectAll;

        public CheckState SelectAll
        {
            get
            {
                return m_SelectAll;
            }
            private set
            {
                m_SelectAll = value;
            }
        }

        public IEnumerable<string> SelectedValues()
        {
            return config.GetDatabases();
        }

        public IList<string> AllValues()
        {
            return selectedValues;
        }

        public string AllString()
        {
            return string.Format("{0} {1}", SqlSearchSR.AllCaption, this.services.DatabasesCaption);
        }

        public string SystemString()
        {
            return string.Format("{0} {1}", SqlSearchSR.SystemCaptionPrefix, this.services.DatabasesCaption);
        }

        public string DisplayText()
        {
            return this.services.DatabasesCaption;
        }

        public bool IsSystemValue(string value)
        {
            return this.services.IsSystemDatabase(value);
        }

        public void SetValues(IEnumerable<string> values)
        {
            // Clear and each Add call GetDatabases separately, so the new set reaches the settings
            // only while that method returns the same collection every time.
            this.config.GetDatabases().Clear();

            foreach (string str in values)
                this.config.GetDatabases().Add(str);    

            // With 3 known databases, choosing 0 gives Unchecked, 3 gives Checked, and 1 or 2
            // gives Indeterminate. The zero test comes first, so an empty choice is Unchecked even
            // when the known list is empty too.
            this.SelectAll = this.config.GetDatabases().Count == 0 ? CheckState.Unchecked : (this.config.GetDatabases().Count == this.AllValues().Count ? CheckState.Checked : CheckState.Indeterminate);
            this.OnValueListChanged();
        }

        public void SetAndValidate(IEnumerable<string> values, string validValue)
        {
            // The known list is replaced first so that the Contains test below, and the count
            // comparison inside SetValues, both see the new list.
            this.AllValues().Clear();
            foreach (string value in values)
                this.AllValues().Add(value);
            this.config.GetDatabases().Clear();

            // Only validValue survives as the choice, and only if it is in the new list. Otherwise
            // the choice is emptied through SetValues, which gives Unchecked. Either path raises
            // ValueListChanged once.
            if (AllValues().Contains(validValue))
            {
                this.config.GetDatabases().Add(validValue);
                // This is set directly rather than computed, so it stays Indeterminate even when
                // validValue is the only known database.
                this.SelectAll = CheckState.Indeterminate;

                this.OnValueListChanged();
            }
            else
                this.SetValues(new List<string>());
        }

        public string Text
        {
            get
            {               
                // The short all-databases caption is used only when everything is chosen and more
                // than one database is known. With one known database, its name is shown instead.
                // Chosen databases a and b give "a; b".
                if (this.SelectAll == CheckState.Checked && this.AllValues().Count > 1)
                    return this.AllString();
                else
                    if (this.SelectedValues() != null && this.SelectedValues().Count() > 0)
                    {
                        StringBuilder sb = new StringBuilder();

                        foreach (string val in this.SelectedValues())
                        {
                            sb.AppendFormat(sb.Length != 0 ? "; {0}" : "{0}", val);
                        }

                        return sb.ToString();
                    }
                    else
                        return UISR.SelectDatabases;
            }
        }

        #region Events to raise

        private void OnValueListChanged()
        {
            // The null check lets the change pass without effect when no handler is attached.
            if (this.ValueListChanged != null)
                ValueListChanged(this, new EventArgs());
        }

        public event EventHandler ValueListChanged;

        #endregion
    }
}
