/*
 * Exposes polygon-count bounds for multi-polygon generator options. It inherits vertex-count
 * bounds from MySqlPolygonGeneratorViewModel and X/Y bounds from MySqlPointGeneratorViewModel. All
 * of these properties edit the same options object. That object must satisfy the point, polygon
 * and multi-polygon casts made in the three constructors.
 */
using System.ComponentModel;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Views
{
    internal class MySqlMultiPolygonGeneratorViewModel : MySqlPolygonGeneratorViewModel
    {
        private readonly MySqlMultiPolygonGeneratorOptions _options;
        public MySqlMultiPolygonGeneratorViewModel(IGeneratorOptions options) : base(
            options)
        {
            // Throws InvalidCastException if the options are not multi-polygon options.
            _options = (MySqlMultiPolygonGeneratorOptions) options;
        }

        [Bindable(true)]
        public short MinPolygonCount
        {
            get => _options.MinPolygonCount;
            set
            {
                // No check keeps MinPolygonCount within the allowed limits or at or below
                // MaxPolygonCount.
                _options.MinPolygonCount = value;
                OnPropertyChanged(nameof(MinPolygonCount));
            }
        }

        /// <summary>
        /// Read-only limits from the options; a view can use them as the input range.
        /// </summary>
        public short MinAllowedPolygonCount
        {
            get => _options.MinAllowedPolygonCount;
        }

        [Bindable(true)]
        public short MaxPolygonCount
        {
            get => _options.MaxPolygonCount;
            set
            {
                _options.MaxPolygonCount = value;
                OnPropertyChanged(nameof(MaxPolygonCount));
            }
        }

        public short MaxAllowedPolygonCount
        {
            get => _options.MaxAllowedPolygonCount;
        }        
    }
}
