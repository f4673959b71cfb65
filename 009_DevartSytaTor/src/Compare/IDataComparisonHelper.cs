namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// What a server's data comparison tells the filter dialog about its expressions.
	/// </summary>
	public interface IDataComparisonHelper
	{
		/// <summary>
		/// The character an expression of the other side starts with in a filter.
		/// </summary>
		char ExpressionStartChar { get; }
	}
}
