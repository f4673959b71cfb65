using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Shell.Core.Interfaces.Services.Window;
using Devart.Shell.Drawing;
using Devart.Shell.UI;

namespace Devart.SytaTor.Shell.Windows
{
	/// <summary>
	/// Represents information for StartPage tool window.
	/// </summary>
	public class StartPageToolWindowInfo<T> : ToolWindowInfo where T : ToolWindowControl, new()
	{
		/// <summary>
		/// Initializes class instance.
		/// </summary>
		public StartPageToolWindowInfo()
			: base(ToolWindows.StartPage, StudioSR.StartPageCaption,
				new ImageDescriptor(23))
		{
		}

		#region ToolWindowInfo Members

		/// <summary>
		/// Returns whether tool window is pinned.
		/// </summary>
		public override bool Pinned
		{
			get
			{
				// The start page is always reported as pinned, whatever the user does.
				return true;
			}
		}

		/// <summary>
		/// Returns tool window reminder when your application tries to close.
		/// </summary>
		public override HideOnCloseMode HideOnApplicationClose
		{
			get
			{
				// Closing the application while the start page is open always triggers the
				// warning.
				return HideOnCloseMode.ShowWarningAlways;
			}
		}

		/// <summary>
		/// Creates new instance of a tool window control.
		/// </summary>
		/// <returns>New instance of tool window control.</returns>
		public override IToolWindowControl CreateToolWindowControl()
		{
			// The new() constraint lets each call build a fresh control of type T with no
			// arguments.
			return new T();
		}

		#endregion
	}
}
