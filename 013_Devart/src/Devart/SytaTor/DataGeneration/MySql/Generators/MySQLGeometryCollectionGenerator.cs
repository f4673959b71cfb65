/*
 * Builds random binary values for MySQL geometry-collection columns in WKB form. Each value has a
 * byte-order mark, a collection type code, an item count, and then that many shapes. The shapes
 * come one at a time from an inner MySqlGeometryGenerator, which the constructor sets up from the
 * same options. In unique mode each generated body is kept as a string, and a body already seen is
 * rolled again.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.SytaTor.DataGeneration.Randomizers;
using Devart.SytaTor.DataGeneration.MySql.Views;
using Devart.SytaTor.DataGeneration.Views;
using Devart.SytaTor.MySql;

namespace Devart.SytaTor.DataGeneration.MySql.Generators
{
    /// <summary>
    /// Represents the generator for a geometry field.
    /// </summary>
    [DgGeneratedType("geometrycollection")]
    [DgGeneratedType("geomcollection")]
    [DgInfo(Name = "GeneratorNameGeometryCollection", Description = "GeneratorDescriptionGeometryCollection", ResourceSource = typeof(MySqlDataGeneratorSR), IsBaseGenerator = true)]
    [DgMatchPattern(Column = ".*", Table = ".*", Priority = 1)]
    [DgOptionsType(typeof(MySqlGeometryCollectionGeneratorOptions))]
    [DgOptionView(typeof(MySqlGeometryCollectionGeneratorView), ViewModelType = typeof(MySqlGeometryCollectionGeneratorViewModel))]
    [DgPreviewFormatter(typeof(PreviewFormatters.DbValueFormatter))]
    [Guid("e321e681-def0-4b78-b2af-f65ad251375c")]
    public class MySqlGeometryCollectionGenerator : DataGenerator<byte[]>
    {
        /// <summary>
        /// Options cast to their concrete type; each call reads MinSpatialObjectsCount and
        /// MaxSpatialObjectsCount from here to pick the item count.
        /// </summary>
        private MySqlGeometryCollectionGeneratorOptions _settings;
        /// <summary>
        /// Shared by every call; each Generate on it yields one complete shape, with its own
        /// header, that becomes one item of the collection.
        /// </summary>
        private MySqlGeometryGenerator _geomGenerator;
        /// <summary>
        /// Exists only in unique mode. It holds the string form of every count-plus-items body
        /// already returned, and the shown code only adds to it.
        /// </summary>
        private HashSet<string> _unqiueGenValues;

        /// <summary>
        /// Initializes a new instance of the MySqlGeometryCollectionGenerator class.
        /// </summary>
        /// <param name="options">
        /// An object implementing the
        /// <see cref="Devart.SytaTor.DataGeneration.Interfaces.IGeneratorOptions"/> interface
        /// and containing values of the generator settings.
        /// </param>
        public MySqlGeometryCollectionGenerator(IGeneratorOptions options)
            : base(options)
        {
            // The cast throws InvalidCastException if the options passed to the constructor are of
            // another type.
            _settings = (MySqlGeometryCollectionGeneratorOptions)base.Options;
            
            // The inner generator can be asked for up to MaxSpatialObjectsCount shapes per row, so
            // its row budget is the product: 100 rows with a maximum of 5 objects gives 500.
            var geometryOptions = new MySqlGeometryGeneratorOptions
            {
                PointGeneratorOptions = _settings.PointGeneratorOptions,
                LineStringGeneratorOptions = _settings.LineStringGeneratorOptions,
                PolygonGeneratorOptions = _settings.PolygonGeneratorOptions,
                MultiPointGeneratorOptions = _settings.MultiPointGeneratorOptions,
                MultiLineStringGeneratorOptions = _settings.MultiLineStringGeneratorOptions,
                MultiPolygonGeneratorOptions = _settings.MultiPolygonGeneratorOptions,
                ValueDistributionMode = _settings.ValueDistributionMode,
                SeedValue = _settings.SeedValue,
                RowsCountToGenerate = _settings.RowsCountToGenerate * _settings.MaxSpatialObjectsCount
            };
           _geomGenerator = new MySqlGeometryGenerator(geometryOptions);
            // Unique mode is checked once here, so the set exists only when GenerateNextRandom
            // will use it.
            if (this.IsUniqueMode)
                _unqiueGenValues = new HashSet<string>();
        }

        /// <summary>
        /// Generates the next value.
        /// </summary>
        /// <param name="context">An object implementing the <see cref="IDgContext"/> interface.</param>
        /// <returns>The next value of the specified type.</returns>
        protected override byte[] GenerateNextRandom(IDgContext context)
        {
            // The header is written once, before the unique-mode retries, because it is the same
            // for every value.
            List<byte> result = new List<byte>();
            // In WKB a leading byte of 1 marks little-endian order. It is followed by the 4-byte
            // type code from BitConverter.
            result.Add(1);
            result.AddRange(BitConverter.GetBytes((int)GeometryType.GeometryCollection));
            if (this.IsUniqueMode)
            {
                int tryCount = 0;
                List<byte> tmp;
                while (true)
                {
                    tmp = new List<byte>();
                    // The count is widened to int, so BitConverter writes 4 bytes for it. The
                    // items follow directly, each with its own header.
                    int geometriesCount = base.Random.Next<short>(_settings.MinSpatialObjectsCount, _settings.MaxSpatialObjectsCount);
                    tmp.AddRange(BitConverter.GetBytes(geometriesCount));
                    for (int i = 0; i < geometriesCount; i++)
                        tmp.AddRange((byte[])_geomGenerator.Generate(context));

                    // The key covers the count and the items but not the fixed header. Add returns
                    // false for a body that is already in the set, and the loop then rolls a new
                    // one.
                    if (_unqiueGenValues.Add(Encoding.Default.GetString(tmp.ToArray())))
                        break;

                    // The post-increment compares the old count. Failures 1 to 11 see 0 to 10 and
                    // retry, and the 12th failure calls ThrowCollisionException.
                    if (tryCount++ > 10)
                        ThrowCollisionException();
                }
                result.AddRange(tmp.ToArray());
            }
            else
            {
                // Same layout as the unique branch, but with no duplicate check and no retries.
                int geometriesCount = base.Random.Next<short>(_settings.MinSpatialObjectsCount, _settings.MaxSpatialObjectsCount);
                result.AddRange(BitConverter.GetBytes(geometriesCount));
                for (int i = 0; i < geometriesCount; i++)
                    result.AddRange((byte[])_geomGenerator.Generate(context));
            }
            return result.ToArray();
        }
    }
}
