/*
 * Exposes the bounds on spatial object count from geometry collection generator options for data
 * binding. It does this on top of the six per-shape child view models inherited from
 * MySqlGeometryGeneratorViewModel. Setters write straight into the options and then raise change
 * notification. They do no check against the allowed limits and no check that the minimum stays at
 * or below the maximum.
 */
using System.ComponentModel;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Views
{
    internal class MySqlGeometryCollectionGeneratorViewModel : MySqlGeometryGeneratorViewModel
    {
        private readonly MySqlGeometryCollectionGeneratorOptions _options;
        public MySqlGeometryCollectionGeneratorViewModel(IGeneratorOptions options) : base(
            options)
        {
            // The base constructor has already cast the same object to
            // MySqlGeometryGeneratorOptions, so the argument must pass both casts or an
            // InvalidCastException is thrown.
            _options = (MySqlGeometryCollectionGeneratorOptions)options;
        }

        [Bindable(true)]
        public short MinSpatialObjectsCount
        {
            get => _options.MinSpatialObjectsCount;
            set
            {
                _options.MinSpatialObjectsCount = value;
                OnPropertyChanged(nameof(MinSpatialObjectsCount));
            }
        }

        /// <summary>
        /// Read-only, with no Bindable attribute and no notification, so a bound view reads it once
        /// unless something else raises a change for this name.
        /// </summary>
        public short MinAllowedSpatialObjectsCount
        {
            get => _options.MinAllowedSpatialObjectsCount;
        }

        [Bindable(true)]
        public short MaxSpatialObjectsCount
        {
            get => _options.MaxSpatialObjectsCount;
            set
            {
                _options.MaxSpatialObjectsCount = value;
                OnPropertyChanged(nameof(MaxSpatialObjectsCount));
            }
        }

        public short MaxAllowedSpatialObjectsCount
        {
            get => _options.MaxAllowedSpatialObjectsCount;
        }        
    }
}
