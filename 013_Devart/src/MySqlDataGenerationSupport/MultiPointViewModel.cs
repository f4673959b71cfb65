/*
 * Adds the point-count range of a MySqlMultiPointGeneratorOptions object to the inherited X and Y
 * coordinate ranges. It is built like LineStringViewModel but derives from PointViewModel
 * directly, so the two share no count code. Setters write through to the options object and raise
 * a change notice under the property name.
 */
using System.ComponentModel;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Options;

namespace MySqlDataGenerationSupport
{
    internal class MultiPointViewModel : PointViewModel
    {
        private readonly MySqlMultiPointGeneratorOptions multiPointOptions;


        /// <summary>
        /// Needs an object that is both MySqlPointGeneratorOptions, for the base constructor, and
        /// MySqlMultiPointGeneratorOptions; otherwise the cast throws InvalidCastException.
        /// </summary>
        public MultiPointViewModel(IGeneratorOptions options)
            : base(options)
        {
            multiPointOptions = (MySqlMultiPointGeneratorOptions)options;
        }

        [Bindable(bindable: true)]

        public short MinPointCount
        {
            get
            {
                return multiPointOptions.MinPointCount;
            }
            set
            {
                multiPointOptions.MinPointCount = value;
                OnPropertyChanged("MinPointCount");
            }
        }

        public short MinAllowedPointCount
        {
            get
            {
                return multiPointOptions.MinAllowedPointCount;
            }
        }
        [Bindable(bindable: true)]
        public short MaxPointCount
        {
            get
            {
                return multiPointOptions.MaxPointCount;
            }
            set
            {
                multiPointOptions.MaxPointCount = value;
                OnPropertyChanged("MaxPointCount");
            }
        }

        public short MaxAllowedPointCount
        {
            get
            {
                return multiPointOptions.MaxAllowedPointCount;
            }
        }
    }
}
