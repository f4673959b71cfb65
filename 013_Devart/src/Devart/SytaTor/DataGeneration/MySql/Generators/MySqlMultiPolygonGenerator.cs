/*
 * Builds a MySQL multipolygon in WKB form: byte-order flag 1, type code 6, a four-byte polygon
 * count, then one polygon per entry from an inner polygon generator. To place them,
 * `GenerateContours` cuts the X/Y bounds into a grid of rectangular regions with
 * `SplitIntoRegions`. Before each inner call it rewrites the inner generator's options with one
 * region's corners, so every polygon is drawn inside its own box. That options object is therefore
 * shared state, mutated on every call. Unique mode compares an int hash of the body, so two bodies
 * with equal hashes count as a repeat.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Devart.ComponentModel;
using Devart.SytaTor.DataGeneration.Exceptions;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.GeneralGenerator;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.SytaTor.DataGeneration.Randomizers;
using Devart.SytaTor.MySql;

namespace Devart.SytaTor.DataGeneration.MySql.Generators
{
    [DgInfo(
        Name = "GeneratorNameMultiPolygon",
        Description = "GeneratorDescriptionMultiPolygon",
        ResourceSource = typeof(MySqlDataGeneratorSR),
        IsBaseGenerator = true)]

    [DgMatchPattern(
        Table = ".*",
        Column = ".*",
        Priority = 1)]

    [Guid("f2cc2376-8951-49ad-9e15-5f513450c57e")]
    [DgGeneratedType("multipolygon")]
    [DgOptionsType(typeof(MySqlMultiPolygonGeneratorOptions))]
    [DgPreviewFormatter(typeof(PreviewFormatters.DbValueFormatter))]
    [DgOptionView(typeof(Views.MySqlMultiPolygonGeneratorView),
        ViewModelType = typeof(DataGeneration.Views.MySqlMultiPolygonGeneratorViewModel))]
    public class MySqlMultiPolygonGenerator : DataGenerator<byte[]>
    {
        #region Constructors

        public MySqlMultiPolygonGenerator(IGeneratorOptions options)
            : base(options)
        {
            _options = (MySqlMultiPolygonGeneratorOptions)options;
            // Coordinate bounds are left out here because `GenerateContours` sets them per
            // polygon. `RowsCountToGenerate` is scaled by `MaxVertexCount`, so 50 rows and 8
            // vertices give 400.
            var polygonOptions = new MySqlPolygonGeneratorOptions
            {
                MinVertexCount = _options.MinVertexCount,
                MaxVertexCount = _options.MaxVertexCount,
                ValueDistributionMode = _options.ValueDistributionMode,
                SeedValue = _options.SeedValue,
                RowsCountToGenerate = _options.RowsCountToGenerate * _options.MaxVertexCount
            };
            _polygonGenerator = new MySqlPolygonGenerator(polygonOptions);
            if(IsUniqueMode)
                _uniqueHashCodes = new HashSet<int>();
        }

        #endregion Constructors

        #region Fields

        private MySqlMultiPolygonGeneratorOptions _options;
        private MySqlPolygonGenerator _polygonGenerator;
        private HashSet<int> _uniqueHashCodes;

        #endregion Fields

        #region Public Methods

        protected override byte[] GenerateNextRandom(IDgContext context)
        {
            var result = new List<byte>();
            result.Add(1); // little-endian
            result.AddRange(BitConverter.GetBytes(6)); //  multipolygon = { 6 }

            if (IsUniqueMode)
            {
                var iter = 0;
                List<byte> conturSet;
                while (true)
                {
                    conturSet = new List<byte>();
                    GenerateContours(context, conturSet);
                    if (_uniqueHashCodes.Add(HashCodeBuilder.BuildHashCode(conturSet)))       // если хэш кода такого мультиполигона еще нет, то есть объединение этих полигонов в множество не вызовет сбой, то дальше переходим к созданию готового множества полигонов, которое соответствует условию генератора
                        break;

                    // `iter` is tested before it is incremented, so the twelfth consecutive
                    // repeated hash throws.
                    if (iter++ > 10)
                        ThrowCollisionException();                      // если после 10 циклов добавить объединение полигонов в множество так и не удается, то получется, что все возможные значения сгенерированы, а значит нужно кинуть ошибку коллизии и оповестить об этом все вызывающие метод функции либо данные
                }

                result.AddRange(conturSet.ToArray());
            }
            else
            {
                GenerateContours(context, result);
            }

            return result.ToArray();
        }

        private void GenerateContours(IDgContext context, List<byte> result)
        {
            int numberOfPolygons = Random.Next(_options.MinPolygonCount, _options.MaxPolygonCount);

            // The `Range` constructor throws `DataCollisionException` when a minimum is not below
            // its maximum, so equal `MinX` and `MaxX` fail here.
            var regions = SplitIntoRegions(
                new Range(_options.MinX, _options.MaxX),
                new Range(_options.MinY, _options.MaxY),
                numberOfPolygons);

            // `SplitIntoRegions` may shrink the grid, or fall back to a single region, when the
            // box is too small. That can leave fewer regions than the options require.
            if (regions.Length < _options.MinAllowedPolygonCount)
                ThrowCollisionException();

            var options = _polygonGenerator.Options as MySqlPolygonGeneratorOptions;

            // With more regions than polygons, `UniqueRandom` picks distinct indices so no region
            // is used twice. Otherwise regions are taken in order and the count is capped at the
            // region count. In both branches the count written matches the number of polygons
            // appended.
            if (numberOfPolygons < regions.Length)
            {
                result.AddRange(BitConverter.GetBytes(numberOfPolygons));
                var randomer = new UniqueRandom<int>(Random, 0, regions.Length - 1);
                for (var i = 0; i < numberOfPolygons; i++)
                {
                    var index = randomer.Next();

                    // Region corners are ints and are narrowed to short to fit the polygon
                    // options.
                    options.MinX = (short)regions[index].Begin.X;
                    options.MaxX = (short)regions[index].End.X;
                    options.MinY = (short)regions[index].Begin.Y;
                    options.MaxY = (short)regions[index].End.Y;

                    result.AddRange((byte[])_polygonGenerator.Generate(context)); // polygon
                }
            }
            else
            {
                numberOfPolygons = Math.Min(regions.Length, numberOfPolygons);
                result.AddRange(BitConverter.GetBytes(numberOfPolygons));

                for (var i = 0; i < numberOfPolygons; i++)
                {
                    options.MinX = (short)regions[i].Begin.X;
                    options.MaxX = (short)regions[i].End.X;
                    options.MinY = (short)regions[i].Begin.Y;
                    options.MaxY = (short)regions[i].End.Y;

                    result.AddRange((byte[])_polygonGenerator.Generate(context)); // polygon
                }
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Integer interval whose constructor rejects empty or reversed bounds.
        /// </summary>
        [System.Diagnostics.DebuggerDisplay("{Start} {End}")]
        private struct Range
        {
            public int Begin;
            public int End;

            public Range(int begin, int end)
            {
                if (begin >= end)
                    throw new DataCollisionException();

                Begin = begin;
                End = end;
            }

            internal double GetLength()
            {
                return End - Begin;
            }
        }

        /// <summary>
        /// Rectangle given by its lower corner `Begin` and upper corner `End`, in option
        /// coordinates.
        /// </summary>
        [System.Diagnostics.DebuggerDisplay("{Begin} {End}")]
        private struct Region
        {
            public Point Begin;
            public Point End;
        }

        /// <summary>
        /// Starts from a square grid of ceil(sqrt(n)) cells per side. For example, n = 5 on X
        /// 0..100 and Y 0..50 gives 3 × 3 = 9 regions, about 33.3 wide and 16.7 high, so the result
        /// can hold more regions than n. When both cell sizes fall below 1, n is lowered while
        /// `DecreaseRegionCount` allows. When only one does, the grid becomes a single strip of n
        /// cells along the other axis.
        /// </summary>
        private Region[] SplitIntoRegions(Range rangeX, Range rangeY, int numberToSplit)
        {
            var length = (double)Math.Ceiling(Math.Sqrt(numberToSplit));
            var xRange = rangeX.GetLength() / length;
            var yRange = rangeY.GetLength() / length;
            var xCount = (int)length;
            var yCount = (int)length;

            while (xRange < 1 && yRange < 1 && DecreaseRegionCount(ref numberToSplit))
            {
                length = (double)Math.Ceiling(Math.Sqrt(numberToSplit));
                xRange = rangeX.GetLength() / length;
                yRange = rangeY.GetLength() / length;
                xCount = yCount = (int)length;
            }

            // Y is too short, so the grid becomes one row of full height split into n columns
            // along X. n then shrinks until each column is at least 1 wide.
            if (yRange < 1 && xRange >= 1)
            {
                xCount = 1;
                yCount = numberToSplit;
                yRange = rangeY.GetLength();
                xRange = rangeX.GetLength() / numberToSplit;
                while (xRange < 1 && DecreaseRegionCount(ref numberToSplit))
                {
                    xRange = rangeX.GetLength() / numberToSplit;
                    yCount = numberToSplit;
                }
            }
            else if (xRange < 1 && yRange >= 1)
            {
                // Mirror case: X is too short, so there is one column of full width, split into n
                // rows along Y.
                xCount = numberToSplit;
                yCount = 1;
                xRange = rangeX.GetLength();
                yRange = rangeY.GetLength() / numberToSplit;
                while (yRange < 1 && DecreaseRegionCount(ref numberToSplit))
                {
                    yRange = rangeY.GetLength() / numberToSplit;
                    xCount = numberToSplit;
                }
            }

            // If a strip still cannot fit cells of size 1, the whole box is returned as a single
            // region.
            if (xRange < 1 || yRange < 1)
            {
                return new[]
                {
                    new Region { Begin = new Point(rangeX.Begin, rangeY.Begin), End = new Point(rangeX.End, rangeY.End) }
                };
            }

            var step = 0;
            // Cell sizes alternate between the floor and the ceiling of the exact size, toggled by
            // `step`. The last cell on each axis is stretched to the range end.
            var steps = new[]
            {
                new[] {(int) Math.Floor(xRange), (int) Math.Ceiling(xRange)},
                new[] {(int) Math.Floor(yRange), (int) Math.Ceiling(yRange)}
            };

            var startX = rangeX.Begin;
            var startY = rangeY.Begin;
            var endX = startX + steps[0][step];
            var endY = startY + steps[1][step];

            step ^= 1;
            var result = new Region[xCount * yCount];
            var index = 0;

            // The outer loop walks X and runs `yCount` times, while the inner loop walks Y and
            // runs `xCount` times. Regions are therefore stored column by column, and `step` is a
            // single toggle shared by both axes.
            for (var x = 0; x < yCount; x++)
            {
                for (var y = 0; y < xCount; y++)
                {
                    result[index++] = new Region
                    {
                        Begin = new Point(startX, startY),
                        End = new Point(endX, endY)
                    };
                    startY += steps[1][step];
                    // Worked trace for Y 0..50 with `xCount` 3 (sizes 16 and 17): the rows come
                    // out as 0..16, 17..33 and 33..50, and the last one ends at `rangeY.End`.
                    if (y + 1 == xCount - 1)
                        endY = rangeY.End;
                    else
                        endY += steps[1][step];

                    step ^= 1;
                }
                startX += steps[0][step];
                startY = rangeY.Begin;

                if (x + 1 == yCount - 1)
                    endX = rangeX.End;
                else
                    endX = startX + steps[0][step];
                endY = startY + steps[1][step];

                step ^= 1;
            }

            return result;
        }

        /// <summary>
        /// Decrements first, so on a false return the count is already one below `MinPolygonCount`.
        /// </summary>
        private bool DecreaseRegionCount(ref int numberToSplit)
        {
            return (--numberToSplit) >= _options.MinPolygonCount;
        }

        #endregion Private Methods
    }
}
