using System.Text;

namespace Devart.Shell
{
	/// <summary>
	/// How a document is opened: the view it shows first and the encoding of its file (null: the document's own choice).
	/// </summary>
	public interface IDocumentData
	{
		string View { get; }

		Encoding Encoding { get; }
	}
}
