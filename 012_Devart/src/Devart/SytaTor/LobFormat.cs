namespace Devart.SytaTor
{
	/// <summary>
	/// How the data viewer shows a large value.
	/// </summary>
	public enum LobFormat
	{
		Text,
		Xml,
		Html,
		Json,
		Hex,
		Image
	}
}
