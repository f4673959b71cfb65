/*
 * Holds the settings for generating point values: null and uniqueness flags, a distribution mode
 * with seed, and X and Y ranges. The container-and-column constructor opens both ranges to the
 * fixed bounds of -90 to 90, and GetValidateResults checks later edits against those bounds.
 * Subclasses extend validation by calling this override first and stopping on its errors.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Devart.ComponentModel.Runtime;
using Devart.SytaTor.DataGeneration.Enums;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.Data.Generators.Options;
using Devart.SytaTor.DataGeneration.Core.Settings;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration.MySql.Options
{
	[Serializable]
	public class MySqlPointGeneratorOptions : GeneratorOptions, INullableOptions, IUniqueableOptions, IValueDistributionOptions
    {
		/// <summary>
		/// Leaves MinX, MaxX, MinY and MaxY at 0 rather than at the allowed bounds.
		/// </summary>
		public MySqlPointGeneratorOptions()
		{
		}
		public MySqlPointGeneratorOptions(IIocContainer container, DgColumn column) : base(container, column)
		{
			MinX = MinAllowedX;
			MaxX = MaxAllowedX;

			MinY = MinAllowedY;
			MaxY = MaxAllowedY;
		}

		/// <summary>
		/// These members back the nullable, uniqueness and distribution interfaces and are stored
		/// as set; this class's validation does not check them.
		/// </summary>
		public bool AllowNulls { get; set; }

		public int NullProportion { get; set; }

		public bool Unique { get; set; }

		public bool IsAlwaysUnique { get; set; }

		public ValueDistributionMode ValueDistributionMode { get; set; }

		public int SeedValue { get; set; }

		public short MinX { get; set; }

		/// <summary>
		/// The allowed bounds are constants marked XmlIgnore, so only the chosen MinX, MaxX, MinY
		/// and MaxY are written to XML.
		/// </summary>
		[XmlIgnore]
		public short MinAllowedX
		{
			get { return -90; }
		}

		public short MaxX { get; set; }

		[XmlIgnore]
		public short MaxAllowedX
		{
			get { return 90; }
		}

		public short MinY { get; set; }

		[XmlIgnore]
		public short MinAllowedY
		{
			get { return -90; }
		}

		public short MaxY { get; set; }

		[XmlIgnore]
		public short MaxAllowedY
		{
			get { return 90; }
		}

		/// <summary>
		/// Returns the base errors unchanged if there are any. Otherwise it checks the four bounds,
		/// then min against max for X and Y, and stops at the first failure, so at most one error
		/// of its own is reported. A valid set returns null, not an empty list. Example: MinX -100
		/// fails the first check against -90, while MinX 10 with MaxX 5 passes the bounds and fails
		/// the X ordering check.
		/// </summary>
		protected override List<ValidationResult> GetValidateResults()
		{
			List<ValidationResult> errors = base.GetValidateResults();
			if (errors != null && errors.Count > 0)
			{
				return errors;
			}
			if (errors == null)
			{
				errors = new List<ValidationResult>();
			}

			if (MinX < MinAllowedX)
			{
				errors.Add(
					ValidationResult.CreateError(
						string.Format(DataGeneratorSR.ValidationMinXCannotBeLessThan, MinAllowedX)));
				return errors;
			}

			if (MaxX > MaxAllowedX)
			{
				errors.Add(
					ValidationResult.CreateError(
						string.Format(DataGeneratorSR.ValidationMaxXCannotBeMoreThan, MaxAllowedX)));
				return errors;
			}
			if (MinY < MinAllowedY)
			{
				errors.Add(
					ValidationResult.CreateError(
						string.Format(DataGeneratorSR.ValidationMinYCannotBeLessThan, MinAllowedY)));
				return errors;
			}
			if (MaxY > MaxAllowedY)
			{
				errors.Add(
					ValidationResult.CreateError(
						string.Format(DataGeneratorSR.ValidationMaxYCannotBeMoreThan, MaxAllowedY)));
				return errors;
			}
			if (MinX > MaxX)
			{
				errors.Add(
					ValidationResult.CreateError(
						string.Format(DataGeneratorSR.ValidationMinXMustBeLessOrEqualToTheMaxX)));
				return errors;
			}
			if (MinY > MaxY)
			{
				errors.Add(
					ValidationResult.CreateError(
						string.Format(DataGeneratorSR.ValidationMinYMustBeLessOrEqualToTheMaxY)));
				return errors;
			}
			return null;
		}
    }
}
