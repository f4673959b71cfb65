namespace Devart.SytaTor
{
	/// <summary>
	/// What kind of view a lob format is.
	/// </summary>
	public static class LobFormatDetector
	{
		/// <summary>
		/// Whether the format shows the value as text (plain, XML, HTML, JSON) rather than as bytes or a picture.
		/// </summary>
		public static bool IsText(LobFormat format)
		{
			return format == LobFormat.Text || format == LobFormat.Xml || format == LobFormat.Html || format == LobFormat.Json;
		}
	}
}
