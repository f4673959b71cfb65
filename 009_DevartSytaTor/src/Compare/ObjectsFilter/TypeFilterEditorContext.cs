/*
 * Bundles the three inputs that TypeFilterEditorForm reads: the component that feeds its filter
 * control, the collection of per-type filter models, and the filter to show first. The constructor
 * sets all three, and the private setters keep these references from being replaced afterward.
 */
using System.Collections.Generic;
using DevExpress.XtraEditors.Filtering;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Compare.Model;

namespace Devart.SytaTor.Compare.ObjectsFilter
{
	internal class TypeFilterEditorContext
	{
		private IFilteredComponent filteredComponent;

		/// <summary>
		/// The form clears this collection and refills it with edited copies when OK is pressed, so
		/// it must accept Clear and Add.
		/// </summary>
		private ICollection<FilterViewModel> filters;

		private FilterViewModel currentFilter;

		public TypeFilterEditorContext(IFilteredComponent filteredComponent, ICollection<FilterViewModel> filters, FilterViewModel currentFilter)
		{
            FilteredComponent = filteredComponent;
            Filters = filters;
            CurrentFilter = currentFilter;
		}

        public IFilteredComponent FilteredComponent
		{
			get
			{
				return filteredComponent;
			}
            private set
            {
                filteredComponent = value;
            }
        }

        public ICollection<FilterViewModel> Filters
		{
			get
			{
				return filters;
			}
            private set
            {
                filters = value;
            }
        }

        public FilterViewModel CurrentFilter
		{
			get
			{
				return currentFilter;
			}
            private set
            {
                currentFilter = value;
            }
        }
	}
}
