using DevExpress.XtraEditors;

namespace Devart.Windows.Forms.XtraEditors
{
	/// <summary>
	/// The product's list box.
	/// </summary>
	public class DListBoxControl : ListBoxControl
	{
		/// <summary>
		/// The width an item is drawn in: the list's client width.
		/// </summary>
		public int GetItemWidth()
		{
			return ClientSize.Width;
		}
	}
}
