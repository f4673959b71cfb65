namespace Devart.Shell.Common.Document
{
	/// <summary>
	/// How a document is opened: View names the editor's view ("Text", "Code"...).
	/// </summary>
	public class DocumentData
	{
		public string View { get; set; }
	}
}
