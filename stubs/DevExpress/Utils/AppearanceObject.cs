// Stand-in for DevExpress.Utils.AppearanceObject and AppearanceOptions (DevExpress WinForms is not served):
// font and colours a control takes over; the control applies them when they change.
using System;
using System.Drawing;

namespace DevExpress.Utils
{
	public class AppearanceObject
	{
		private Font font;
		private Color foreColor;
		private Color backColor;

		public event EventHandler Changed;

		public AppearanceOptions Options { get; } = new AppearanceOptions();

		public TextOptions TextOptions { get; } = new TextOptions();

		public float FontSizeDelta { get; set; }

		public Font Font
		{
			get { return font; }
			set { font = value; Options.UseFont = value != null; OnChanged(); }
		}

		public Color ForeColor
		{
			get { return foreColor; }
			set { foreColor = value; Options.UseForeColor = !value.IsEmpty; OnChanged(); }
		}

		public Color BackColor
		{
			get { return backColor; }
			set { backColor = value; Options.UseBackColor = !value.IsEmpty; OnChanged(); }
		}

		private void OnChanged()
		{
			Changed?.Invoke(this, EventArgs.Empty);
		}
	}

	public class AppearanceOptions
	{
		public bool UseFont { get; set; }
		public bool UseForeColor { get; set; }
		public bool UseBackColor { get; set; }
	}
}
