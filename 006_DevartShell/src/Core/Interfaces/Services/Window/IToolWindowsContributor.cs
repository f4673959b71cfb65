namespace Devart.Shell.Core.Interfaces.Services.Window
{
	/// <summary>
	/// Takes the tool windows an export module provides.
	/// </summary>
	public interface IToolWindowsContributor
	{
		void Append(params IToolWindowInfo[] toolWindows);
	}
}
