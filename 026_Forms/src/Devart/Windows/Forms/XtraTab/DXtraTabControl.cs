using DevExpress.XtraTab;

namespace Devart.Windows.Forms.XtraTab
{
	/// <summary>
	/// The product's tab control.
	/// </summary>
	public class DXtraTabControl : XtraTabControl
	{
	}
}
