// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox (DevExpress WinForms is not served): the
// settings of a cell that shows the image of the item whose value it holds.
using System.Collections.Generic;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
	public class RepositoryItemImageComboBox : RepositoryItem
	{
		public HorzAlignment GlyphAlignment { get; set; }

		public List<ImageComboBoxItem> Items { get; } = new List<ImageComboBoxItem>();

		public object SmallImages { get; set; }
	}
}
