/*
 * Exposes the X and Y ranges of point generator options for data binding. Each editable value has
 * a read-only allowed-limit companion taken from the options. Setters store the value unchecked
 * and raise PropertyChanged with the property's name, which MySqlGeometryGeneratorViewModel relays
 * under that same name. The other shape view models derive from this class and reuse these
 * coordinate properties.
 */
using System.ComponentModel;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Views
{
    internal class MySqlPointGeneratorViewModel : GeneratorOptionsViewModel
    {
        /// <summary>
        /// Holds the same options instance that the base class receives.
        /// </summary>
        private readonly MySqlPointGeneratorOptions _options;

        public MySqlPointGeneratorViewModel(IGeneratorOptions options) : base(options)
        {
            // Throws InvalidCastException if the options are not MySqlPointGeneratorOptions,
            // including in the derived shape view models.
            _options = (MySqlPointGeneratorOptions) options;
        }

        [Bindable(true)]
        public short MinX
        {
            get => _options.MinX;
            set
            {
                // Stored as given; nothing here enforces MinX ≤ MaxX or keeps MinX within
                // MinAllowedX..MaxAllowedX.
                _options.MinX = value;
                OnPropertyChanged(nameof(MinX));
            }
        }

        /// <summary>
        /// Read-only and not notified, so a change to the limit in the options is not pushed to a
        /// view.
        /// </summary>
        public short MinAllowedX
        {
            get => _options.MinAllowedX;
        }

        [Bindable(true)]
        public short MaxX
        {
            get => _options.MaxX;
            set
            {
                _options.MaxX = value;
                OnPropertyChanged(nameof(MaxX));
            }
        }

        public short MaxAllowedX
        {
            get => _options.MaxAllowedX;
        }

        [Bindable(true)]
        public short MinY
        {
            get => _options.MinY;
            set
            {
                // As with X, the Y bounds are written without cross-checking each other.
                _options.MinY = value;
                OnPropertyChanged(nameof(MinY));
            }
        }

        public short MinAllowedY
        {
            get => _options.MinAllowedY;
        }

        [Bindable(true)]
        public short MaxY
        {
            get => _options.MaxY;
            set
            {
                _options.MaxY = value;
                OnPropertyChanged(nameof(MaxY));
            }
        }

        public short MaxAllowedY
        {
            get => _options.MaxAllowedY;
        }        
    }
}
