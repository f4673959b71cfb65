/*
 * Describes the Find Results tool window: its id, caption and image index 26 go to the base class,
 * and each CreateToolWindowControl call builds a new FindResultsControl.
 */
using Devart.Shell;
using Devart.Shell.Drawing;
using Devart.Shell.UI;

namespace Devart.SytaTor.Shell.Windows
{
	/// <summary>
	/// Represents information for Find Results tool window.
	/// </summary>
	internal class FindResultsToolWindowInfo : ToolWindowInfo
	{
		public FindResultsToolWindowInfo()
			: base(ShellToolWindows.FindResults, ShellSR.FindResultsCaption,
				new ImageDescriptor(26))
		{
		}

		public override IToolWindowControl CreateToolWindowControl()
		{
			return new FindResultsControl();
		}
	}
}
