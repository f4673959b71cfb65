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

		/// <summary>Whether a click on the editor drops its list down.</summary>
		public ShowDropDown ShowDropDown { get; set; } = ShowDropDown.SingleClick;

		public HighlightStyle HighlightedItemStyle { get; set; }

		public bool HotTrackItems { get; set; } = true;

		/// <summary>An editor of these settings was double-clicked.</summary>
		public event System.EventHandler DoubleClick;

		/// <summary>An editor of these settings is about to drop its list down; a handler may refill the items or refuse.</summary>
		public event System.ComponentModel.CancelEventHandler QueryPopUp;

		public void RaiseDoubleClick(object editor)
		{
			DoubleClick?.Invoke(editor, System.EventArgs.Empty);
		}

		public bool RaiseQueryPopUp(object editor)
		{
			System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs();
			QueryPopUp?.Invoke(editor, e);
			return !e.Cancel;
		}
		/// <summary>Whether item texts draw HTML tags (the stand-in draws the text as it is).</summary>
		public DevExpress.Utils.DefaultBoolean AllowHtmlDraw { get; set; }

		/// <summary>Whether the editor's height follows its font (kept).</summary>
		public bool AutoHeight { get; set; } = true;
	}
}
