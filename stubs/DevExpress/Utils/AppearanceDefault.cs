// Stand-in for DevExpress.Utils.AppearanceDefault (DevExpress WinForms is not served): the colours a look-and-feel gives
// a kind of element.
using System.Drawing;

namespace DevExpress.Utils
{
	public class AppearanceDefault
	{
		public AppearanceDefault(Color foreColor, Color backColor)
		{
			ForeColor = foreColor;
			BackColor = backColor;
		}

		public Color ForeColor { get; }

		public Color BackColor { get; }
	}
}
