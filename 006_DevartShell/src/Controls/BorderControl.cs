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

		/// <summary>
		/// Whether the controls it holds scale with it (they do: Windows Forms scales them), kept for the designer code.
		/// </summary>
		public bool ScaleControls { get; set; } = true;

		/// <summary>
		/// Whether it tracks its active control itself rather than the form; kept for the designer code.
		/// </summary>
		public bool UseCustomActiveControlTracking { get; set; }
	}
}
