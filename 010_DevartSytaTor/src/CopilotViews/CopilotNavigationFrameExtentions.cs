/*
 * Gets the selected page's first child control as a command target; null if the page content isn't
 * loaded or that control isn't one.
 */
namespace CopilotViews
{
	using Devart.Shell;
	using Devart.Shell.Core.Interfaces.Services.Command;
	using DevExpress.XtraBars.Navigation;

	internal static class CopilotNavigationFrameExtentions
	{
		public static ICommandTarget GetActivePageRoot(this NavigationFrame navigationFrame)
		{
			if (!navigationFrame.SelectedPage.IsControlLoaded)
			{
				return null;
			}

			return navigationFrame.SelectedPage.Controls[0] as ICommandTarget;
		}
	}
}
