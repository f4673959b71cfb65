// Stand-ins for DevExpress.XtraEditors.Drawing painter types (DevExpress WinForms is not served): the stand-in editors
// are drawn by their Windows Forms controls, so these carry only what callers pass.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Drawing
{
	public class ButtonEditPainter
	{
	}

	public class EditorButtonObjectInfoArgs
	{
		public EditorButtonObjectInfoArgs(EditorButton button)
		{
			Button = button;
		}

		public EditorButton Button { get; }
	}
}
