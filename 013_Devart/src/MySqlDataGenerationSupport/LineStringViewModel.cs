/*
 * Adds the point-count range of a MySqlLineStringGeneratorOptions object to the coordinate
 * properties inherited from PointViewModel. Reads and writes go straight to the options object,
 * and each setter raises a change notice named after its property, so that string must follow any
 * rename.
 */
using System.ComponentModel;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Options;

namespace MySqlDataGenerationSupport
{
    internal class LineStringViewModel : PointViewModel
    {
        private readonly MySqlLineStringGeneratorOptions lineStringOptions;


        /// <summary>
        /// The same options object is cast twice, in the PointViewModel constructor and here, so it
        /// must be both MySqlPointGeneratorOptions and MySqlLineStringGeneratorOptions or an
        /// InvalidCastException is thrown.
        /// </summary>
        public LineStringViewModel(IGeneratorOptions options)
            : base(options)
        {
            lineStringOptions = (MySqlLineStringGeneratorOptions)options;
        }

        [Bindable(bindable: true)]

        public short MinPointCount
        {
            get
            {
                return lineStringOptions.MinPointCount;
            }
            set
            {
                lineStringOptions.MinPointCount = value;
                OnPropertyChanged("MinPointCount");
            }
        }

        public short MinAllowedPointCount
        {
            get
            {
                return lineStringOptions.MinAllowedPointCount;
            }
        }
        [Bindable(bindable: true)]
        public short MaxPointCount
        {
            get
            {
                return lineStringOptions.MaxPointCount;
            }
            set
            {
                lineStringOptions.MaxPointCount = value;
                OnPropertyChanged("MaxPointCount");
            }
        }

        public short MaxAllowedPointCount
        {
            get
            {
                return lineStringOptions.MaxAllowedPointCount;
            }
        }
    }
}
