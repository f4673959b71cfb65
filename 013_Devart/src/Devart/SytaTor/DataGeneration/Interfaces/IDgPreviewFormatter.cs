namespace Devart.SytaTor.DataGeneration.Interfaces
{
	/// <summary>
	/// Turns a generated value into the text the preview grid shows.
	/// </summary>
	public interface IDgPreviewFormatter
	{
		object Format(object arg);
	}
}
