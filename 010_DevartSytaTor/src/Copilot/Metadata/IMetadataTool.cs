namespace Devart.SytaTor.Copilot.Metadata
{
	/// <summary>
	/// Marks the chat tools that read database metadata, so an answer can tell it used the
	/// attached database.
	/// </summary>
	public interface IMetadataTool
	{
	}
}
