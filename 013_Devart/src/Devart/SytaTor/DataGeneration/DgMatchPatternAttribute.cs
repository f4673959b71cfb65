using System;

namespace Devart.SytaTor.DataGeneration
{
	/// <summary>
	/// Regular expressions over table and column names that pick the generator for a column; the highest priority wins.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public sealed class DgMatchPatternAttribute : Attribute
	{
		public string Table { get; set; } = ".*";

		public string Column { get; set; } = ".*";

		public int Priority { get; set; }

		public int MinIntPart { get; set; }

		public int MinLength { get; set; }
	}
}
