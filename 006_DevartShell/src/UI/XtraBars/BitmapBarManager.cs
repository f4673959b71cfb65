using System.ComponentModel;
using DevExpress.XtraBars;

namespace Devart.Shell.UI.XtraBars
{
	/// <summary>
	/// The shell's bar manager: the bars of a control, drawn with the shell's bitmaps.
	/// </summary>
	public class BitmapBarManager : Devart.Windows.Forms.XtraBars.DBarManager
	{
		public BitmapBarManager()
		{
		}

		public BitmapBarManager(IContainer container)
			: base(container)
		{
		}
	}
}
