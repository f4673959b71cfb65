using System.Windows.Forms;

namespace Devart.SytaTor.DataGeneration.Views
{
	/// <summary>
	/// The options page of the string generator. Its editors are not written yet; generators name it in DgOptionView.
	/// </summary>
	public class StringGeneratorSettingsView : UserControl
	{
	}
}
