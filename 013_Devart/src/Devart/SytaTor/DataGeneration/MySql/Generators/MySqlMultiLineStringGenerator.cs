/*
 * Builds a MySQL multilinestring in WKB form: a byte-order flag of 1, the type code 5 and a
 * four-byte line count. That many complete line strings follow, each with its own header, taken
 * from an inner line string generator. The constructor derives the inner generator's options from
 * this one's bounds, point counts, distribution mode and seed, so both run from one configuration.
 * In unique mode the count and lines are assembled in a separate buffer and checked against values
 * already produced. They are appended after the header only once they are new.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.GeneralGenerator;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.SytaTor.MySql;

namespace Devart.SytaTor.DataGeneration.MySql.Generators
{
    [DgInfo(
        Name = "GeneratorNameMultiLineString",
        Description = "GeneratorDescriptionMultiLineString",
        ResourceSource = typeof(MySqlDataGeneratorSR),
        IsBaseGenerator = true)]

    [DgMatchPattern(
        Table = ".*",
        Column = ".*",
        Priority = 1)]

    [Guid("896b2a2f-e58f-42bd-bc3c-c76cfd4593e7")]
    [DgGeneratedType("multilinestring")]
    [DgOptionsType(typeof(MySqlMultiLineStringGeneratorOptions))]
    [DgPreviewFormatter(typeof(PreviewFormatters.DbValueFormatter))]
    [DgOptionView(typeof(Views.MySqlMultiLineStringGeneratorView),
        ViewModelType = typeof(DataGeneration.Views.MySqlMultiLineStringGeneratorViewModel))]
    public class MySqlMultiLineStringGenerator : DataGenerator<byte[]>
    {
        #region Constructors

        public MySqlMultiLineStringGenerator(IGeneratorOptions options)
            : base(options)
        {
            _options = (MySqlMultiLineStringGeneratorOptions)options;
            // `RowsCountToGenerate` is scaled by `MaxPointCount`. For example, 100 rows with at
            // most 5 points give the inner generator 100 × 5 = 500.
            var lineOptions = new MySqlLineStringGeneratorOptions
            {
                MinX = _options.MinX,
                MaxX = _options.MaxX,
                MinY = _options.MinY,
                MaxY = _options.MaxY,
                MinPointCount = _options.MinPointCount,
                MaxPointCount = _options.MaxPointCount,
                ValueDistributionMode = _options.ValueDistributionMode,
                SeedValue = _options.SeedValue,
                RowsCountToGenerate = _options.RowsCountToGenerate * _options.MaxPointCount
            };
            _lineStringGenerator = new MySqlLineStringGenerator(lineOptions);

            if (IsUniqueMode)
                _uniqueHashCodes = new HashSet<string>();
        }

        #endregion Constructors

        #region Fields

        private MySqlMultiLineStringGeneratorOptions _options;
        private MySqlLineStringGenerator _lineStringGenerator;
        /// <summary>
        /// Keys are the body bytes that follow the five-byte header, decoded with
        /// `Encoding.Default`. This is null outside unique mode.
        /// </summary>
        private HashSet<string> _uniqueHashCodes;

        #endregion Fields

        #region Public Methods

        protected override byte[] GenerateNextRandom(IDgContext context)
        {
            var result = new List<byte>();
            result.Add(1); // little-endian
            result.AddRange(BitConverter.GetBytes(5)); // multilinestring = {5}

            if (IsUniqueMode)
            {
                var iter = 0;
                List<byte> contur;
                while (true)
                {
                    // A fresh buffer per attempt keeps a rejected body from leaking into the next
                    // try or into the result.
                    contur = new List<byte>();
                    int numberOfLines = Random.Next(_options.MinLineCount, _options.MaxLineCount);
                    contur.AddRange(BitConverter.GetBytes(numberOfLines)); // count of lines {4}

                    for (var i = 0; i < numberOfLines; i++)
                        contur.AddRange((byte[])_lineStringGenerator.Generate(context)); // line

                    if (_uniqueHashCodes.Add(Encoding.Default.GetString(contur.ToArray())))
                        break;

                    // `iter` is compared before it is incremented, so the twelfth consecutive
                    // repeat throws a collision.
                    if (iter++ > 10)
                        ThrowCollisionException();
                }

                result.AddRange(contur.ToArray());
            }
            else
            {
                int numberOfLines = Random.Next(_options.MinLineCount, _options.MaxLineCount);
                result.AddRange(BitConverter.GetBytes(numberOfLines)); // count of lines {4}

                // Each inner call returns a full line string, so the line count written above is
                // followed by exactly that many of them.
                for (var i = 0; i < numberOfLines; i++)
                    result.AddRange((byte[])_lineStringGenerator.Generate(context)); // line
            }
            return result.ToArray();
        }

        #endregion Public Methods
    }
}
