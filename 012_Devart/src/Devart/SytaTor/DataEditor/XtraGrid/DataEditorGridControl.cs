using Devart.Shell.Controls;

namespace Devart.SytaTor.DataEditor.XtraGrid
{
	/// <summary>
	/// The data editor's grid: the focused cell's large value, which the data viewer shows.
	/// </summary>
	public class DataEditorGridControl : CustomGridControl
	{
		/// <summary>
		/// Null where the grid has no focused value to show.
		/// </summary>
		public virtual ILobData CurrentLobValue
		{
			get { return null; }
		}
	}
}
