/*
 * Exposes point-count bounds for multi-point generator options on top of the X/Y bounds from
 * MySqlPointGeneratorViewModel. It derives from the point view model directly, not from the line
 * string one, so it declares its own MinPointCount and MaxPointCount. These are backed by the
 * multi-point options.
 */
using System.ComponentModel;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Views
{
    internal class MySqlMultiPointGeneratorViewModel : MySqlPointGeneratorViewModel
    {
        private readonly MySqlMultiPointGeneratorOptions _options;
        public MySqlMultiPointGeneratorViewModel(IGeneratorOptions options) : base(options)
        {
            // The same instance the base class cast to MySqlPointGeneratorOptions; a type failing
            // either cast throws InvalidCastException.
            _options = (MySqlMultiPointGeneratorOptions) options;
        }

        [Bindable(true)]
        public short MinPointCount
        {
            get => _options.MinPointCount;
            set
            {
                // Written through without validation against MinAllowedPointCount or
                // MaxPointCount.
                _options.MinPointCount = value;
                OnPropertyChanged(nameof(MinPointCount));
            }
        }

        /// <summary>
        /// Read-only, not bindable and without notification.
        /// </summary>
        public short MinAllowedPointCount
        {
            get => _options.MinAllowedPointCount;
        }

        [Bindable(true)]
        public short MaxPointCount
        {
            get => _options.MaxPointCount;
            set
            {
                _options.MaxPointCount = value;
                OnPropertyChanged(nameof(MaxPointCount));
            }
        }

        public short MaxAllowedPointCount
        {
            get => _options.MaxAllowedPointCount;
        }        
    }
}
