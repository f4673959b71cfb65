namespace Devart.Shell
{
	/// <summary>
	/// An object that can describe itself for a diagnostic report.
	/// </summary>
	public interface IAboutInfo
	{
		string GetAboutInfo();
	}
}
