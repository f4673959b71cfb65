/*
 * Wraps an IProperty for editing. Visible, Name, PresentationType and DisplayName are read live
 * from the wrapped property, while Value is a separate copy taken at construction.
 */
using Devart.Shell.Common;
using Devart.SytaTor.Documenter;
using Devart.ComponentModel.MVVM;

namespace PropertyWrappers
{
    /// <summary>
    /// Editable property.
    /// </summary>
    class PropertyWrapper : ViewModelBase, IProperty
    {
        private object m_Value;
        private IProperty m_Holder;
        private string m_Owner;

        public PropertyWrapper(IProperty property, string owner)
        {
            SetWrappedProperty(property);
            m_Value = GetWrappedProperty().Value;
            Owner = owner;
        }

        protected IProperty GetWrappedProperty()
        {
            return m_Holder;
        }

        private void SetWrappedProperty(IProperty property)
        {
            m_Holder = property;
        }

        public bool Visible { get { return GetWrappedProperty().Visible; } }

        public string Name { get { return GetWrappedProperty().Name; } }

        /// <summary>
        /// Setting Value changes only the wrapper. The comparison on object is by reference, so
        /// assigning a different boxed copy of an equal value still raises Value.
        /// </summary>
        public object Value
        {
            get { return m_Value; }
            set
            {
                if (m_Value != value)
                {
                    m_Value = value;
                    OnPropertyChanged("Value");
                }
            }
        }
        /// <summary>
        /// Holds the parent property's name for items of a nested list and becomes the owner part
        /// of their uid. It is null for top-level entries.
        /// </summary>
        public string Owner
        {
            get { return m_Owner; }
            private set { m_Owner = value; }
        }

        public PresentationType PresentationType { get { return GetWrappedProperty().PresentationType; } }

        public string DisplayName { get { return GetWrappedProperty().DisplayName; } }
    }
}
