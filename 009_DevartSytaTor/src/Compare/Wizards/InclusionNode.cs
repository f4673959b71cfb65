namespace Devart.SytaTor.Compare.Wizards
{
	/// <summary>
	/// A row of the tables' mapping that stands for one compared table; its include box is judged by that table.
	/// </summary>
	public class InclusionNode
	{
		private readonly DataComparisonObject comparisonObject;

		public InclusionNode(DataComparisonObject comparisonObject)
		{
			this.comparisonObject = comparisonObject;
		}

		public DataComparisonObject GetComparisonObject()
		{
			return comparisonObject;
		}
	}
}
