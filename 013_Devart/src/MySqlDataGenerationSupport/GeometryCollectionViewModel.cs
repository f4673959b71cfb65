/*
 * Exposes the spatial-object count range of a MySqlGeometryCollectionGeneratorOptions object as
 * bindable view-model properties. The constructor hands the options to the base class first and
 * then keeps its own typed reference to the same object. Getters and setters go straight to that
 * object, and each setter raises a change notice under the property's own name. The Allowed
 * properties are read-only bounds, and this class never raises a notice for them.
 */
using System.ComponentModel;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Options;

namespace MySqlDataGenerationSupport
{
    internal class GeometryCollectionViewModel : GeometryViewModel
    {
        private readonly MySqlGeometryCollectionGeneratorOptions geometryCollectionOptions;


        /// <summary>
        /// Throws InvalidCastException if options is not a MySqlGeometryCollectionGeneratorOptions;
        /// the base constructor has already run on the same object by then.
        /// </summary>
        public GeometryCollectionViewModel(IGeneratorOptions options)
            : base(options)
        {
            geometryCollectionOptions = (MySqlGeometryCollectionGeneratorOptions)options;
        }

        [Bindable(bindable: true)]

        public short MinSpatialObjectsCount
        {
            get
            {
                return geometryCollectionOptions.MinSpatialObjectsCount;
            }
            set
            {
                geometryCollectionOptions.MinSpatialObjectsCount = value;
                OnPropertyChanged("MinSpatialObjectsCount");
            }
        }

        public short MinAllowedSpatialObjectsCount
        {
            get
            {
                return geometryCollectionOptions.MinAllowedSpatialObjectsCount;
            }
        }
        [Bindable(bindable: true)]
        public short MaxSpatialObjectsCount
        {
            get
            {
                return geometryCollectionOptions.MaxSpatialObjectsCount;
            }
            set
            {
                geometryCollectionOptions.MaxSpatialObjectsCount = value;
                OnPropertyChanged("MaxSpatialObjectsCount");
            }
        }

        public short MaxAllowedSpatialObjectsCount
        {
            get
            {
                return geometryCollectionOptions.MaxAllowedSpatialObjectsCount;
            }
        }
    }
}
