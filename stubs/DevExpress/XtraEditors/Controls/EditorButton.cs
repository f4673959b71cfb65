// Stand-in for DevExpress.XtraEditors.Controls.EditorButton and its collection (DevExpress WinForms is not served):
// a button of a button editor, shown as a small Windows Forms button at the editor's right.
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Controls
{
	public class EditorButton
	{
		public EditorButton()
			: this(ButtonPredefines.Ellipsis)
		{
		}

		public EditorButton(ButtonPredefines kind)
		{
			Kind = kind;
		}

		public EditorButton(ButtonPredefines kind, string toolTip)
			: this(kind)
		{
			ToolTip = toolTip;
		}

		public ButtonPredefines Kind { get; set; }

		public string ToolTip { get; set; }

		public bool Visible { get; set; } = true;

		public bool Enabled { get; set; } = true;

		public SimpleButtonImageOptions ImageOptions { get; } = new SimpleButtonImageOptions();

		public System.Drawing.Image Image
		{
			get { return ImageOptions.Image; }
			set { ImageOptions.Image = value; }
		}
	}

	public class EditorButtonCollection : Collection<EditorButton>
	{
		public void AddRange(EditorButton[] buttons)
		{
			foreach (EditorButton button in buttons)
				Add(button);
		}
	}
}
