/*
 * Wraps an includable property so that its Included flag is read from and written to the wrapped
 * property.
 */
using Devart.SytaTor.Documenter;
using Devart.Shell.Common;
using PropertyWrappers;

namespace IncludableWrappers
{
    /// <summary>
    /// Editable IIncludable property.
    /// </summary>
    class IncludablePropertyWrapper : PropertyWrapper, IIncludable
    {
        public IncludablePropertyWrapper(IProperty property, string owner)
            : base(property, owner) { }

        public bool Included
        {
            get { return ((IIncludable)GetWrappedProperty()).Included; }
            // Writes through and raises Included only when the value really changes, and that
            // notification drives the uid recording in ObjectViewModel.
            set
            {
                IIncludable included = (IIncludable)GetWrappedProperty();
                if (included != null && included.Included != value)
                {
                    included.Included = value;
                    OnPropertyChanged("Included");
                }
            }
        }
    }
}
