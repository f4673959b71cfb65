/*
 * Builds one child view model for each of six shape kinds from the matching sub-options of the
 * geometry options. It then relays every child's PropertyChanged under the same property name on
 * itself. Listeners on this view model therefore hear edits made in any child, but the name alone
 * does not say which child changed. For example, setting MinX on the point child and setting MinX
 * on the line string child both arrive here as "MinX".
 */
using System.ComponentModel;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Views
{
    internal class MySqlGeometryGeneratorViewModel : GeneratorOptionsViewModel
    {
        public MySqlGeometryGeneratorViewModel(IGeneratorOptions options) : base(options)
        {
            // Throws InvalidCastException if the options object is not
            // MySqlGeometryGeneratorOptions; each sub-options object must also fit the cast made
            // in its child constructor.
            MySqlGeometryGeneratorOptions myOptions = (MySqlGeometryGeneratorOptions) options;
            PointGeneratorViewModel = new MySqlPointGeneratorViewModel(myOptions.PointGeneratorOptions);
            // Each child keeps a reference to this view model through its event for as long as the
            // child lives, because the handler is never detached.
            PointGeneratorViewModel.PropertyChanged += HandlePointViewModelPropertyChange;
            LineStringGeneratorViewModel = new MySqlLineStringGeneratorViewModel(myOptions.LineStringGeneratorOptions);
            LineStringGeneratorViewModel.PropertyChanged += HandlePointViewModelPropertyChange;
            PolygonGeneratorViewModel = new MySqlPolygonGeneratorViewModel(myOptions.PolygonGeneratorOptions);
            PolygonGeneratorViewModel.PropertyChanged += HandlePointViewModelPropertyChange;
            MultiPointGeneratorViewModel = new MySqlMultiPointGeneratorViewModel(myOptions.MultiPointGeneratorOptions);
            MultiPointGeneratorViewModel.PropertyChanged += HandlePointViewModelPropertyChange;
            MultiLineStringGeneratorViewModel =
                new MySqlMultiLineStringGeneratorViewModel(myOptions.MultiLineStringGeneratorOptions);
            MultiLineStringGeneratorViewModel.PropertyChanged += HandlePointViewModelPropertyChange;
            MultiPolygonGeneratorViewModel =
                new MySqlMultiPolygonGeneratorViewModel(myOptions.MultiPolygonGeneratorOptions);
            MultiPolygonGeneratorViewModel.PropertyChanged += HandlePointViewModelPropertyChange;
        }

        /// <summary>
        /// Only the constructor assigns these properties, so a binding path to a child stays valid
        /// for the life of this view model.
        /// </summary>
        public MySqlPointGeneratorViewModel PointGeneratorViewModel { get; private set; }
        public MySqlLineStringGeneratorViewModel LineStringGeneratorViewModel { get; private set; }
        public MySqlPolygonGeneratorViewModel PolygonGeneratorViewModel { get; private set; }
        public MySqlMultiPointGeneratorViewModel MultiPointGeneratorViewModel { get; private set; }
        public MySqlMultiLineStringGeneratorViewModel MultiLineStringGeneratorViewModel { get; private set; }
        public MySqlMultiPolygonGeneratorViewModel MultiPolygonGeneratorViewModel { get; private set; }

        /// <summary>
        /// This handler serves all six children despite its name; it forwards only the property
        /// name, and the sender is dropped.
        /// </summary>
        private void HandlePointViewModelPropertyChange(object sender, PropertyChangedEventArgs e) =>
            OnPropertyChanged(e.PropertyName);
    }
}
