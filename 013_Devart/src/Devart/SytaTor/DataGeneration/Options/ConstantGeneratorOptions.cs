using System;
using System.Xml.Serialization;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration.Options
{
	/// <summary>
	/// The one value a column is filled with; a column without one gets its type's default.
	/// </summary>
	[Serializable]
	public class ConstantGeneratorOptions : GeneratorOptions
	{
		public ConstantGeneratorOptions()
		{
		}

		public ConstantGeneratorOptions(IIocContainer container, DgColumn column)
			: base(container, column)
		{
		}

		public object UserDefinedConstant { get; set; }

		[XmlIgnore]
		public DgColumnType ColumnType
		{
			get { return Column?.DataType; }
		}

		public override void Assign(DgColumn column, DgSettings settings)
		{
			base.Assign(column, settings);
			if (UserDefinedConstant == null)
				UserDefinedConstant = GetDefaultUserDefinedConstant();
		}

		protected virtual object GetDefaultUserDefinedConstant()
		{
			return string.Empty;
		}
	}
}
