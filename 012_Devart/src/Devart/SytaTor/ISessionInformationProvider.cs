namespace Devart.SytaTor
{
	/// <summary>
	/// What the session an object was read in says about its text (whether double quotes enclose
	/// names).
	/// </summary>
	public interface ISessionInformationProvider
	{
		bool AnsiQuotes { get; }
	}
}
