using System;

namespace Devart.SytaTor.DataGeneration
{
	/// <summary>
	/// A column to fill: its name, type and the constraints the generators respect.
	/// </summary>
	[Serializable]
	public class DgColumn
	{
		public DgColumn()
		{
		}

		public DgColumn(string name, DgColumnType dataType)
		{
			Name = name;
			DataType = dataType;
		}

		public string Name { get; set; }

		public DgColumnType DataType { get; set; }

		public bool IsNullable { get; set; }

		public bool IsAutoIncrement { get; set; }

		public bool IsUnique { get; set; }

		public bool IsComputed { get; set; }

		public string DefaultValue { get; set; }

		public object DbObject { get; set; }
	}
}
