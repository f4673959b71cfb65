// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox (DevExpress WinForms is not served): the
// settings of a combo box whose items show an image beside their text.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
	public class RepositoryItemImageComboBox : RepositoryItemComboBox
	{
		public new ImageComboBoxItemCollection Items { get; } = new ImageComboBoxItemCollection();

		public DevExpress.Utils.HorzAlignment GlyphAlignment { get; set; }

		/// <summary>The images the items' indexes point into.</summary>
		public object SmallImages { get; set; }

		/// <summary>Whether item texts draw HTML tags (the stand-in draws the text as it is).</summary>
		public DevExpress.Utils.DefaultBoolean AllowHtmlDraw { get; set; }

		/// <summary>Whether the editor's height follows its font (kept).</summary>
		public bool AutoHeight { get; set; } = true;
	}
}
