/*
 * Options for filling MySQL columns from files in a folder. Blob columns are switched to binary
 * mode. Text and blob type names map to fixed maximum lengths, and other types use the base limit.
 */
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Generators.Base;
using Devart.SytaTor.DataGeneration.Options;
using Devart.Shell;
using System;
using System.Xml.Serialization;

namespace Devart.SytaTor.DataGeneration.MySql.Options
{
	[Serializable]
	public class MySqlFilesFolderGeneratorOptions : FilesFolderGeneratorOptions
	{
		public MySqlFilesFolderGeneratorOptions()
		{
		}

		public MySqlFilesFolderGeneratorOptions(IIocContainer container, DgColumn column)
			: base(container, column)
		{
		}

		public override void Assign(DgColumn column, DgSettings settings)
		{
			base.Assign(column, settings);
			// For blob columns, a column length of 0 is replaced with -1 after the column is
			// marked binary.
			if (this.Container.Resolve<IDgColumnTypeHelper>().IsBlob(column.DataType))
			{
				ColumnIsBinary = true;
				if (ColumnLength == 0)
				{
					ColumnLength = -1;
				}
			}
		}

		/// <summary>
		/// Type names are compared case-insensitively. MEDIUMTEXT and LONGTEXT share the same
		/// limit, and TEXT, MEDIUMBLOB and similar blob names fall through to the base.
		/// </summary>
		protected override int GetMaxStringAllowedLenght(DgColumn column)
		{
			if (column.DataType.Name.Equals("TINYTEXT", StringComparison.InvariantCultureIgnoreCase)
					|| column.DataType.Name.Equals("TINYBLOB", StringComparison.InvariantCultureIgnoreCase))
			{
				return 255;
			}
			if (column.DataType.Name.Equals("TEXT", StringComparison.InvariantCultureIgnoreCase))
			{
				return 65535;
			}
			if (column.DataType.Name.Equals("MEDIUMTEXT", StringComparison.InvariantCultureIgnoreCase)
					|| column.DataType.Name.Equals("LONGTEXT", StringComparison.InvariantCultureIgnoreCase))
			{
				return 16777215;
			}
			return base.GetMaxStringAllowedLenght(column);
		}
	}
}
