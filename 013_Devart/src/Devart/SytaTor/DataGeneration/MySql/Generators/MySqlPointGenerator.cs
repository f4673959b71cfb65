/*
 * Builds a MySQL point as a 21-byte WKB value. Byte 0 is the byte-order flag 1, bytes 1 to 4 hold
 * the type 1 as a little-endian int, and two doubles for X and Y follow at the offsets given by
 * the constants. Without the `Unique` option, each coordinate is a random integer within the
 * bounds plus a random fraction. With it, two lazily built `UniqueRandom` sources supply X and Y
 * independently, and a collision is raised once either is used up.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.GeneralGenerator;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.SytaTor.MySql;
using Devart.SytaTor.DataGeneration.Randomizers;

namespace Devart.SytaTor.DataGeneration.MySql.Generators
{
    [DgInfo(
        Name = "GeneratorNamePoint",
        Description = "GeneratorDescriptionPoint",
        ResourceSource = typeof(MySqlDataGeneratorSR),
        IsBaseGenerator = true)]

    [DgMatchPattern(
        Table = ".*",
        Column = ".*",
        Priority = 1)]

    [Guid("10640df8-7f9a-4c94-836e-754d5798182f")]
    [DgGeneratedType("point")]
    [DgOptionsType(typeof(MySqlPointGeneratorOptions))]
    [DgPreviewFormatter(typeof(PreviewFormatters.DbValueFormatter))]
    [DgOptionView(typeof(Views.MySqlPointGeneratorView),
		ViewModelType = typeof(DataGeneration.Views.MySqlPointGeneratorViewModel))]
    public class MySqlPointGenerator : DataGenerator<byte[]>
    {
        /// <summary>
        /// Offset 5 follows the one flag byte and the four type bytes. Y starts 8 bytes later,
        /// after the X double.
        /// </summary>
        public const int XStartByteIndex = 5;
        public const int YStartByteIndex = 13;

        #region Constructors

        public MySqlPointGenerator(IGeneratorOptions options)
            : base(options)
        {
            _geometryOptions = (MySqlPointGeneratorOptions)options;
            _uniqueRandomX = new Lazy<UniqueRandom<double>>(GetUniqueRandomX);
            _uniqueRandomY = new Lazy<UniqueRandom<double>>(GetUniqueRandomY);
        }

        #endregion Constructors

        #region Fields

        private MySqlPointGeneratorOptions _geometryOptions;
        private Lazy<UniqueRandom<Double>> _uniqueRandomX;
        private Lazy<UniqueRandom<Double>> _uniqueRandomY;

        #endregion Fields

        #region Public Methods

        protected override byte[] GenerateNextRandom(IDgContext context)
        {
            // Only bytes 0 and 1 are set here. Bytes 2 to 4 stay zero, which completes the type
            // int 1.
            var geometryPieces = new byte[21]; //{ByteOrder=1, Type=1(point), x, y}
            geometryPieces[0] = 1;
            geometryPieces[1] = 1;

            double x, y;

            // Tests the `Unique` option itself, while the sibling generators test `IsUniqueMode`.
            if (_geometryOptions.Unique)
            {
				// Both sources must have values left, because each point consumes one X and one Y.
				if (!_uniqueRandomX.Value.CanGenerateNext ||
					!_uniqueRandomY.Value.CanGenerateNext)
					ThrowCollisionException();

                x = (Double)_uniqueRandomX.Value.Next();
                y = (Double)_uniqueRandomY.Value.Next();
            }
            else
            {
                var curX = (short)Random.Next(_geometryOptions.MinX, _geometryOptions.MaxX);
                x = (double)CreateDoubleOutOfRange(curX, _geometryOptions.MaxX, _geometryOptions.MinX);

                var curY = (short)Random.Next(_geometryOptions.MinY, _geometryOptions.MaxY);
                y = (double)CreateDoubleOutOfRange(curY, _geometryOptions.MaxY, _geometryOptions.MinY);
            }
            
            var xResultBytes = BitConverter.GetBytes(x);
            Array.Copy(xResultBytes, 0, geometryPieces, XStartByteIndex, xResultBytes.Length);

            var yResultBytes = BitConverter.GetBytes(y);
            Array.Copy(yResultBytes, 0, geometryPieces, YStartByteIndex, yResultBytes.Length);

            return geometryPieces;
        }

        /// <summary>
        /// Clamps the integer to max − 1, then adds `Random.Next&lt;double&gt;(0, 999) / 1000` as a
        /// fraction. For example, min -4, max 4, a draw of 4 and a fraction of 0.5 give 3.5. When
        /// min equals max, the integer is returned with no fraction.
        /// </summary>
        private decimal CreateDoubleOutOfRange(short badResult, short max, short min)
        {
            if (min == max)
            {
                return badResult;
            }

            if (badResult >= max)
                badResult = (short)(max - 1);

            var decimalPoint = Random.Next<double>(0, 999) / 1000;
            return (decimal)badResult + (decimal)decimalPoint;
        }

        /// <summary>
        /// Built on first use, so it captures the bounds in effect at that moment.
        /// </summary>
        private UniqueRandom<double> GetUniqueRandomX()
        {
            return new UniqueRandom<double>(Random,
                _geometryOptions.MinX, _geometryOptions.MaxX, 3);
        }

        private UniqueRandom<double> GetUniqueRandomY()
        {
            return new UniqueRandom<double>(Random,
                _geometryOptions.MinY, _geometryOptions.MaxY, 3);
        }

        #endregion Public Methods
    }
}
