/*
 * Adds the line-count range of a MySqlMultiLineStringGeneratorOptions object on top of the
 * point-count and coordinate properties inherited through LineStringViewModel and PointViewModel.
 * All values live in the options object: setters write to it and raise a change notice under the
 * property name, while the Allowed properties are read-only.
 */
using System.ComponentModel;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Options;

namespace MySqlDataGenerationSupport
{

    internal class MultiLineStringViewModel : LineStringViewModel
    {
        private readonly MySqlMultiLineStringGeneratorOptions multiLineStringOptions;


        /// <summary>
        /// Constructors run from PointViewModel down, and each casts the same options object, so it
        /// must fit all three options types or an InvalidCastException is thrown.
        /// </summary>
        public MultiLineStringViewModel(IGeneratorOptions options)
            : base(options)
        {
            multiLineStringOptions = (MySqlMultiLineStringGeneratorOptions)options;
        }

        [Bindable(bindable: true)]

        public short MinLineCount
        {
            get
            {
                return multiLineStringOptions.MinLineCount;
            }
            set
            {
                multiLineStringOptions.MinLineCount = value;
                OnPropertyChanged("MinLineCount");
            }
        }

        public short MinAllowedLineCount
        {
            get
            {
                return multiLineStringOptions.MinAllowedLineCount;
            }
        }
        [Bindable(bindable: true)]
        public short MaxLineCount
        {
            get
            {
                return multiLineStringOptions.MaxLineCount;
            }
            set
            {
                multiLineStringOptions.MaxLineCount = value;
                OnPropertyChanged("MaxLineCount");
            }
        }

        public short MaxAllowedLineCount
        {
            get
            {
                return multiLineStringOptions.MaxAllowedLineCount;
            }
        }
    }
}
