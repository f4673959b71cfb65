/*
 * Exposes the X and Y coordinate ranges of a MySqlPointGeneratorOptions object as bindable
 * properties. Each settable property reads and writes the options object directly and then raises
 * a change notice under its own name. The MinAllowed and MaxAllowed properties are read-only views
 * of bounds held by the options. The view model keeps no values of its own, so the options object
 * is the only store. The line-string, multipoint and polygon view models derive from this class,
 * so their options must also be point options.
 */
using System.ComponentModel;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.SytaTor.DataGeneration.Views;

namespace MySqlDataGenerationSupport
{
    internal class PointViewModel : GeneratorOptionsViewModel
    {
        private readonly MySqlPointGeneratorOptions pointOptions;


        /// <summary>
        /// Throws InvalidCastException if options is not a MySqlPointGeneratorOptions; every
        /// derived view model passes its options through here first.
        /// </summary>
        public PointViewModel(IGeneratorOptions options)
            : base(options)
        {
            pointOptions = (MySqlPointGeneratorOptions)options;
        }

        [Bindable(bindable: true)]
        public short MinX
        {
            get
            {
                return pointOptions.MinX;
            }
            set
            {
                pointOptions.MinX = value;
                OnPropertyChanged("MinX");
            }
        }

        /// <summary>
        /// Read-only, and this class never raises a change notice for it; the value comes from the
        /// options object on each read.
        /// </summary>
        public short MinAllowedX
        {
            get
            {
                return pointOptions.MinAllowedX;
            }
        }
        [Bindable(bindable: true)]
        public short MaxX
        {
            get
            {
                return pointOptions.MaxX;
            }
            set
            {
                pointOptions.MaxX = value;
                OnPropertyChanged("MaxX");
            }
        }

        public short MaxAllowedX
        {
            get
            {
                return pointOptions.MaxAllowedX;
            }
        }
        [Bindable(bindable: true)]
        public short MinY
        {
            get
            {
                return pointOptions.MinY;
            }
            set
            {
                pointOptions.MinY = value;
                OnPropertyChanged("MinY");
            }
        }

        public short MinAllowedY
        {
            get
            {
                return pointOptions.MinAllowedY;
            }
        }
        [Bindable(bindable: true)]
        public short MaxY
        {
            get
            {
                return pointOptions.MaxY;
            }
            set
            {
                pointOptions.MaxY = value;
                OnPropertyChanged("MaxY");
            }
        }

        public short MaxAllowedY
        {
            get
            {
                return pointOptions.MaxAllowedY;
            }
        }
    }
}
