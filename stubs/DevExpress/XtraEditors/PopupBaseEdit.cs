// Stand-in for DevExpress.XtraEditors.PopupBaseEdit (DevExpress WinForms is not served): a button editor that drops
// down its popup content in a Windows Forms ToolStripDropDown under itself. QueryPopUp can refuse the popup;
// closing it normally asks QueryResultValue for the new EditValue.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public abstract class PopupBaseEdit : ButtonEdit, DevExpress.Utils.Win.IPopupControl
	{
		private ToolStripDropDown dropDown;
		private PopupBaseForm popupForm;

		public event CancelEventHandler QueryPopUp;

		/// <summary>The popup was shown.</summary>
		public event EventHandler Popup;

		/// <summary>The window the popup shows in (null until it first shows).</summary>
		public Control PopupWindow
		{
			get { return popupForm; }
		}

		public new BorderStyles BorderStyle { get; set; }

		public event QueryResultValueEventHandler QueryResultValue;

		public event CustomDisplayTextEventHandler CustomDisplayText;

		public event ChangingEventHandler EditValueChanging;

		public new RepositoryItemPopupBaseEdit Properties
		{
			get { return (RepositoryItemPopupBaseEdit)base.Properties; }
		}

		protected override EditorClassInfo EditorClassInfo
		{
			get { return null; }
		}

		protected override RepositoryItemTextEdit CreateProperties()
		{
			return (RepositoryItemTextEdit)EditorClassInfo?.CreateRepositoryItem() ?? CreateDefaultProperties();
		}

		protected abstract RepositoryItemTextEdit CreateDefaultProperties();

		public bool IsPopupOpen
		{
			get { return dropDown != null && dropDown.Visible; }
		}

		protected virtual bool CanShowPopup
		{
			get { return Enabled && !Properties.ReadOnly; }
		}

		protected PopupBaseForm PopupForm
		{
			get { return popupForm; }
		}

		protected abstract PopupBaseForm CreatePopupForm();

		public override object EditValue
		{
			get { return base.EditValue; }
			set
			{
				EditValueChangeCancelled = false;
				if (Equals(base.EditValue, value))
					return;
				ChangingEventArgs e = new ChangingEventArgs(base.EditValue, value);
				EditValueChanging?.Invoke(this, e);
				EditValueChangeCancelled = e.Cancel;
				if (e.Cancel)
					return;
				base.EditValue = e.NewValue;
				TextBox.Text = GetDisplayText(e.NewValue);
			}
		}

		/// <summary>Whether the EditValueChanging handlers refused the value last given to EditValue.</summary>
		protected bool EditValueChangeCancelled { get; private set; }

		/// <summary>The text the value shows: its properties' text for it, as the CustomDisplayText handlers leave it.</summary>
		protected virtual string GetDisplayText(object value)
		{
			CustomDisplayTextEventArgs e = new CustomDisplayTextEventArgs(value, Properties.GetDisplayText(value));
			CustomDisplayText?.Invoke(this, e);
			return e.DisplayText;
		}

		public virtual void ShowPopup()
		{
			if (IsPopupOpen || !CanShowPopup)
				return;
			CancelEventArgs e = new CancelEventArgs();
			QueryPopUp?.Invoke(this, e);
			if (e.Cancel)
				return;
			if (popupForm == null)
				popupForm = CreatePopupForm();
			Size minSize = popupForm.MinimumFormSize;
			popupForm.Size = new Size(Math.Max(minSize.Width, Width), Math.Max(minSize.Height, popupForm.Height));
			if (dropDown == null)
			{
				dropDown = new PopupDropDown { AutoSize = true, Padding = Padding.Empty };
				dropDown.Items.Add(new ToolStripControlHost(popupForm) { AutoSize = false, Margin = Padding.Empty, Padding = Padding.Empty });
				// The content keeps the editor's font, not the drop-down's larger menu font its host hands it.
				popupForm.Font = Font;
			}
			dropDown.Items[0].Size = popupForm.Size;
			popupForm.OnShowing();
			dropDown.Show(this, new Point(0, Height));
			Popup?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>The popup's drop-down: closed, it gives the keys back to the editor (Mono's drop-down keeps the keyboard
		/// after Close, dropping the keys of the window's controls until the next click, unless an item of it was clicked).</summary>
		private class PopupDropDown : ToolStripDropDown
		{
			/// <summary>
			/// Open, it has the keyboard (Mono's loop hands it the keys meant for the editor): a key goes first to its popup,
			/// as in the editor; with the focus in the popup the control focused there takes the rest (the drop-down's own
			/// keys would select its one item).
			/// </summary>
			protected override bool ProcessDialogKey(Keys keyData)
			{
				PopupBaseForm form = (PopupBaseForm)((ToolStripControlHost)Items[0]).Control;
				KeyEventArgs e = new KeyEventArgs(keyData);
				form.ProcessKeyDown(e);
				return e.Handled || !form.ContainsFocus && base.ProcessDialogKey(keyData);
			}

			protected override void OnClosed(ToolStripDropDownClosedEventArgs e)
			{
				base.OnClosed(e);
				OnItemClicked(new ToolStripItemClickedEventArgs(null));
			}
		}

		public void ClosePopup()
		{
			DoClosePopup(PopupCloseMode.Normal);
		}

		public void CancelPopup()
		{
			DoClosePopup(PopupCloseMode.Cancel);
		}

		protected virtual void DoClosePopup(PopupCloseMode closeMode)
		{
			if (closeMode == PopupCloseMode.Normal)
			{
				QueryResultValueEventArgs e = new QueryResultValueEventArgs { Value = popupForm != null ? popupForm.ResultValue : EditValue };
				QueryResultValue?.Invoke(this, e);
				AcceptPopupValue(e.Value);
			}
			dropDown?.Close();
		}

		protected virtual void AcceptPopupValue(object value)
		{
			EditValue = value;
		}

		/// <summary>With the popup open, a key goes to it first (the editor keeps the focus).</summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (IsPopupOpen)
				popupForm.ProcessKeyDown(e);
			if (!e.Handled)
				base.OnKeyDown(e);
		}

		/// <summary>
		/// A press of the drop-down button opens or closes the popup after the click (an editor that handles the press
		/// itself, as the search box does, opens it from its ButtonClick).
		/// </summary>
		protected override void OnPressButton(Drawing.EditorButtonObjectInfoArgs e)
		{
			base.OnPressButton(e);
			EditorButton button = e.Button;
			if (button != null && (button.Kind == ButtonPredefines.DropDown || button.Kind == ButtonPredefines.Combo))
			{
				if (IsPopupOpen)
					CancelPopup();
				else
					ShowPopup();
			}
		}
	}
}
