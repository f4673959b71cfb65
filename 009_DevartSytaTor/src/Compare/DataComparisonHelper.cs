namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The data comparison's helper for the filter dialog. A MySQL filter is the side's own WHERE text: it holds no
	/// expression of the other side, so the character that would start one is none that SQL text holds.
	/// </summary>
	public class DataComparisonHelper : IDataComparisonHelper
	{
		public char ExpressionStartChar
		{
			get { return '\0'; }
		}
	}
}
