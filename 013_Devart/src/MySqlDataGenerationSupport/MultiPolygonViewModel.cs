/*
 * Adds the polygon-count range of a MySqlMultiPolygonGeneratorOptions object to the vertex-count
 * and coordinate ranges inherited through PolygonViewModel. Every property passes straight through
 * to the options object. Setters raise a change notice under the property name, and the Allowed
 * properties are read-only bounds taken from the options.
 */
using System.ComponentModel;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Options;

namespace MySqlDataGenerationSupport
{
    internal class MultiPolygonViewModel : PolygonViewModel
    {
        private readonly MySqlMultiPolygonGeneratorOptions multiPolygonOptions;


        /// <summary>
        /// The options object is cast in the PointViewModel constructor, in the PolygonViewModel
        /// constructor and here, in that order, so it must fit all three types or an
        /// InvalidCastException is thrown.
        /// </summary>
        public MultiPolygonViewModel(IGeneratorOptions options)
            : base(options)
        {
            multiPolygonOptions = (MySqlMultiPolygonGeneratorOptions)options;
        }

        [Bindable(bindable: true)]

        public short MinPolygonCount
        {
            get
            {
                return multiPolygonOptions.MinPolygonCount;
            }
            set
            {
                multiPolygonOptions.MinPolygonCount = value;
                OnPropertyChanged("MinPolygonCount");
            }
        }

        public short MinAllowedPolygonCount
        {
            get
            {
                return multiPolygonOptions.MinAllowedPolygonCount;
            }
        }
        [Bindable(bindable: true)]
        public short MaxPolygonCount
        {
            get
            {
                return multiPolygonOptions.MaxPolygonCount;
            }
            set
            {
                multiPolygonOptions.MaxPolygonCount = value;
                OnPropertyChanged("MaxPolygonCount");
            }
        }

        public short MaxAllowedPolygonCount
        {
            get
            {
                return multiPolygonOptions.MaxAllowedPolygonCount;
            }
        }
    }
}
