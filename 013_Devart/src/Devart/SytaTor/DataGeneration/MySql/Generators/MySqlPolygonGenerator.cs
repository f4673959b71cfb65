/*
 * Builds MySQL polygon values as byte arrays: a header of the byte 1 and the integers 3 and 1,
 * then a point count and each point as two doubles. Vertices get whole random coordinates within
 * the X and Y bounds plus a fraction. They are ordered by angle around the leftmost vertex, and
 * that vertex is repeated at the end to close the ring. Unique mode keeps a hash set of each
 * body's string form and regenerates duplicates up to a retry limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Devart.Common;
using Devart.SytaTor.DataGeneration.GeneralGenerator;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.SytaTor.DataGeneration.Randomizers;
using Devart.SytaTor.DataGeneration.MySql.Views;
using Devart.SytaTor.MySql;

namespace Devart.SytaTor.DataGeneration.MySql.Generators
{
    [DgInfo(Name = "GeneratorNamePolygon", Description = "GeneratorDescriptionPolygon", ResourceSource = typeof(MySqlDataGeneratorSR), IsBaseGenerator = true)]
    [DgGeneratedType("polygon")]
    [DgOptionsType(typeof(MySqlPolygonGeneratorOptions))]
    [DgOptionView(typeof(MySqlPolygonGeneratorView), ViewModelType = typeof(DataGeneration.Views.MySqlPolygonGeneratorViewModel))]
    [DgMatchPattern(Table = ".*", Column = ".*", Priority = 1)]
    [DgPreviewFormatter(typeof(PreviewFormatters.DbValueFormatter))]
    [Guid("507223ce-2abd-4854-8ab6-a7cc70cc107b")]
    public class MySqlPolygonGenerator : DataGenerator<byte[]>
    {
        private readonly MySqlPolygonGeneratorOptions _options;
        /// <summary>
        /// Exists only in unique mode; the non-unique branch never touches it.
        /// </summary>
        private HashSet<string> _allReadyGenerated;

        public MySqlPolygonGenerator(IGeneratorOptions options) : base(options)
        {
            _options = (MySqlPolygonGeneratorOptions)options;

            if (IsUniqueMode)
            {
                _allReadyGenerated = new HashSet<string>();
            }
        }

        protected override byte[] GenerateNextRandom(IDgContext context)
        {
            var result = new List<byte>();
            result.Add(1);
            result.AddRange(BitConverter.GetBytes(3));
            result.AddRange(BitConverter.GetBytes(1));

            if (IsUniqueMode)
            {
                var attemptNumber = 0;
                byte[] value;
                do
                {
                    value = GenerateValue();
                    if (_allReadyGenerated.Add(Encoding.Default.GetString(value)))
                    {
                        break;
                    }

                    // Post-increment lets eleven repeats pass; the twelfth consecutive duplicate
                    // reaches ThrowCollisionException.
                    if (attemptNumber++ > 10)
                    {
                        ThrowCollisionException();
                    }
                } while (true);

                result.AddRange(value);
            }
            else
            {
                result.AddRange(GenerateValue());
            }

            return result.ToArray();
        }

        private byte[] GenerateValue()
        {
            var result = new List<byte>();
            var numVertex = Random.Next(_options.MinVertexCount, _options.MaxVertexCount);
            var coordinates = GeneratePolygonPointCoordinates(numVertex);

            // The written count is one more than numVertex because the start vertex appears at
            // both ends; for example, 4 vertices give a count of 5.
            result.AddRange(BitConverter.GetBytes(coordinates.Length));

            foreach (var item in coordinates)
            {
                // Each coordinate is written as an eight-byte double, X before Y.
                result.AddRange(BitConverter.GetBytes(item.Item1));
                result.AddRange(BitConverter.GetBytes(item.Item2));
            }

            return result.ToArray();
        }

        private Tuple<double, double>[] GeneratePolygonPointCoordinates(int count)
        {
            var points = new List<Tuple<double, double>>(count);
            for (var i = 0; i < count; ++i)
            {
                var coordinateX = (short)Random.Next(_options.MinX, _options.MaxX);
                double x = (double)GeneratePoint(coordinateX, _options.MaxX, _options.MinX);

                var coordinateY = (short)Random.Next(_options.MinY, _options.MaxY);
                double y = (double)GeneratePoint(coordinateY, _options.MaxY, _options.MinY);

                points.Add(new Tuple<double, double>(x, y));
            }

            // Takes the first point whose X equals the smallest X. When count is 0 the list is
            // empty and First throws InvalidOperationException.
            var start = points.Where(point => point.Item1 == points.Min(min => min.Item1)).First();
            var startIndex = points.IndexOf(start);
            // Since the start has the smallest X, every other point lies at or to its right, and
            // Atan2 gives angles from -pi/2 to pi/2. Sorting sweeps them around the start: with
            // start (0,0), (1,-1) at -pi/4 comes before (1,1) at pi/4.
            var listWithCoordinates = new List<Tuple<double, double>>(Enumerable.Range(0, points.Count)
                .Where(i => i != startIndex)
                .Select(i => new KeyValuePair<double, Tuple<double, double>>(Math.Atan2(points[i].Item2 - points[startIndex].Item2,
                    points[i].Item1 - points[startIndex].Item1), points[i]))
                .OrderBy(pair => pair.Key)
                .Select(pair => pair.Value));

            // Placing the start first and last makes the ring begin and end on the same point.
            listWithCoordinates.Insert(0, start);
            listWithCoordinates.Add(start);

            return listWithCoordinates.ToArray();
        }

        private decimal GeneratePoint(short value, short max, short min)
        {
            // With equal bounds the whole value is returned without a fraction.
            if (min == max)
            {
                return value;
            }

            // Clamping to max - 1 keeps the value plus its fraction below max; with max 10, a
            // value of 10 becomes 9 and may end as 9.5.
            if (value >= max)
            {
                value = (short)(max - 1);
            }

            // since Coordinate is decimal number
            var fraction = Random.Next(0.0, 999.0) / 1000;
            // Adding a decimal fraction keeps the sum decimal; the caller then converts it to
            // double.
            return value + (decimal)fraction;
        }
    }
}
