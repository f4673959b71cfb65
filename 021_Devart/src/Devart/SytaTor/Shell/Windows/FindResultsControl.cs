using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Controls;

namespace Devart.SytaTor.Shell.Windows
{
	/// <summary>
	/// The Find Results tool window: the matches a Find All adds, one a line (document, location, text); a double-click
	/// (or Enter) on one goes to it through the target that found it.
	/// </summary>
	internal class FindResultsControl : ToolWindowControl, ISearchResultSet
	{
		public FindResultsControl()
		{
			Results.Columns.Add("Document", 200);
			Results.Columns.Add("Location", 150);
			Results.Columns.Add("Text", 400);
			Results.ItemActivate += (sender, e) =>
			{
				if (Results.SelectedItems.Count > 0)
					GoToResult((ISearchResult)Results.SelectedItems[0].Tag);
			};
			Controls.Add(Results);
		}

		public ListView Results { get; } = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };

		public void Add(ISearchResult result)
		{
			Results.Items.Add(new ListViewItem(new[] { result.Moniker, result.LocationInfo, result.MatchTextLine }) { Tag = result });
		}

		public void Clear()
		{
			Results.Items.Clear();
		}

		/// <summary>
		/// The target selects the match; its window comes to the front.
		/// </summary>
		private static void GoToResult(ISearchResult result)
		{
			result.Target.GoToResult(result);
			(result.Target as Control)?.FindForm()?.Activate();
		}
	}
}
