// Stand-in for DevExpress.XtraEditors.LookUpEdit (DevExpress WinForms is not served): a text editor over a list of
// rows (the properties' DataSource) whose value is a row; the typed text filters the drop-down list, Enter takes the
// row the text names, or offers the text to ProcessNewValue (with the list open, Enter takes the list's row).
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public class LookUpEdit : PopupBaseEdit
	{
		private object value;
		private bool settingText;

		public LookUpEdit()
		{
			TextBox.TextChanged += (sender, e) =>
			{
				// Only text the user can type filters the list (not the text of a value shown in a box closed to typing).
				if (!settingText && Properties.TextEditStyle == DevExpress.XtraEditors.Controls.TextEditStyles.Standard)
					ProcessText(new KeyPressHelper(TextBox.Text, TextBox.SelectionStart), false, '\0', false);
			};
		}

		public new RepositoryItemLookUpEdit Properties
		{
			get { return (RepositoryItemLookUpEdit)base.Properties; }
		}

		protected override RepositoryItemTextEdit CreateDefaultProperties()
		{
			return new RepositoryItemLookUpEdit();
		}

		protected override PopupBaseForm CreatePopupForm()
		{
			return new PopupLookUpEditForm(this);
		}

		public override object EditValue
		{
			get { return value; }
			set
			{
				object previous = this.value;
				settingText = true;
				try
				{
					base.EditValue = value;
					if (EditValueChangeCancelled)
						return;
					this.value = value;
					TextBox.Text = GetDisplayText(value);
				}
				finally
				{
					settingText = false;
				}
				// (EditValueChanged tells of the new row once it is the value.)
				if (!Equals(previous, value))
					base.OnEditValueChanged();
			}
		}

		/// <summary>Redraws the editor, asking the value's text anew (the CustomDisplayText handlers may give another).</summary>
		public override void Refresh()
		{
			settingText = true;
			TextBox.Text = GetDisplayText(value);
			settingText = false;
			base.Refresh();
		}

		protected override void OnEditValueChanged()
		{
			if (!settingText)
				base.OnEditValueChanged();
		}

		public override string Text
		{
			get { return TextBox.Text; }
			set { TextBox.Text = value; }
		}

		protected virtual void ProcessText(KeyPressHelper keyPressHelper, bool isClipboardData, char ch, bool changedFromPopup)
		{
			Properties.DataAdapter.FilterText = keyPressHelper.Text;
		}

		/// <summary>
		/// Takes the row the text names; failing that, with acceptNewValue, offers the text to ProcessNewValue and
		/// takes the row it names afterwards (or the text itself). True when a value was taken.
		/// </summary>
		protected virtual bool ProcessNewValueCore(bool acceptNewValue, string text)
		{
			object row = Properties.GetDataSourceRowByDisplayValue(text);
			if (row != null)
			{
				EditValue = row;
				return true;
			}
			if (!acceptNewValue || !Properties.RaiseProcessNewValue(this, text))
				return false;
			Properties.DataAdapter.Refresh();
			EditValue = Properties.GetDataSourceRowByDisplayValue(text) ?? text;
			return true;
		}

		protected void ParseEditorValue()
		{
			if (!Equals(Properties.GetDisplayText(EditValue), TextBox.Text))
				ProcessNewValueCore(true, TextBox.Text);
		}

		protected void ProcessPopupAutoSearchValue(bool closePopup)
		{
			PopupLookUpEditForm form = PopupForm as PopupLookUpEditForm;
			if (form != null && form.ResultValue != null)
				AcceptPopupValue(form.ResultValue);
			if (closePopup)
				CancelPopup();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter && !IsPopupOpen)
				ParseEditorValue();
			base.OnKeyDown(e);
		}
	}
}
