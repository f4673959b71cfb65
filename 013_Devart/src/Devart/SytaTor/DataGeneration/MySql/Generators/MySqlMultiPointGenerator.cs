/*
 * Builds MySQL multipoint values as byte arrays: a header made of the byte 1 and the integer 4,
 * then a random point count and that many encoded points. Each point comes from an inner
 * MySqlPointGenerator, which the constructor configures with this generator's coordinate bounds,
 * distribution mode and seed. In unique mode each row's count and points are stored as a string
 * key in a hash set. A duplicate is regenerated until a new value appears or the retry limit is
 * hit.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Devart.Common;
using Devart.SytaTor.DataGeneration.GeneralGenerator;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.SytaTor.DataGeneration.MySql.Views;
using Devart.SytaTor.MySql;

namespace Devart.SytaTor.DataGeneration.MySql.Generators
{
    [DgInfo(Name = "GeneratorNameMultiPoint", Description = "GeneratorDescriptionMultiPoint", ResourceSource = typeof(MySqlDataGeneratorSR), IsBaseGenerator = true)]
    [DgGeneratedType("multipoint")]
    [DgOptionsType(typeof(MySqlMultiPointGeneratorOptions))]
    [DgOptionView(typeof(MySqlMultiPointGeneratorView), ViewModelType = typeof(DataGeneration.Views.MySqlMultiPointGeneratorViewModel))]
    [DgMatchPattern(Table = ".*", Column = ".*", Priority = 1)]
    [DgPreviewFormatter(typeof(PreviewFormatters.DbValueFormatter))]
    [Guid("fecf9896-94ea-445f-9172-4b893cd22b61")]
    public class MySqlMultiPointGenerator : DataGenerator<byte[]>
    {
        private readonly MySqlMultiPointGeneratorOptions _options;
        /// <summary>
        /// Owned by this generator and called once per point, so it runs several times per row.
        /// </summary>
        private readonly MySqlPointGenerator _mySqPointGenerator;
        /// <summary>
        /// Created only in unique mode and read only in the unique branch, so it stays null
        /// otherwise.
        /// </summary>
        private HashSet<string> _allReadyGenerated;

        public MySqlMultiPointGenerator(IGeneratorOptions options)
            : base(options)
        {
            _options = (MySqlMultiPointGeneratorOptions)options;

            // The inner generator may be asked for up to MaxPointCount points per row, so its row
            // count is scaled by MaxPointCount; for example, 100 rows with at most 5 points gives
            // 500.
            var pointGeneratorOptions = new MySqlPointGeneratorOptions
            {
                MinX = _options.MinX,
                MaxX = _options.MaxX,
                MinY = _options.MinY,
                MaxY = _options.MaxY,
                ValueDistributionMode = _options.ValueDistributionMode,
                SeedValue = _options.SeedValue,
                RowsCountToGenerate = _options.RowsCountToGenerate * _options.MaxPointCount
            };

            _mySqPointGenerator = new MySqlPointGenerator(pointGeneratorOptions);

            if (IsUniqueMode)
            {
                _allReadyGenerated = new HashSet<string>();
            }
        }

        protected override byte[] GenerateNextRandom(IDgContext context)
        {
            var result = new List<byte>();
            result.Add(1);
            // BitConverter writes the integer as four bytes in the machine's byte order.
            result.AddRange(BitConverter.GetBytes(4));

            if (IsUniqueMode)
            {
                var attemptNumber = 0;
                List<byte> value;
                do
                {
                    value = new List<byte>();
                    var numValues = Random.Next(_options.MinPointCount, _options.MaxPointCount);
                    value.AddRange(BitConverter.GetBytes(numValues));
                    for (var i = 0; i < numValues; i++)
                    {
                        value.AddRange((byte[])_mySqPointGenerator.Generate(context));
                    }

                    // The key covers only the count and the points; the header is identical for
                    // every row.
                    if (_allReadyGenerated.Add(Encoding.Default.GetString(value.ToArray())))
                    {
                        break;
                    }

                    // Because of the post-increment, the check fails for the first eleven repeats,
                    // so ThrowCollisionException is reached on the twelfth consecutive duplicate.
                    if (attemptNumber++ > 10)
                    {
                        ThrowCollisionException();
                    }
                } while (true);

                result.AddRange(value.ToArray());
            }
            else
            {
                var numValues = Random.Next(_options.MinPointCount, _options.MaxPointCount);
                result.AddRange(BitConverter.GetBytes(numValues));
                for (var i = 0; i < numValues; i++)
                {
                    result.AddRange((byte[])_mySqPointGenerator.Generate(context));
                }
            }

            return result.ToArray();
        }
    }
}
