namespace Devart.Shell
{
	/// <summary>
	/// The options of the shell's documents: whether the queries the program sends are written to the SQL log.
	/// </summary>
	[OptionGroup(Name = "Document")]
	public class DocumentsOptionGroup : OptionGroup
	{
		public DocumentsOptionGroup ()
		{
			Name = "Document";
			AddOption("WriteToSqlLog", false);
		}
	}
}
