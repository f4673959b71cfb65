namespace Devart.Shell
{
	/// <summary>
	/// A window that owns a bar manager its controls take their menus from.
	/// </summary>
	public interface IBarManagerProvider
	{
		DevExpress.XtraBars.BarManager BarManager { get; }
	}
}
