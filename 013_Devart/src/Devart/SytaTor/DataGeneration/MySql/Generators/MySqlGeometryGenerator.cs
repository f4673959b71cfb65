/*
 * Produces a MySQL geometry value by picking one of six shape generators on each call and
 * returning that generator's bytes. The six are point, line string, polygon and their multi forms,
 * and each is built from its own section of the geometry options with a weight of 10. The pick
 * list is created lazily the first time `_generator.Value` is read. That same step creates the set
 * of seen values when unique mode is on, so `GenerateNextRandom` reads `_generator.Value` before
 * it touches the set. In unique mode the chosen shape generator is asked again until its output is
 * new.
 */
using System;
using System.Collections.Generic;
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
		Name = "GeneratorNameGeometry",
		Description = "GeneratorDescriptionGeometry",
		ResourceSource = typeof(MySqlDataGeneratorSR),
		IsBaseGenerator = true)]

	[DgMatchPattern(
		Table = ".*",
		Column = ".*",
		Priority = 1)]

	[Guid("d59933ab-9526-40a4-a5b3-a1c083fae9c1")]
	[DgGeneratedType("geometry")]
	[DgOptionsType(typeof(MySqlGeometryGeneratorOptions))]
	[DgPreviewFormatter(typeof(PreviewFormatters.DbValueFormatter))]
    [DgOptionView(typeof(Views.MySqlGeometryGeneratorView),
        ViewModelType = typeof(DataGeneration.Views.MySqlGeometryGeneratorViewModel))]
    public class MySqlGeometryGenerator : DataGenerator<byte[]>
	{
		#region Constructors

		public MySqlGeometryGenerator(IGeneratorOptions options)
			: base(options)
		{
			Initialize();
		}

		#endregion Constructors

		#region Fields

		/// <summary>
		/// Seen outputs, keyed by their bytes decoded with `Encoding.Default`. This stays null
		/// unless unique mode is on, and it is only created inside `InitializeGenerator`.
		/// </summary>
		private HashSet<string> _uniqueHashCodes;
		private MySqlGeometryGeneratorOptions _geometryOptions;
		/// <summary>
		/// Built on first access by `InitializeGenerator`, which hands it this generator's
		/// `Random`.
		/// </summary>
		private Lazy<WeightedListGenerator<object>> _generator;

		#endregion Fields

		#region Public Methods

		protected override byte[] GenerateNextRandom(IDgContext context)
		{
			// Checked before the draw, so an exhausted pick list raises a collision instead of
			// selecting again.
			if (!_generator.Value.CanGenerateNext)
				ThrowCollisionException();

			byte[] result;

			var generator = (IGenerator)_generator.Value.Next();

			if (IsUniqueMode)
			{
				// The shape picked above is kept for every retry and only its output changes. A
				// repeat is retried until the pick list reports that it can generate no more.
				while (true)
				{
					result = (byte[])generator.Generate(context);

					if (_uniqueHashCodes.Add(Encoding.Default.GetString(result)))
						break;

					if (!_generator.Value.CanGenerateNext)
						ThrowCollisionException();
				}
			}
			else
				result = (byte[])generator.Generate(context);
			
            return result;
		}

		#endregion Public Methods

		#region Private Methods

		private void Initialize()
		{
			_geometryOptions = (MySqlGeometryGeneratorOptions)Options;
			_generator = new Lazy<WeightedListGenerator<object>>(InitializeGenerator);
		}

		private WeightedListGenerator<object> InitializeGenerator()
		{
			var  generators = new List<Tuple<object, Double>>(6);

			generators.Add(new Tuple<object, double>(new MySqlPointGenerator(_geometryOptions.PointGeneratorOptions), 10));
			generators.Add(new Tuple<object, double>(new MySqlLineStringGenerator(_geometryOptions.LineStringGeneratorOptions), 10));
			generators.Add(new Tuple<object, double>(new MySqlPolygonGenerator(_geometryOptions.PolygonGeneratorOptions), 10));
			generators.Add(new Tuple<object, double>(new MySqlMultiPointGenerator(_geometryOptions.MultiPointGeneratorOptions), 10));
			generators.Add(new Tuple<object, double>(new MySqlMultiLineStringGenerator(_geometryOptions.MultiLineStringGeneratorOptions), 10));
			generators.Add(new Tuple<object, double>(new MySqlMultiPolygonGenerator(_geometryOptions.MultiPolygonGeneratorOptions), 10));


			if (IsUniqueMode)
				_uniqueHashCodes = new HashSet<string>();

			// All six weights are equal, so no shape is favoured in the pick.
			return new WeightedListGenerator<object>(generators, false, Random);
		}

		#endregion Private Methods
	}
}
