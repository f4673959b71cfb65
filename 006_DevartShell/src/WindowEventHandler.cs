namespace Devart.Shell
{
	/// <summary>
	/// Something happened to a window of the shell.
	/// </summary>
	public delegate void WindowEventHandler(IWindow window);
}
