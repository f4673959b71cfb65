// Stand-in for DevExpress.XtraEditors.Controls.CustomDrawButtonEventArgs (DevExpress WinForms is not served): a button of a
// button edit about to be drawn, and how.
using System;

namespace DevExpress.XtraEditors.Controls
{
	public delegate void CustomDrawButtonEventHandler(object sender, CustomDrawButtonEventArgs e);

	public class EditorButtonDrawInfo
	{
		public bool DrawFocusRectangle { get; set; }
	}

	public class CustomDrawButtonEventArgs : EventArgs
	{
		public CustomDrawButtonEventArgs(EditorButton button)
		{
			Button = button;
		}

		public EditorButton Button { get; }

		public EditorButtonDrawInfo Info { get; } = new EditorButtonDrawInfo();

		public bool Handled { get; set; }
	}
}
