using System.Windows.Forms;

namespace Devart.SytaTor.DataGeneration.Views
{
	/// <summary>
	/// The options page of the IPv4 address generator. Its editors are not written yet; generators name it in DgOptionView.
	/// </summary>
	public class IP4AddressGeneratorView : UserControl
	{
	}
}
