// Stand-in for DevExpress.XtraLayout.LayoutControl (DevExpress WinForms is not served): a panel holding the controls
// of its items where the form's designer placed them.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraLayout
{
	public class LayoutControl : Panel, ISupportInitialize
	{
		public LayoutControlGroup Root { get; set; }

		public bool AllowCustomization { get; set; }

		public bool UseLocalBindingContext { get; set; }

		public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();

		public OptionsFocus OptionsFocus { get; } = new OptionsFocus();

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}

	public class OptionsCustomizationForm
	{
		public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; }
	}

	public class OptionsFocus
	{
		public bool EnableAutoTabOrder { get; set; } = true;

		public bool AllowFocusControlOnLabelClick { get; set; }
	}
}
