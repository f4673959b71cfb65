/*
 * Adds vertex-count bounds to the X/Y bounds inherited from MySqlPointGeneratorViewModel, for
 * polygon generator options. The options object must pass both the point cast and the polygon
 * cast. MySqlMultiPolygonGeneratorViewModel builds on this class.
 */
using System.ComponentModel;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Views
{
    internal class MySqlPolygonGeneratorViewModel : MySqlPointGeneratorViewModel
    {
        private readonly MySqlPolygonGeneratorOptions _options;
        public MySqlPolygonGeneratorViewModel(IGeneratorOptions options) : base(options)
        {
            // Throws InvalidCastException for options that are not polygon options.
            _options = (MySqlPolygonGeneratorOptions) options;
        }

        [Bindable(true)]
        public short MinVertexCount
        {
            get => _options.MinVertexCount;
            set
            {
                // Written unchecked against MaxVertexCount and the allowed limits.
                _options.MinVertexCount = value;
                OnPropertyChanged(nameof(MinVertexCount));
            }
        }

        /// <summary>
        /// Read-only limits from the options, without change notification.
        /// </summary>
        public short MinAllowedVertexCount
        {
            get => _options.MinAllowedVertexCount;
        }

        [Bindable(true)]
        public short MaxVertexCount
        {
            get => _options.MaxVertexCount;
            set
            {
                _options.MaxVertexCount = value;
                OnPropertyChanged(nameof(MaxVertexCount));
            }
        }

        public short MaxAllowedVertexCount
        {
            get => _options.MaxAllowedVertexCount;
        }        
    }
}
