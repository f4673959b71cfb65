using System;

namespace Devart.SytaTor.Events.Projects
{
	/// <summary>
	/// Asks the shell to let the user choose a project file; Result is its path, null when none was chosen.
	/// </summary>
	public class BrowseForProjectEventArgs : EventArgs
	{
		public string Result { get; set; }
	}
}
