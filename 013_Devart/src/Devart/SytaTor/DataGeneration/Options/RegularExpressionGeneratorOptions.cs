using System;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration.Options
{
	/// <summary>
	/// The pattern text is drawn from; with none given, the provider's default pattern for the column's type.
	/// </summary>
	[Serializable]
	public abstract class RegularExpressionGeneratorOptions : StringGeneratorOptions
	{
		protected RegularExpressionGeneratorOptions()
		{
		}

		protected RegularExpressionGeneratorOptions(DgColumn column, DgSettings settings)
			: base(column, settings)
		{
		}

		public string Expression { get; set; }

		/// <summary>
		/// The length a generated text is cut to (MaxLength).
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public int ColumnMaxSize
		{
			get { return MaxLength; }
			set { MaxLength = value; }
		}

		public override void Assign(DgColumn column, DgSettings settings)
		{
			base.Assign(column, settings);
			if (string.IsNullOrEmpty(Expression))
				Expression = GetDefaultExpression(column.DataType);
		}

		protected abstract string GetDefaultExpression(DgColumnType dbColumnType);
	}
}
