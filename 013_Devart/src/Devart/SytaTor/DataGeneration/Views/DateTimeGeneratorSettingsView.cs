using System.Windows.Forms;

namespace Devart.SytaTor.DataGeneration.Views
{
	/// <summary>
	/// The options page of date and time generators (date, time and fraction ranges). Its editors are not written yet; generators name it in DgOptionView.
	/// </summary>
	public class DateTimeGeneratorSettingsView : UserControl
	{
	}
}
