using System.Threading.Tasks;
using Devart.Shell;

namespace Devart.SytaTor
{
	/// <summary>
	/// A document that edits a database object; its loading task ends once the object is read into the editor.
	/// </summary>
	public interface IDbObjectDocument : IDocument
	{
		Task GetLoadingTask();
	}
}
