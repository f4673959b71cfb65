using System.Windows.Forms;

namespace Devart.SytaTor.DataGeneration.Views
{
	/// <summary>
	/// The options page of the weighted-list generators (values and weights). Its editors are not written yet; generators name it in DgOptionView.
	/// </summary>
	public class WeightedListView : UserControl
	{
	}
}
