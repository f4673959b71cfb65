/*
 * Extends the point options with a vertex count range for polygon generation, from 3 to 10
 * vertices. The vertex counts are validated only after the point checks pass.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Devart.ComponentModel.Runtime;
using Devart.SytaTor.MySql;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration.MySql.Options
{
	[Serializable]
	public class MySqlPolygonGeneratorOptions : MySqlPointGeneratorOptions
	{
		public MySqlPolygonGeneratorOptions()
		{
		}
		public MySqlPolygonGeneratorOptions(IIocContainer container, DgColumn column)
			: base(container, column)
		{
			MinVertexCount = MinAllowedVertexCount;
			MaxVertexCount = MaxAllowedVertexCount;
		}

		public short MinVertexCount { get; set; }

		[XmlIgnore]
		public short MinAllowedVertexCount
		{
			get { return 3; }
		}

		public short MaxVertexCount { get; set; }

		[XmlIgnore]
		public short MaxAllowedVertexCount
		{
			get { return 10; }
		}

		/// <summary>
		/// The point validation returns null when valid, so a fresh list is created before any
		/// error is added. Checks run lower bound, upper bound, then ordering, and return on the
		/// first failure; null means valid. Example: MinVertexCount 5 and MaxVertexCount 4 are both
		/// within 3 to 10 but fail the ordering check.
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

			if (MinVertexCount < MinAllowedVertexCount)
			{
				errors.Add(
					ValidationResult.CreateError(
						string.Format(MySqlDataGeneratorSR.ValidationMinVertexCannotBeLessThanMinAllowed, MinAllowedVertexCount)));
				return errors;
			}

			if (MaxVertexCount > MaxAllowedVertexCount)
			{
				errors.Add(
					ValidationResult.CreateError(
						string.Format(MySqlDataGeneratorSR.ValidationMaxVertexCannotBeMoreThanMaxAllowed, MaxAllowedVertexCount)));
				return errors;
			}
			if (MinVertexCount > MaxVertexCount)
			{
				errors.Add(
					ValidationResult.CreateError(
						string.Format(MySqlDataGeneratorSR.ValidationMinVertexLessOrEqualToMaxVertex)));
				return errors;
			}

			return null;
		}
	}
}
