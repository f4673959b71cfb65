using System;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration.Options
{
	/// <summary>
	/// The folder (and file mask) whose files' contents fill the column: as text up to MaxLength, or as bytes for binary columns.
	/// </summary>
	[Serializable]
	public class FilesFolderGeneratorOptions : StringGeneratorOptions
	{
		public FilesFolderGeneratorOptions()
		{
		}

		public FilesFolderGeneratorOptions(IIocContainer container, DgColumn column)
			: base(container, column)
		{
		}

		public string Folder { get; set; }

		public string FileMask { get; set; } = "*.*";

		public bool ColumnIsBinary { get; set; }

		/// <summary>
		/// The column's size in bytes; -1 for no limit.
		/// </summary>
		public int ColumnLength { get; set; }

		public override void Assign(DgColumn column, DgSettings settings)
		{
			base.Assign(column, settings);
			ColumnLength = column.DataType.Length;
		}
	}
}
