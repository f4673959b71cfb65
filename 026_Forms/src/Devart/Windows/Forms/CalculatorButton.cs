using DevExpress.XtraEditors;

namespace Devart.Windows.Forms
{
	/// <summary>
	/// A small button of a panel's tool bar, shown or hidden with the panel.
	/// </summary>
	public class CalculatorButton : SimpleButton
	{
	}
}
