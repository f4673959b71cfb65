namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// A compared table's row marks kept across a new comparison: which kinds of its rows were included.
	/// </summary>
	public class DataCompareCachedObject
	{
		public string Name { get; set; }

		public string Type { get; set; }

		public bool IncludeSource { get; set; }

		public bool IncludeDifferent { get; set; }

		public bool IncludeTarget { get; set; }
	}
}
