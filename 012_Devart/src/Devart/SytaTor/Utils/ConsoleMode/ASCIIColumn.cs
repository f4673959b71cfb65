namespace Devart.SytaTor.Utils.ConsoleMode
{
	/// <summary>
	/// A column of an ASCIITable: the header written above it, and how its cells wrap.
	/// </summary>
	public class ASCIIColumn
	{
		public ASCIIColumn (string header)
		{
			Header = header;
		}

		public string Header { get; set; }

		public ASCIIColumnTextWrap TextWrap { get; set; }
	}
}
