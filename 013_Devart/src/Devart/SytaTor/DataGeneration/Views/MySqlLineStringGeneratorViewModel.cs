/*
 * Adds point-count bounds to the X/Y coordinate bounds inherited from
 * MySqlPointGeneratorViewModel, for line string generator options. The base class and this class
 * hold the same options object under different casts. That object must therefore be both
 * MySqlPointGeneratorOptions and MySqlLineStringGeneratorOptions.
 */
using System.ComponentModel;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Views
{
    internal class MySqlLineStringGeneratorViewModel : MySqlPointGeneratorViewModel
    {
        private readonly MySqlLineStringGeneratorOptions _options;
        public MySqlLineStringGeneratorViewModel(IGeneratorOptions options) : base(options)
        {
            // Throws InvalidCastException for any other options type.
            _options = (MySqlLineStringGeneratorOptions) options;
        }

        [Bindable(true)]
        public short MinPointCount
        {
            get => _options.MinPointCount;
            set
            {
                // The value is stored unchecked; MinPointCount may exceed MaxPointCount or fall
                // below MinAllowedPointCount here.
                _options.MinPointCount = value;
                OnPropertyChanged(nameof(MinPointCount));
            }
        }

        /// <summary>
        /// The allowed limits come from the options and are read-only, with no change notification.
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
