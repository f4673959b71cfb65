/*
 * Adds the vertex-count range of a MySqlPolygonGeneratorOptions object to the X and Y ranges
 * inherited from PointViewModel, and serves as the base of MultiPolygonViewModel. Values are
 * stored only in the options object; setters write through and raise a change notice named after
 * the property.
 */
using System.ComponentModel;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Options;

namespace MySqlDataGenerationSupport
{
    internal class PolygonViewModel : PointViewModel
    {
        private readonly MySqlPolygonGeneratorOptions polygonOptions;


        /// <summary>
        /// Throws InvalidCastException unless options is both a MySqlPointGeneratorOptions, for the
        /// base constructor, and a MySqlPolygonGeneratorOptions.
        /// </summary>
        public PolygonViewModel(IGeneratorOptions options)
            : base(options)
        {
            polygonOptions = (MySqlPolygonGeneratorOptions)options;
        }

        [Bindable(bindable: true)]

        public short MinVertexCount
        {
            get
            {
                return polygonOptions.MinVertexCount;
            }
            set
            {
                polygonOptions.MinVertexCount = value;
                OnPropertyChanged("MinVertexCount");
            }
        }

        public short MinAllowedVertexCount
        {
            get
            {
                return polygonOptions.MinAllowedVertexCount;
            }
        }
        [Bindable(bindable: true)]
        public short MaxVertexCount
        {
            get
            {
                return polygonOptions.MaxVertexCount;
            }
            set
            {
                polygonOptions.MaxVertexCount = value;
                OnPropertyChanged("MaxVertexCount");
            }
        }

        public short MaxAllowedVertexCount
        {
            get
            {
                return polygonOptions.MaxAllowedVertexCount;
            }
        }
    }
}
