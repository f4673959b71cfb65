namespace Devart.SytaTor
{
	/// <summary>
	/// A cell value of a column whose type varies by row: the value it holds.
	/// </summary>
	public struct Variant
	{
		public Variant(object value)
		{
			Value = value;
		}

		public object Value { get; }

		public override string ToString()
		{
			return Value?.ToString() ?? string.Empty;
		}
	}
}
