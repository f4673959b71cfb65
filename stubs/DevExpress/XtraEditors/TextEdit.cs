// Stand-in for DevExpress.XtraEditors.TextEdit (DevExpress WinForms is not served): a TextBox; EditValue and
// Text are its text, TextChanged follows it. The focus given to the editor goes on to its text box, where the keys are
// typed; the box's PreviewKeyDown and LostFocus are the editor's.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public class TextEdit : BaseEdit
	{
		private RepositoryItemTextEdit properties;

		public TextEdit()
		{
			TextBox.TextChanged += (sender, e) => base.EditValue = TextBox.Text;
			// The editor's own TextChanged follows its text, as a binding of Text listens to it.
			TextBox.TextChanged += (sender, e) => OnTextChanged(e);
			TextBox.PreviewKeyDown += (sender, e) => OnPreviewKeyDown(e);
			TextBox.LostFocus += (sender, e) => OnLostFocus(e);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			if (!TextBox.Focused)
				TextBox.Focus();
		}

		public TextBox TextBox => (TextBox)InnerControl;

		protected override Control CreateInnerControl() => new TextBox();

		protected override bool HasTextHeight => true;

		public new RepositoryItemTextEdit Properties => properties ?? (properties = CreateProperties());

		protected virtual RepositoryItemTextEdit CreateProperties() => new RepositoryItemTextEdit();

		protected override RepositoryItem PropertiesCore => Properties;

		public bool UseOptimizedRendering { get; set; }

		public int SelectionStart
		{
			get { return TextBox.SelectionStart; }
			set { TextBox.SelectionStart = value; }
		}

		public void SelectAll()
		{
			TextBox.SelectAll();
		}

		public override object EditValue
		{
			get { return base.EditValue; }
			set
			{
				TextBox.Text = value?.ToString() ?? string.Empty;
				base.EditValue = value;
			}
		}

		public override string Text
		{
			get { return TextBox.Text; }
			set { EditValue = value; }
		}

		public override void EndInit()
		{
			base.EndInit();
			TextBox.ReadOnly = Properties.ReadOnly;
			if (Properties.MaxLength > 0)
				TextBox.MaxLength = Properties.MaxLength;
			if (Properties.PasswordChar != '\0')
				TextBox.PasswordChar = Properties.PasswordChar;
		}
	}
}
