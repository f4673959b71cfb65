using System.Windows.Forms;

namespace Devart.Shell
{
	/// <summary>
	/// One view of a document window ("Code", "Data"...): its name and the control that shows it.
	/// </summary>
	public interface IDocumentView
	{
		string Name { get; }

		Control Control { get; }
	}
}
