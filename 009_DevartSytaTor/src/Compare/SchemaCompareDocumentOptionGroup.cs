using System.ComponentModel;
using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// How the schema comparison document shows an object's two definitions: a table's columns and
	/// constraints by name, the DDL formatted, differences the comparison ignores marked.
	/// </summary>
	[OptionGroup(Name = "SchemaCompareDocument", Feature = "SchemaComparer")]
	public class SchemaCompareDocumentOptionGroup : OptionGroup
	{
		[DefaultValue(false)]
		public bool ComparerSortColumnsDefault;

		[DefaultValue(false)]
		public bool ComparerFormatDdl;

		[DefaultValue(false)]
		public bool ComparerShowIgnoredDifference;
	}
}
