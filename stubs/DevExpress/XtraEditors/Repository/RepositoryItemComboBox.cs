// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemComboBox (DevExpress WinForms is not served): the items
// a ComboBoxEdit offers.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
	public class RepositoryItemComboBox : RepositoryItemButtonEdit
	{
		public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();

		public DevExpress.Utils.DefaultBoolean ShowToolTipForTrimmedText { get; set; }

		/// <summary>Whether the drop-down is as wide as its widest item.</summary>
		public bool DynamicPopupWidth { get; set; }

		/// <summary>Whether typing completes the text from the items.</summary>
		public bool AutoComplete { get; set; } = true;

		public bool PopupSizeable { get; set; } = true;

		/// <summary>Items change without redrawing the editor until EndUpdate.</summary>
		public void BeginUpdate()
		{
			UpdateLock++;
		}

		public void EndUpdate()
		{
			if (UpdateLock > 0)
				UpdateLock--;
		}

		public int UpdateLock { get; private set; }

		/// <summary>Raised when an editor of the item gets the focus (a grid's in-place editor as it opens).</summary>
		public event System.EventHandler Enter;

		public void RaiseEnter(object editor)
		{
			Enter?.Invoke(editor, System.EventArgs.Empty);
		}

		/// <summary>When a click opens the list.</summary>
		public ShowDropDown ShowDropDown { get; set; } = ShowDropDown.SingleClick;
	}
}
