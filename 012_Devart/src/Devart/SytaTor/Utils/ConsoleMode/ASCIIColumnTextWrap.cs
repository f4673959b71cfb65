namespace Devart.SytaTor.Utils.ConsoleMode
{
	/// <summary>
	/// How a cell wider than its column is written: cut short, or wrapped on to more lines at word breaks.
	/// </summary>
	public enum ASCIIColumnTextWrap
	{
		None,
		WordWrap
	}
}
