// Stand-in for DevExpress.LookAndFeel.LookAndFeelHelper (DevExpress WinForms is not served): the colours of a
// look-and-feel; with one default style these are the system colours.
using System.Drawing;
using DevExpress.Utils;

namespace DevExpress.LookAndFeel
{
	public static class LookAndFeelHelper
	{
		public static Color GetSystemColor(UserLookAndFeel lookAndFeel, Color color) => color;

		/// <summary>The colours of text the find panel matched: highlighted, or the selection's when asked.</summary>
		public static AppearanceDefault GetHighlightSearchAppearance(UserLookAndFeel lookAndFeel, bool useSelectionColors)
		{
			return useSelectionColors ? new AppearanceDefault(SystemColors.HighlightText, SystemColors.Highlight) : new AppearanceDefault(Color.Black, Color.Gold);
		}
	}
}
