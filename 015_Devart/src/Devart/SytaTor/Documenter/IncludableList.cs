/*
 * A List that also carries an Included flag, which both constructors set to true. Changing the
 * flag raises PropertyChanged with the name "Included".
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Devart.SytaTor.Documenter
{
    public class IncludableList<T> : List<T>, IIncludable, INotifyPropertyChanged
    {
        private bool _included;

        public IncludableList(int capacity)
            : base(capacity)
        {
            // No handler can be attached during construction, so this first assignment notifies
            // nobody.
            Included = true;
        }

        public IncludableList(IEnumerable<T> items)
            : base(items)
        {
            Included = true;
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        protected void OnPropertyCahnged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        #region IIncludable Members
        public bool Included
        {
            get { return _included; }
            set
            {
                // Assigning the current value again raises no event.
                if (_included != value)
                {
                    _included = value;
                    OnPropertyCahnged("Included");
                }
            }
        }
        #endregion
    }
}
