namespace Devart.Shell.Controls
{
	/// <summary>
	/// Handles the moment before a grid's context menu shows at the given point.
	/// </summary>
	public delegate void BeforeShowPopupMenuEventHandler(object sender, System.Drawing.Point place);
}
