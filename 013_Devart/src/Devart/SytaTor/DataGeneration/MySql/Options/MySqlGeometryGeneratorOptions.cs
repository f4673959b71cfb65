/*
 * Holds options for generating MySQL geometry values by keeping one child options object for each
 * of six shapes: point, linestring, polygon, multipoint, multilinestring and multipolygon. The
 * container constructor builds the children and copies seed, distribution mode and uniqueness into
 * them. After that, the SeedValue and ValueDistributionMode setters push every change to all six.
 * The Unique setter pushes only after Assign has enabled forwarding. Validation runs the base
 * checks first and then each child in a fixed order, stopping at the first error.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Devart.ComponentModel.Runtime;
using Devart.SytaTor.DataGeneration.Enums;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Core.Settings;
using Devart.Data.Generators.Options;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration.MySql.Options
{
	[Serializable]
	public class MySqlGeometryGeneratorOptions : GeneratorOptions, INullableOptions, IUniqueableOptions, IValueDistributionOptions
	{
		/// <summary>
		/// Initializes a new instance of <see cref="MySqlGeometryGeneratorOptions"/> class.
		/// </summary>
		public MySqlGeometryGeneratorOptions() {
		}

		/// <summary>
		/// Initializes a new instance of <see cref="MySqlGeometryGeneratorOptions"/> class.
		/// </summary>
		/// <param name="container"><see cref="IIocContainer"/> object.</param>
		/// <param name="column"><see cref="DgColumn"/> object.</param>
		public MySqlGeometryGeneratorOptions(IIocContainer container, DgColumn column) : base(container, column)
		{
			// The children exist only when this constructor is used. The parameterless constructor
			// leaves them null, which is why the setters below test for null before forwarding.
			PointGeneratorOptions = new MySqlPointGeneratorOptions(container, column);
			LineStringGeneratorOptions = new MySqlLineStringGeneratorOptions(container, column);
			PolygonGeneratorOptions = new MySqlPolygonGeneratorOptions(container, column);
			MultiPointGeneratorOptions = new MySqlMultiPointGeneratorOptions(container, column);
			MultiLineStringGeneratorOptions = new MySqlMultiLineStringGeneratorOptions(container, column);
			MultiPolygonGeneratorOptions = new MySqlMultiPolygonGeneratorOptions(container, column);

			// Children never allow nulls, whatever this object's AllowNulls is set to.
			PointGeneratorOptions.AllowNulls = false;
			LineStringGeneratorOptions.AllowNulls = false;
			PolygonGeneratorOptions.AllowNulls = false;
			MultiPointGeneratorOptions.AllowNulls = false;
			MultiLineStringGeneratorOptions.AllowNulls = false;
			MultiPolygonGeneratorOptions.AllowNulls = false;

			// A child is unique only when forwarding is enabled and Unique is already true.
			// Otherwise the child gets false.
			PointGeneratorOptions.Unique = duplicateUniqueModeForInternalGenerators && Unique;
			LineStringGeneratorOptions.Unique = duplicateUniqueModeForInternalGenerators && Unique;
			PolygonGeneratorOptions.Unique = duplicateUniqueModeForInternalGenerators && Unique;
			MultiPointGeneratorOptions.Unique = duplicateUniqueModeForInternalGenerators && Unique;
			MultiLineStringGeneratorOptions.Unique = duplicateUniqueModeForInternalGenerators && Unique;
			MultiPolygonGeneratorOptions.Unique = duplicateUniqueModeForInternalGenerators && Unique;

			// These copies give the children the parent's values as they stand now. Later changes
			// reach the children through the SeedValue and ValueDistributionMode setters.
			PointGeneratorOptions.SeedValue = SeedValue;
			LineStringGeneratorOptions.SeedValue = SeedValue;
			PolygonGeneratorOptions.SeedValue = SeedValue;
			MultiPointGeneratorOptions.SeedValue = SeedValue;
			MultiLineStringGeneratorOptions.SeedValue = SeedValue;
			MultiPolygonGeneratorOptions.SeedValue = SeedValue;

			PointGeneratorOptions.ValueDistributionMode = ValueDistributionMode;
			LineStringGeneratorOptions.ValueDistributionMode = ValueDistributionMode;
			PolygonGeneratorOptions.ValueDistributionMode = ValueDistributionMode;
			MultiPointGeneratorOptions.ValueDistributionMode = ValueDistributionMode;
			MultiLineStringGeneratorOptions.ValueDistributionMode = ValueDistributionMode;
			MultiPolygonGeneratorOptions.ValueDistributionMode = ValueDistributionMode;
		}

		public bool AllowNulls { get; set; }

		/// <summary>
		/// Gets or sets the percentage of null values.
		/// </summary>
		public int NullProportion { get; set; }

		/// <summary>
		/// Backing field for Unique. Its setter does more than store the value.
		/// </summary>
		private bool unique = false;

		/// <summary>
		/// Gets or sets a value indicating whether is unique or not.
		/// </summary>
		/// <value>
		/// The default value is <c>false</c>.
		/// </value>
		public bool Unique
		{
			get => unique;
			set
			{
				unique = value;

				// PointGeneratorOptions stands in for all six children, since the constructor
				// creates them together. If forwarding is off, the value stays on this object and
				// the children keep what they had.
				if (duplicateUniqueModeForInternalGenerators && PointGeneratorOptions != null)
				{
					PointGeneratorOptions.Unique = LineStringGeneratorOptions.Unique = 
					PolygonGeneratorOptions.Unique = MultiPointGeneratorOptions.Unique = 
					MultiLineStringGeneratorOptions.Unique = 
					MultiPolygonGeneratorOptions.Unique = unique;
				}
			}
		}

		public bool IsAlwaysUnique { get; set; }

		private int seedValue;

		private ValueDistributionMode valueDistributionMode;

		/// <summary>
		/// Controls whether Unique is copied to the children. It is false until Assign runs here,
		/// and subclasses may clear it again after calling base.Assign.
		/// </summary>
		protected bool duplicateUniqueModeForInternalGenerators = false;

		public ValueDistributionMode ValueDistributionMode
		{
			get => valueDistributionMode;
			set
			{
				valueDistributionMode = value;
				// Unlike Unique, the distribution mode is forwarded whenever the children exist,
				// with no flag involved.
				if (PointGeneratorOptions != null)
				{
					PointGeneratorOptions.ValueDistributionMode = LineStringGeneratorOptions.ValueDistributionMode = 
					PolygonGeneratorOptions.ValueDistributionMode = MultiPointGeneratorOptions.ValueDistributionMode = 
					MultiLineStringGeneratorOptions.ValueDistributionMode = MultiPolygonGeneratorOptions.ValueDistributionMode = valueDistributionMode;
				}
			}
		}

		public int SeedValue
		{
			get => seedValue;
			set
			{
				seedValue = value;
				// A seed change is forwarded the same way, so all six children always share the
				// parent's seed once they exist.
				if (PointGeneratorOptions != null)
				{
					PointGeneratorOptions.SeedValue = LineStringGeneratorOptions.SeedValue =
					PolygonGeneratorOptions.SeedValue = MultiPointGeneratorOptions.SeedValue = 
					MultiLineStringGeneratorOptions.SeedValue = MultiPolygonGeneratorOptions.SeedValue = seedValue;
				}
			}
		}

		/// <summary>
		/// Gets or sets <see cref="MySqlPointGeneratorOptions"/> object.
		/// </summary>
		public MySqlPointGeneratorOptions PointGeneratorOptions { get; set; }

		/// <summary>
		/// Gets or sets <see cref="MySqlLineStringGeneratorOptions"/> object.
		/// </summary>
		public MySqlLineStringGeneratorOptions LineStringGeneratorOptions { get; set; }

		/// <summary>
		/// Gets or sets <see cref="MySqlPolygonGeneratorOptions"/> object.
		/// </summary>
		public MySqlPolygonGeneratorOptions PolygonGeneratorOptions { get; set; }

		/// <summary>
		/// Gets or sets <see cref="MySqlMultiPointGeneratorOptions"/> object.
		/// </summary>
		public MySqlMultiPointGeneratorOptions MultiPointGeneratorOptions { get; set; }

		/// <summary>
		/// Gets or sets <see cref="MySqlMultiLineStringGeneratorOptions"/> object.
		/// </summary>
		public MySqlMultiLineStringGeneratorOptions MultiLineStringGeneratorOptions { get; set; }

		/// <summary>
		/// Gets or sets <see cref="MySqlMultiPolygonGeneratorOptions"/> object
		/// </summary>
		public MySqlMultiPolygonGeneratorOptions MultiPolygonGeneratorOptions { get; set; }

		/// <summary>
		/// Gets results validation.
		/// </summary>
		/// <returns>List of validation results.</returns>
		protected override List<ValidationResult> GetValidateResults()
		{
			// Errors from the base class win. The children are then checked only if the base
			// reported nothing.
			List<ValidationResult> result = base.GetValidateResults();

			if (result is { Count: > 0 })
			{
				return result;
			}

			result ??= [];

			// Children are checked in the order point, linestring, polygon, multipoint,
			// multilinestring, multipolygon. Only the first failing child's result is added.
			if (!PointGeneratorOptions.Validate(out ValidationResult validationResult))
			{
				result.Add(validationResult);
				return result;
			}

			if (!LineStringGeneratorOptions.Validate(out validationResult))
			{
				result.Add(validationResult);
				return result;
			}

			if (!PolygonGeneratorOptions.Validate(out validationResult))
			{
				result.Add(validationResult);
				return result;
			}

			if (!MultiPointGeneratorOptions.Validate(out validationResult))
			{
				result.Add(validationResult);
				return result;
			}

			if (!MultiLineStringGeneratorOptions.Validate(out validationResult))
			{
				result.Add(validationResult);
				return result;
			}

			if (!MultiPolygonGeneratorOptions.Validate(out validationResult))
			{
				result.Add(validationResult);
				return result;
			}

			// Null, rather than an empty list, signals that everything is valid.
			return null;
		}

		/// <summary>
		/// Assigns the specified column and settings.
		/// </summary>
		/// <param name="column">Object that represents column.</param>
		/// <param name="settings"><see cref="DgSettings"/> object.</param>
		public override void Assign(DgColumn column, DgSettings settings)
		{
			base.Assign(column, settings);

			// Set after base.Assign, so from here on Unique changes reach the children.
			this.duplicateUniqueModeForInternalGenerators = true;
		}
	}
}
