namespace Devart.Shell
{
	/// <summary>
	/// A document open in the shell, known by its moniker (its file or its name).
	/// </summary>
	public interface IDocument
	{
		string Moniker { get; }
	}
}
