using System.Windows.Forms;

namespace Devart.SytaTor.DataGeneration.Views
{
	/// <summary>
	/// The options page of the ENUM and SET generators (members and weights). Its editors are not written yet; generators name it in DgOptionView.
	/// </summary>
	public class EnumGeneratorView : UserControl
	{
	}
}
