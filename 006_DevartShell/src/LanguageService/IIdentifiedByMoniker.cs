namespace Devart.Shell.LanguageService
{
	/// <summary>
	/// An editor source known by a moniker: the id of the language settings it follows.
	/// </summary>
	public interface IIdentifiedByMoniker
	{
		string Moniker { get; set; }
	}
}
