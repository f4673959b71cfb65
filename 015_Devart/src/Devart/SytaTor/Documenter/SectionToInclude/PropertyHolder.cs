/*
 * Stores a named property entry for the section-selection view together with the model collections
 * it applies to. It always reports itself as visible and as a Property presentation. Its name,
 * display name and value are plain stored fields that raise no change notification. The includable
 * holder walks SourceList to reach the models behind the entry.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Devart.SytaTor.Documenter.Interfaces;
using Devart.Shell.Common;
using Devart.ComponentModel.MVVM;

namespace Devart.SytaTor.Documenter.SectionToInclude
{
    [DebuggerDisplay("{Name}")]
    public class PropertyHolder : ViewModelBase, IProperty
    {
        #region Public constructors

        public PropertyHolder()
        {
        }

        #endregion

        #region IProperty

        public bool Visible
        {
            get
            {
                return true;
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                this.name = value;
            }
        }

        public object Value
        {
            get
            {
                return this.value;
            }

            set
            {
                this.value = value;
            }
        }

        public PresentationType PresentationType
        {
            get
            {
                return PresentationType.Property;
            }
        }

        public string DisplayName
        {
            get
            {
                return this.displayName;
            }

            set
            {
                this.displayName = value;
            }
        }

        /// <summary>
        /// Returns the live list, not a copy, so a caller that changes it changes this holder's
        /// sources.
        /// </summary>
        public List<IDocModelCollection> SourceList
        {
            get
            {
                return this.sources;
            }
        }

        public void AddSource(IDocModelCollection collection)
        {
            this.sources.Add(collection);
        }

        /// <summary>
        /// Appends the collections in order without filtering duplicates, so a collection added
        /// twice is visited twice when the includable holder sets or counts flags.
        /// </summary>
        public void AddSource(IEnumerable<IDocModelCollection> collections)
        {
            this.sources.AddRange(collections);
        }

        #endregion

        #region Private fields

        private string name;

        private object value;

        private string displayName;

        private List<IDocModelCollection> sources = new List<IDocModelCollection>();

        #endregion
    }
}
