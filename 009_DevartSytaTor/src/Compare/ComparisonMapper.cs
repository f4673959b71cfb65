namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The mapping of a comparison's objects (source to target); ResetMapType says what the next run redoes of it.
	/// </summary>
	public partial class ComparisonMapper
	{
		public ResetMapType ResetMapType { get; set; }
	}
}
