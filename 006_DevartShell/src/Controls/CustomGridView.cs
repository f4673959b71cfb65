namespace Devart.Shell.Controls
{
	/// <summary>
	/// A check-column grid view with a helper that holds the bar manager its menus are made in.
	/// </summary>
	public class CustomGridView : CheckColumnGridView
	{
		public CustomGridView()
		{
			Helper = new GridViewHelper();
		}

		public GridViewHelper Helper { get; }
	}
}
