/*
 * Exposes the timestamp and open-after-generation flags of a GenerationOptions object for data
 * binding. It reads and writes them directly on that object, so every view model holding the same
 * instance sees a change at once. Each setter raises a change notification only when the value
 * actually differs.
 */
using System.Runtime.CompilerServices;
using Devart.SytaTor.Documenter.Model;
using Devart.Shell.Common;
using Devart.ComponentModel.MVVM;

namespace DocumenterOptions
{
    class GeneralOptionsViewModel : ViewModelBase
    {
        private readonly GenerationOptions _options;

        public GeneralOptionsViewModel(GenerationOptions options)
        {
            _options = options;
        }

        public bool AppendTimestamp
        {
            set
            {
                if (_options.AppendTimestamp != value)
                {
                    _options.AppendTimestamp = value;
                    OnPropertyChanged("AppendTimestamp");
                }
            }

            get { return _options.AppendTimestamp; }
        }

        public bool OpenAfterGeneration
        {
            set
            {
                if (_options.OpenAfterGeneration != value)
                {
                    _options.OpenAfterGeneration = value;
                    OnPropertyChanged("OpenAfterGeneration");
                }
            }
            get { return _options.OpenAfterGeneration; }
        }

        /// <summary>
        /// Called after options are applied so that bound controls refresh both flags; unlike the
        /// setters, it raises both notifications even when nothing changed.
        /// </summary>
        public void NotifyChanges()
        {
            _options.AppendTimestamp = _options.AppendTimestamp;
            _options.OpenAfterGeneration = _options.OpenAfterGeneration;
            OnPropertyChanged("AppendTimestamp");
            OnPropertyChanged("OpenAfterGeneration");
        }
    }
}
