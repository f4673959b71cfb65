using System.Windows.Forms;

namespace Devart.SytaTor.VersionControl
{
	/// <summary>
	/// The dialog that edits a repository's settings (server, path, working folder).
	/// </summary>
	public interface IRepositoryEditorForm
	{
		IRepositoryInfo RepositoryInfo { get; set; }

		DialogResult ShowDialog();
	}
}
