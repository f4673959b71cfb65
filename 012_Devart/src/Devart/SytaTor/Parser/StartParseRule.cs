namespace Devart.SytaTor.Parser
{
	/// <summary>
	/// The grammar rule a parse starts from; Script (the default) reads a whole script.
	/// </summary>
	public enum StartParseRule
	{
		Script = 0
	}
}
