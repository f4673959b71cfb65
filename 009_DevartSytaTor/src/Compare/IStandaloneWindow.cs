using System.Windows.Forms;
using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// A window shown on its own, modal or not, that may close once its work is done.
	/// </summary>
	public interface IStandaloneWindow : IWindow
	{
		bool CloseAfterCreate { get; set; }

		bool Modified { get; }

		IWin32Window Window { get; }
	}
}
