using Devart.Shell;

namespace Devart.SytaTor.ObjectExplorer.Options
{
	/// <summary>
	/// The Options dialog's "DatabaseExplorer" node.
	/// </summary>
	public sealed class DatabaseExplorerOptionPageCategoryAttribute : OptionPageCategoryAttribute
	{
		public DatabaseExplorerOptionPageCategoryAttribute()
			: base("DatabaseExplorer")
		{
		}
	}
}
