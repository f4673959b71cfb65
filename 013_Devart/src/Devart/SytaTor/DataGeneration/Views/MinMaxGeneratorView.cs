using System.Windows.Forms;

namespace Devart.SytaTor.DataGeneration.Views
{
	/// <summary>
	/// The options page of range generators (minimum and maximum). Its editors are not written yet; generators name it in DgOptionView.
	/// </summary>
	public class MinMaxGeneratorView : UserControl
	{
	}
}
