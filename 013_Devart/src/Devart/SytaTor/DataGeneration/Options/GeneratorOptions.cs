using System;
using System.Collections.Generic;
using System.Linq;
using Devart.ComponentModel.Runtime;
using System.Xml.Serialization;
using Devart.Shell;
using Devart.Data.Generators.Options;
using Devart.SytaTor.DataGeneration.Core.Settings;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Options
{
	/// <summary>
	/// Options every generator has: the seed, the share of NULLs and uniqueness. A column and settings given to the constructor are applied by Assign.
	/// </summary>
	[Serializable]
	public abstract class GeneratorOptions : IGeneratorOptions, INullableOptions, IUniqueableOptions
	{
		[NonSerialized]
		private IIocContainer container;

		[NonSerialized]
		private DgColumn column;

		protected GeneratorOptions()
		{
		}

		protected GeneratorOptions(DgColumn column, DgSettings settings)
		{
			if (column != null)
				Assign(column, settings);
		}

		protected GeneratorOptions(IIocContainer container, DgColumn column)
		{
			this.container = container;
			if (column != null)
				Assign(column, null);
		}

		public int Seed { get; set; } = 1;

		public int NullsPercentage { get; set; }

		public bool IsUnique { get; set; }

		/// <summary>
		/// The rows the run asks of the generator.
		/// </summary>
		[XmlIgnore]
		public int RowsCountToGenerate { get; set; }

		[XmlIgnore]
		public DgColumn Column
		{
			get { return column; }
		}

		[XmlIgnore]
		public IIocContainer Container
		{
			get { return container ?? ServiceManager.Container; }
			set { container = value; }
		}

		/// <summary>
		/// Takes the column's defaults: NULLs only for nullable columns, uniqueness for unique ones.
		/// </summary>
		public virtual void Assign(DgColumn column, DgSettings settings)
		{
			this.column = column;
			if (settings != null)
			{
				Seed = settings.Seed;
				NullsPercentage = column.IsNullable ? settings.NullsPercentage : 0;
			}
			else if (!column.IsNullable)
				NullsPercentage = 0;
			IsUnique = column.IsUnique || column.IsAutoIncrement;
		}

		/// <summary>
		/// The options' errors; null or empty when they are valid.
		/// </summary>
		protected virtual List<ValidationResult> GetValidateResults()
		{
			return new List<ValidationResult>();
		}

		/// <summary>
		/// The error texts of GetValidateResults.
		/// </summary>
		public IList<string> Validate()
		{
			List<ValidationResult> results = GetValidateResults();
			return results == null ? new List<string>() : results.Where(r => r.Severity == Severity.Error).Select(r => r.Description).ToList();
		}

		/// <summary>
		/// Auto-increment and unsigned columns start at zero.
		/// </summary>
		/// <summary>
		/// False with the first error when the options are not valid.
		/// </summary>
		public bool Validate(out ValidationResult validationResult)
		{
			List<ValidationResult> results = GetValidateResults();
			validationResult = results?.FirstOrDefault(r => r.Severity == Severity.Error);
			return validationResult == null;
		}

		protected bool IsDefaultMinValueZero(DgColumn column)
		{
			if (column.IsAutoIncrement || column.DataType.Unsigned)
				return true;
			return Container != null && Container.IsRegistered<IDgColumnTypeHelper>() && Container.Resolve<IDgColumnTypeHelper>().IsUnsigned(column.DataType);
		}
	}
}
