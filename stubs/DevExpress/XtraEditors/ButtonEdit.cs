// Stand-in for DevExpress.XtraEditors.ButtonEdit (DevExpress WinForms is not served): a text editor with its editor
// buttons as small Windows Forms buttons at its right; the inner text box's keys reach the editor's own key
// handlers and events.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public class ButtonEdit : TextEdit
	{
		private readonly FlowLayoutPanel buttonPanel;

		public ButtonEdit()
		{
			buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, WrapContents = false, Margin = Padding.Empty, Padding = Padding.Empty };
			Controls.Add(buttonPanel);
			TextBox.KeyDown += (sender, e) => OnKeyDown(e);
			TextBox.KeyPress += (sender, e) => OnKeyPress(e);
			TextBox.GotFocus += (sender, e) => OnGotFocus(e);
		}

		public new RepositoryItemButtonEdit Properties
		{
			get { return (RepositoryItemButtonEdit)base.Properties; }
		}

		protected override RepositoryItemTextEdit CreateProperties()
		{
			return (RepositoryItemTextEdit)EditorClassInfo?.CreateRepositoryItem() ?? new RepositoryItemButtonEdit();
		}

		/// <summary>The editor's registration: its properties are made of the repository item type it names.</summary>
		protected virtual DevExpress.XtraEditors.Registrator.EditorClassInfo EditorClassInfo
		{
			get { return null; }
		}

		public string ToolTip { get; set; }

		/// <summary>A button of the editor was pressed (Properties.ButtonClick).</summary>
		public event ButtonPressedEventHandler ButtonClick
		{
			add { Properties.ButtonClick += value; }
			remove { Properties.ButtonClick -= value; }
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			buttonPanel.Controls.Clear();
			foreach (EditorButton editorButton in Properties.Buttons)
			{
				if (!editorButton.Visible)
					continue;
				EditorButton current = editorButton;
				Button button = new Button { Width = 20, AutoSizeMode = AutoSizeMode.GrowAndShrink, Dock = DockStyle.Right, Margin = Padding.Empty, Enabled = current.Enabled };
				ShowCaption(button, current);
				current.CaptionChanged += (sender, args) => ShowCaption(button, current);
				Properties.RaiseCustomDrawButton(this, new CustomDrawButtonEventArgs(current));
				button.Click += (sender, args) => OnPressButton(new EditorButtonObjectInfoArgs(current));
				// The button is the editor's: a click leaves the focus in the editor's text.
				button.GotFocus += (sender, args) => TextBox.Focus();
				buttonPanel.Controls.Add(button);
			}
			TextBox.Visible = Properties.TextEditStyle != TextEditStyles.HideTextEditor;
			TextBox.ReadOnly = Properties.ReadOnly || Properties.TextEditStyle == TextEditStyles.DisableTextEditor;
		}

		/// <summary>A button shows its caption, as wide as it needs; one without an arrow or dots by its kind.</summary>
		private static void ShowCaption(Button button, EditorButton editorButton)
		{
			button.AutoSize = !string.IsNullOrEmpty(editorButton.Caption);
			button.Text = button.AutoSize ? editorButton.Caption : editorButton.Kind == ButtonPredefines.DropDown || editorButton.Kind == ButtonPredefines.Combo ? "v" : "…";
		}

		protected virtual void OnPressButton(EditorButtonObjectInfoArgs e)
		{
			PerformClick(e.Button);
		}

		protected virtual void OnClickButton(EditorButtonObjectInfoArgs e)
		{
		}

		public virtual void PerformClick(EditorButton button)
		{
			OnClickButton(new EditorButtonObjectInfoArgs(button));
			Properties.RaiseButtonClick(this, button);
		}

		private DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo viewInfo;

		/// <summary>The editor's value and the text it shows for it: the view-info type its registration names.</summary>
		public DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo ViewInfo
		{
			get
			{
				if (viewInfo == null)
				{
					System.Type type = EditorClassInfo?.ViewInfoType;
					viewInfo = type == null ? new DevExpress.XtraEditors.ViewInfo.ButtonEditViewInfo(Properties) : (DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo)System.Activator.CreateInstance(type, Properties);
				}
				viewInfo.EditValue = EditValue;
				return viewInfo;
			}
		}
	}
}
