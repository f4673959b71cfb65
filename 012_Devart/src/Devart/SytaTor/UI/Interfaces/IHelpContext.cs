namespace Devart.SytaTor.UI.Interfaces
{
	/// <summary>
	/// The context of the help topic a window sends when help is asked for.
	/// </summary>
	public interface IHelpContext
	{
	}
}
