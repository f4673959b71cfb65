using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.GeneralGenerator;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.SytaTor.DataGeneration.Randomizers;
using Devart.SytaTor.MySql;

namespace Devart.SytaTor.DataGeneration.MySql.Generators
{
	/// <summary>
	/// Generates random lines
	/// </summary>
	[DgInfo(
		Name = "GeneratorNameLineString",
		Description = "GeneratorDescriptionLineString",
		ResourceSource = typeof(MySqlDataGeneratorSR),
		IsBaseGenerator = true)]

	[DgMatchPattern(
		Table = ".*",
		Column = ".*",
		Priority = 1)]

	[Guid("e1f269fa-471f-4662-a919-d919f664f54a")]
	[DgGeneratedType("linestring")]
	[DgOptionsType(typeof(MySqlLineStringGeneratorOptions))]
	[DgPreviewFormatter(typeof(PreviewFormatters.DbValueFormatter))]
	[DgOptionView(typeof(Views.MySqlLineStringGeneratorView),
		ViewModelType = typeof(DataGeneration.Views.MySqlLineStringGeneratorViewModel))]
	public class MySqlLineStringGenerator : DataGenerator<byte[]>
	{
		#region Constructors

		/// <summary>
		/// Generates a line string as well-known binary: byte order, type 2, a point count, then
		/// that many X/Y pairs of doubles.
		/// </summary>
		public MySqlLineStringGenerator(IGeneratorOptions options)
			: base(options)
		{
			_options = (MySqlLineStringGeneratorOptions)options;

			// The set exists only in unique mode; GenerateNextRandom reads it only on that path.
			if (IsUniqueMode)
				_uniqueHashCodes = new HashSet<string>();
		}

		#endregion Constructors

		#region Fields

		private MySqlLineStringGeneratorOptions _options;
		private HashSet<string> _uniqueHashCodes;

		#endregion Fields

		#region Public Methods

		protected override byte[] GenerateNextRandom(IDgContext context)
		{
			var result = new List<byte>();
			result.Add(1); // little-endian
			result.AddRange(BitConverter.GetBytes(2)); // linestring = {2}

			if (IsUniqueMode)
			{ // если генератор уникальный нужно проверить, что такое значение еще не выпадало
				var iter = 0;
				List<byte> points;
				while (true)
				{ // если такое значение сгенерируется 10 раз подряд, есть вероятность, что выпадут все возможные значения, а значит - нужно кинуть ошибку
					points = new List<byte>();
					// The point count comes from Random.Next with MinPointCount and MaxPointCount;
					// with both at 2, every line has two points.
					int numberOfPoints = Random.Next(_options.MinPointCount, _options.MaxPointCount);
					points.AddRange(BitConverter.GetBytes(numberOfPoints)); // count of points {4}

					for (var i = 0; i < numberOfPoints; i++)
					    points.AddRange(GetRandomPoint());

					// Only the count and points are compared, since the five-byte header is the
					// same for every value.
					if (_uniqueHashCodes.Add(Encoding.Default.GetString(points.ToArray())))
						break;
					
					// iter is tested before it is incremented, so the collision exception comes
					// after a dozen repeats in a row, not ten.
					if (iter++ > 10)
						ThrowCollisionException();
				}

				result.AddRange(points.ToArray());
			}
			else
			{
				int numberOfPoints = Random.Next(_options.MinPointCount, _options.MaxPointCount);
				result.AddRange(BitConverter.GetBytes(numberOfPoints)); // count of points {4}

				for (var i = 0; i < numberOfPoints; i++)
				    result.AddRange(GetRandomPoint());
			}

            return result.ToArray();
		}

		#endregion Public Methods

		#region Private Methods

		/// <summary>
		/// Returns sixteen bytes: X then Y, each an eight-byte double in machine byte order.
		/// </summary>
		private byte[] GetRandomPoint()
		{
			var result = new List<byte>(16);

			// Происходит некоторая проблема с получением аргументов для Random.Next, возвращаемых дробных значений внутри цикла, если метод вызывается с Options.MinX(например, -4 и Options.MaxX = 4).
			// Для устичения этой проблемы данный фрагмент кода был добавлен.
			double x;
			var curX = (short)Random.Next(_options.MinX, _options.MaxX);
			x = (double)CreateDoubleOutOfRange(curX, _options.MaxX, _options.MinX);
			result.AddRange(BitConverter.GetBytes(x));

			// Аналогично для Y координаты.
			double y;
			var curY = (short)Random.Next(_options.MinY, _options.MaxY);
			y = (double)CreateDoubleOutOfRange(curY, _options.MaxY, _options.MinY);
			result.AddRange(BitConverter.GetBytes(y));

			return result.ToArray();
		}

		/// <summary>
		/// Adds a fraction in thousandths to a whole coordinate so it stays inside the range; with
		/// min -4, max 4 and a draw of 4, the value becomes 3 plus a fraction such as 0.517, giving
		/// 3.517.
		/// </summary>
		private decimal CreateDoubleOutOfRange(short badResult, short max, short min)
		{
			// When the range is a single value, it is returned as is, with no fraction added.
			if (min == max)
			{
				return badResult;
			}

			if (badResult >= max)
				badResult = (short)(max - 1);

			var decimalPoint = Random.Next<double>(0, 999) / 1000;
			return (decimal)badResult + (decimal)decimalPoint;
		}

		#endregion Private Methods
	}
}
