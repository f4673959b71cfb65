// Stand-in for DevExpress.XtraLayout.BaseLayoutItem (DevExpress WinForms is not served): an item of a layout
// control's tree, with its place, size, margins and text.
using System.ComponentModel;
using System.Drawing;
using DevExpress.Utils;

namespace DevExpress.XtraLayout
{
	public abstract class BaseLayoutItem : Component, ISupportInitialize
	{
		public string Name { get; set; }

		public string Text { get; set; }

		public string CustomizationFormText { get; set; }

		public bool TextVisible { get; set; } = true;

		public Size TextSize { get; set; }

		public Locations TextLocation { get; set; }

		public Point Location { get; set; }

		public Size Size { get; set; }

		public Utils.Padding Padding { get; set; }

		public Utils.Padding Spacing { get; set; }

		public bool AllowHotTrack { get; set; }

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}
}
