using DevExpress.XtraGrid.Registrator;

namespace Devart.SytaTor.DataEditor.XtraGrid.Registrator
{
	/// <summary>
	/// Registers the data editor's grid view kinds; subclasses name theirs and make its view info.
	/// </summary>
	public class DataEditorGridInfoRegistrator : GridInfoRegistrator
	{
	}
}
