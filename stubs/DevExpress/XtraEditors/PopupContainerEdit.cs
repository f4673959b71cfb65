// Stand-in for DevExpress.XtraEditors.PopupContainerEdit (DevExpress WinForms is not served): drops down the
// PopupContainerControl its properties name.
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public class PopupContainerEdit : PopupBaseEdit
	{
		public PopupContainerEdit()
		{
			Properties.Buttons.Add(new EditorButton(ButtonPredefines.DropDown));
			TextBox.ReadOnly = true;
		}

		public new RepositoryItemPopupContainerEdit Properties
		{
			get { return (RepositoryItemPopupContainerEdit)base.Properties; }
		}

		protected override RepositoryItemTextEdit CreateDefaultProperties()
		{
			return new RepositoryItemPopupContainerEdit();
		}

		protected override PopupBaseForm CreatePopupForm()
		{
			return new PopupContainerForm(this);
		}
	}
}
