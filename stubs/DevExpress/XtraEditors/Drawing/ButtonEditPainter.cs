// Stand-ins for DevExpress.XtraEditors.Drawing painter types (DevExpress WinForms is not served): the stand-in editors
// are drawn by their Windows Forms controls, so these carry only what callers pass.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Drawing
{
	public class ButtonEditPainter
	{
		/// <summary>Draws the editor's error icon (the stand-in's editors show none of their own).</summary>
		protected virtual void DrawErrorIcon(ControlGraphicsInfoArgs info)
		{
		}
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
