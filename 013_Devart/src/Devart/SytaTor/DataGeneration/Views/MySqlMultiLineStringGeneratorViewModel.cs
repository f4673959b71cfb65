/*
 * Exposes line-count bounds for multi-line-string generator options. Through its base classes it
 * also exposes point-count and X/Y bounds, all read from and written to one options object. That
 * object is cast three times along the chain, once each as point, line string and
 * multi-line-string options.
 */
using System.ComponentModel;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Views
{
    internal class MySqlMultiLineStringGeneratorViewModel : MySqlLineStringGeneratorViewModel
    {
        /// <summary>
        /// A separate field from the base class's private _options, although it holds the same
        /// instance.
        /// </summary>
        private readonly MySqlMultiLineStringGeneratorOptions _options;
        public MySqlMultiLineStringGeneratorViewModel(IGeneratorOptions options) : base(
            options)
        {
            _options = (MySqlMultiLineStringGeneratorOptions) options;
        }

        [Bindable(true)]
        public short MinLineCount
        {
            get => _options.MinLineCount;
            set
            {
                // Stored without range checks; the minimum and maximum are not compared here.
                _options.MinLineCount = value;
                OnPropertyChanged(nameof(MinLineCount));
            }
        }

        /// <summary>
        /// Read-only limits supplied by the options and not announced when they change.
        /// </summary>
        public short MinAllowedLineCount
        {
            get => _options.MinAllowedLineCount;
        }

        [Bindable(true)]
        public short MaxLineCount
        {
            get => _options.MaxLineCount;
            set
            {
                _options.MaxLineCount = value;
                OnPropertyChanged(nameof(MaxLineCount));
            }
        }

        public short MaxAllowedLineCount
        {
            get => _options.MaxAllowedLineCount;
        }        
    }
}
