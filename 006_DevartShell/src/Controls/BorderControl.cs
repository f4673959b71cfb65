using System.Windows.Forms;

namespace Devart.Shell.Controls
{
	/// <summary>
	/// A panel drawn with a thin border around the controls it holds.
	/// </summary>
	public class BorderControl : Panel
	{
		public BorderControl()
		{
			BorderStyle = BorderStyle.FixedSingle;
		}
	}
}
