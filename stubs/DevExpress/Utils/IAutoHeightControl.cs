// Stand-in for DevExpress.Utils.Controls.IAutoHeightControl and IAutoHeightControlEx (DevExpress WinForms is not
// served): a control that can grow with its content and says when its height should change.
using System;

namespace DevExpress.Utils
{
	public interface IAutoHeightControl
	{
		event EventHandler HeightChanged;
	}

	public interface IAutoHeightControlEx : IAutoHeightControl
	{
		bool AutoHeightEnabled { get; set; }
	}
}
