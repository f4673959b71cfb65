// Stand-in for DevExpress.XtraEditors.ComboBoxEdit (DevExpress WinForms is not served): a ComboBox over
// Properties.Items; EditValue is the selected item (a ComboBoxItem's value) or the typed text when typing is allowed.
// Its properties' other buttons are small Windows Forms buttons at its right, as ButtonEdit's; a button's Shortcut key
// pressed in the editor presses it.
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public class ComboBoxEdit : BaseEdit
	{
		private readonly RepositoryItemComboBox properties;
		private bool setting;
		private bool showing;
		private readonly FlowLayoutPanel buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, WrapContents = false, Margin = Padding.Empty, Padding = Padding.Empty };
		private readonly ToolTip buttonTips = new ToolTip();

		public ComboBoxEdit()
		{
			Controls.Add(buttonPanel);
			properties = (RepositoryItemComboBox)EditorClassInfo?.CreateRepositoryItem() ?? new RepositoryItemComboBox();
			properties.OwnerEdit = this;
			ViewInfo = new DevExpress.XtraEditors.ViewInfo.ComboBoxViewInfo(properties);
			ViewInfo.Update = () =>
			{
				ViewInfo.EditValue = EditValue;
				setting = true;
				try
				{
					ComboBox.Text = ViewInfo.DisplayText;
				}
				finally
				{
					setting = false;
				}
			};
			ComboBox.DropDown += (sender, e) => OnDropDown();
			ComboBox.KeyDown += (sender, e) =>
			{
				EditorButton pressed = ((RepositoryItemButtonEdit)PropertiesCore).Buttons.FirstOrDefault(b => b.Visible && b.Enabled && b.Shortcut?.Key == e.KeyData);
				if (pressed == null)
					return;
				// The key's character is dropped; the button is pressed after the key, so a dialog it opens doesn't get it.
				e.SuppressKeyPress = true;
				BeginInvoke((Action)(() => ((RepositoryItemButtonEdit)PropertiesCore).RaiseButtonClick(this, pressed)));
			};
			ComboBox.SelectedIndexChanged += (sender, e) =>
			{
				SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
				// The item chosen becomes the value as one set in code does (through an editor's own EditValue).
				if (!setting && ComboBox.SelectedIndex >= 0)
					EditValue = ComboBox.SelectedItem is ComboBoxItem item ? item.Value : ComboBox.SelectedItem;
			};
			ComboBox.DropDownClosed += (sender, e) =>
			{
				CloseUp?.Invoke(this, new CloseUpEventArgs(ComboBox.SelectedItem, true));
				Closed?.Invoke(this, new ClosedEventArgs());
			};
			ComboBox.TextChanged += (sender, e) =>
			{
				if (!setting && properties.TextEditStyle == TextEditStyles.Standard && ComboBox.SelectedIndex < 0)
					base.EditValue = ComboBox.Text;
			};
		}

		private object settingValue;

		private bool assigning;

		public ComboBox ComboBox => (ComboBox)InnerControl;

		protected override Control CreateInnerControl() => new ComboBox();

		protected override bool HasTextHeight => true;

		public new RepositoryItemComboBox Properties => properties;

		protected override RepositoryItem PropertiesCore => properties;

		/// <summary>A button of the editor was pressed (its properties' ButtonClick).</summary>
		public event ButtonPressedEventHandler ButtonPressed
		{
			add { ((RepositoryItemButtonEdit)PropertiesCore).ButtonClick += value; }
			remove { ((RepositoryItemButtonEdit)PropertiesCore).ButtonClick -= value; }
		}

		/// <summary>
		/// Draws the properties' buttons but the list's own arrow (Combo, DropDown or a kind the stand-in doesn't name); a
		/// click raises ButtonPressed with its button. A button's name is its tool tip.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			buttonPanel.Controls.Clear();
			RepositoryItemButtonEdit buttonProperties = (RepositoryItemButtonEdit)PropertiesCore;
			foreach (EditorButton editorButton in buttonProperties.Buttons)
			{
				if (!editorButton.Visible || editorButton.Kind == ButtonPredefines.Combo || editorButton.Kind == ButtonPredefines.DropDown || !Enum.IsDefined(typeof(ButtonPredefines), editorButton.Kind))
					continue;
				EditorButton current = editorButton;
				Button button = new Button { Width = 20, Text = !string.IsNullOrEmpty(current.Caption) ? current.Caption : current.Kind == ButtonPredefines.Plus ? "+" : "…", AccessibleName = current.ToolTip, Margin = Padding.Empty, Enabled = current.Enabled };
				buttonTips.SetToolTip(button, current.ToolTip);
				button.Click += (sender, args) => buttonProperties.RaiseButtonClick(this, current);
				buttonPanel.Controls.Add(button);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				buttonTips.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>The value changed (EditValueChanged too).</summary>
		public event EventHandler SelectedValueChanged;

		protected override void OnEditValueChanged()
		{
			base.OnEditValueChanged();
			SelectedValueChanged?.Invoke(this, EventArgs.Empty);
		}

		public int SelectedIndex
		{
			get { FillItems(); return ComboBox.SelectedIndex; }
			// An index past the list (a binding read before the list is filled) chooses none.
			set { FillItems(); ComboBox.SelectedIndex = value < ComboBox.Items.Count ? value : -1; }
		}

		public virtual object SelectedItem
		{
			get { return ComboBox.SelectedItem; }
			set { EditValue = value; }
		}

		public override object EditValue
		{
			// While a value is set, the list's change events already read it.
			get { return assigning ? settingValue : base.EditValue; }
			set
			{
				// The list shows the value given; its own change events don't write a value back meanwhile.
				settingValue = value;
				assigning = true;
				setting = true;
				try
				{
					FillItems();
					int index = value == null ? -1 : ComboBox.Items.Cast<object>().ToList().FindIndex(item => Equals(item, value) || item is ComboBoxItem comboItem && Equals(comboItem.Value, value));
					if (index >= 0)
						ComboBox.SelectedIndex = index;
					else
					{
						// A value not in the list chooses no item, so the item shown before is a change when chosen again.
						ComboBox.SelectedIndex = -1;
						ComboBox.Text = Convert.ToString(value);
					}
				}
				finally
				{
					assigning = false;
					setting = false;
				}
				base.EditValue = value;
			}
		}

		/// <summary>The items the list shows.</summary>
		protected virtual System.Collections.IList ListItems => properties.Items;

		/// <summary>
		/// Shows Properties.Items, which callers fill after the editor is made.
		/// </summary>
		protected virtual void FillItems()
		{
			ComboBox.DropDownStyle = properties.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
			if (ComboBox.Items.Count == ListItems.Count)
				return;
			ComboBox.Items.Clear();
			foreach (object item in ListItems)
				ComboBox.Items.Add(item);
		}

		/// <summary>
		/// The drop-down closes: CloseUp with the item it closes on, then Closed.
		/// </summary>
		public event CloseUpEventHandler CloseUp;

		public event EventHandler SelectedIndexChanged;

		public event ClosedEventHandler Closed;

		/// <summary>The editor's registration: its properties are made of the repository item type it names.</summary>
		protected virtual DevExpress.XtraEditors.Registrator.EditorClassInfo EditorClassInfo
		{
			get { return null; }
		}

		public DevExpress.XtraEditors.ViewInfo.ComboBoxViewInfo ViewInfo { get; }

		protected virtual bool CanShowPopup
		{
			get { return Enabled && !properties.ReadOnly; }
		}

		/// <summary>Opens the list with the items the properties hold.</summary>
		protected virtual void DoShowPopup()
		{
			FillItems();
			if (!ComboBox.DroppedDown)
				ComboBox.DroppedDown = true;
		}

		/// <summary>Forgets the list shown, so the next opening shows the items anew.</summary>
		protected void DestroyPopupForm()
		{
			ComboBox.Items.Clear();
		}

		protected void RaiseEditValueChanged()
		{
			OnEditValueChanged();
		}

		private void OnDropDown()
		{
			if (showing)
				return;
			showing = true;
			try
			{
				if (CanShowPopup)
					DoShowPopup();
				else
					ComboBox.DroppedDown = false;
			}
			finally
			{
				showing = false;
			}
		}

		public bool IsPopupOpen
		{
			get { return ComboBox.DroppedDown; }
		}
	}
}
