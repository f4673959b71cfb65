namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// A document that shows a comparison (.scomp or .dcomp).
	/// </summary>
	public interface IComparisonDocument
	{
		IStorageComparison Comparison { get; set; }
	}
}
