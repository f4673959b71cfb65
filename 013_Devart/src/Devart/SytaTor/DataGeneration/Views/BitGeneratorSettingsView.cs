using System.Windows.Forms;

namespace Devart.SytaTor.DataGeneration.Views
{
	/// <summary>
	/// The options page of two-valued columns (the share of true values). Its editors are not written yet; generators name it in DgOptionView.
	/// </summary>
	public class BitGeneratorSettingsView : UserControl
	{
	}
}
