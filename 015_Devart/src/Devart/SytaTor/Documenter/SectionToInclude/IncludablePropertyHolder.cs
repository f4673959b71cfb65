/*
 * Presents one property name as a tri-state checkbox over every model in the holder's source
 * collections. Setting Included writes the flag into each model's matching property, or into the
 * model's Properties object when the name is "Properties", and then recomputes the cached state.
 * CheckState reads that cache and computes it on first use, and its setter forwards to Included.
 */
using Devart.SytaTor.Documenter.Interfaces;
using Devart.Shell.Common;

namespace Devart.SytaTor.Documenter.SectionToInclude
{
    public class IncludablePropertyHolder : PropertyHolder, IIncludable
    {
        #region Public constructors

        public IncludablePropertyHolder()
        {
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Returns true only when the combined state is Checked, so a mix of included and excluded
        /// models reads as false.
        /// </summary>
        public bool Included
        {
            get
            {
                return this.CheckState == (int)System.Windows.Forms.CheckState.Checked;
            }

            set
            {
                foreach (var collection in this.SourceList)
                {
                    foreach (var model in collection.Objects)
                    {
                        // The name "Properties" switches the model's whole property set instead of
                        // one property, and the continue skips section registration for it.
                        if (this.Name == "Properties")
                        {
                            ((IIncludable)model.Properties).Included = value;
                            continue;
                        }

                        IProperty property = null;
                        // A property of this name is taken before a member of the same name. A
                        // model with neither is left unchanged.
                        if (model.HasProperty(this.Name))
                        {
                            property = model.GetProperty(this.Name);
                        }
                        else if (model.HasMember(this.Name))
                        {
                            property = model.GetMember(this.Name);
                        }
                        else
                        {
                            continue;
                        }

                        ((IIncludable)property).Included = value;

                        // The section is registered only when the model itself is included and the
                        // collection is a CollectionViewModel; otherwise only the flag changes.
                        var includable = model as IIncludable;
                        if (includable != null && includable.Included)
                        {
                            (collection as ViewModel.CollectionViewModel)?.RegisterIncludedSection(model, property);
                        }
                    }
                }

                // The state is recomputed from the models rather than taken from value, so the
                // cache matches what was actually written.
                this.cachedCheckState = this.ComputeCheckState();
                this.OnPropertyChanged("Included");
            }
        }

        public int CheckState
        {
            get
            {
                // A negative cache means the state has not been computed yet. After that, only the
                // Included setter refreshes it, so flags changed on the models by other code are
                // not seen here.
                if (this.cachedCheckState < 0)
                {
                    this.cachedCheckState = this.ComputeCheckState();
                }

                return this.cachedCheckState;
            }

            set
            {
                // Only Checked includes; Unchecked and Indeterminate both exclude every matching
                // property.
                this.Included = value == (int)System.Windows.Forms.CheckState.Checked;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Each included item adds one and each excluded item subtracts one, so checkedCount equals
        /// totalCount when all are included and equals its negation when none are. For example,
        /// three matching models with two included give 2 - 1 = 1 against 3, which is
        /// Indeterminate.
        /// </summary>
        private int ComputeCheckState()
        {
            var checkedCount = 0;
            int totalCount = 0;

            if (this.Name == "Properties")
            {
                foreach (var collection in this.SourceList)
                {
                    totalCount += collection.ObjectsCount;
                    foreach (var model in collection.Objects)
                    {
                        if (((IIncludable)model.Properties).Included)
                        {
                            ++checkedCount;
                        }
                        else
                        {
                            --checkedCount;
                        }
                    }
                }
            }
            else
            {
                foreach (var collection in this.SourceList)
                {
                    totalCount += collection.ObjectsCount;
                    foreach (var model in collection.Objects)
                    {
                        IProperty property = null;
                        if (model.HasProperty(this.Name))
                        {
                            property = model.GetProperty(this.Name);
                        }
                        else if (model.HasMember(this.Name))
                        {
                            property = model.GetMember(this.Name);
                        }
                        else
                        {
                            // A model without the name is taken out of the total, so it counts
                            // neither way.
                            --totalCount;
                            continue;
                        }

                        if (((IIncludable)property).Included)
                        {
                            ++checkedCount;
                        }
                        else
                        {
                            --checkedCount;
                        }
                    }
                }
            }

            // With no matching models both counts are zero, so this first test returns Checked.
            if (totalCount == checkedCount)
            {
                return (int)System.Windows.Forms.CheckState.Checked;
            }

            if (totalCount == -1 * checkedCount)
            {
                return (int)System.Windows.Forms.CheckState.Unchecked;
            }

            return (int)System.Windows.Forms.CheckState.Indeterminate;
        }

        #endregion

        #region Private fields

        /// <summary>
        /// Holds -1 until the state is first computed. Real CheckState values are never negative.
        /// </summary>
        private int cachedCheckState = -1;

        #endregion
    }
}
