using System.Windows.Forms;

namespace Devart.Shell.Studio.Services.PropertyBrowser
{
	/// <summary>
	/// The Properties tool window: a property grid over the selected object.
	/// </summary>
	public class PropertyBrowserWindow : Controls.ToolWindowControl
	{
		private readonly PropertyGrid propertyGrid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false };

		public PropertyBrowserWindow()
		{
			Controls.Add(propertyGrid);
		}

		public object SelectedObject
		{
			get { return propertyGrid.SelectedObject; }
			set { propertyGrid.SelectedObject = value; }
		}
	}
}
