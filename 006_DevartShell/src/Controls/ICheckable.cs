using System.Windows.Forms;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// A grid cell's value that carries its own check box: its state, and whether it can be changed.
	/// </summary>
	public interface ICheckable
	{
		CheckState CheckState { get; set; }

		bool Enabled { get; }
	}
}
