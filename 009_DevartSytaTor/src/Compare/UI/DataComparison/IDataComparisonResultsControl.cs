namespace Devart.SytaTor.Compare.UI.DataComparison
{
	/// <summary>
	/// The rows of the table a data comparison document has selected, by kind on tabs: what the document asks of them.
	/// </summary>
	public interface IDataComparisonResultsControl
	{
		void Initialize(Devart.Shell.IIocContainer container);

		void SetComparisonObject(IComparisonObject selectedComparisonObject, DataComparisonResultTab? tabToSelect);

		void ChangeDirection(bool? sourceToTarget);

		void UpdateTabsVisibility(bool showConflict, bool? excludeSource = null, bool? excludeDifferent = null, bool? excludeTarget = null, bool? excludeEqual = null);

		void UpdateCheckStates();

		void ChangeVisibleColumns();

		void SetTabPageCaptions(string all = null, string source = null, string different = null, string target = null, string equal = null, string conflict = null);

		void NavigateDifference(bool inRow, bool next);
	}
}
