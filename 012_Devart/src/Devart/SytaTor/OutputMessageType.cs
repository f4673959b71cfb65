namespace Devart.SytaTor
{
	/// <summary>
	/// What an output message of a comparison or synchronization is: a line, or the start or end of a group of lines.
	/// </summary>
	public enum OutputMessageType
	{
		Message,
		BeginGroup,
		EndGroup
	}
}
