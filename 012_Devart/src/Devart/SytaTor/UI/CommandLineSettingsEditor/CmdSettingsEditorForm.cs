using System;
using System.IO;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.SytaTor.UI.CommandLineSettingsEditor.ViewModels;

namespace Devart.SytaTor.UI.CommandLineSettingsEditor
{
	/// <summary>
	/// The command-line editor: a row a builder's attribute (whether it is written, its name, its value typed, picked
	/// in a dialog or from a list), the command line the choices make, kept current, and Save, which writes the
	/// command line to a batch file that runs the program.
	/// </summary>
	public class CmdSettingsEditorForm : SizeableDialog
	{
		private readonly TableLayoutPanel attributesPanel = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, AutoScroll = true };
		private readonly TextBox commandText = new TextBox { Dock = DockStyle.Bottom, Multiline = true, ReadOnly = true, Height = 64, ScrollBars = ScrollBars.Vertical };
		private string helpKeyword;

		/// <param name="id">The verb's id in the product, kept.</param>
		public CmdSettingsEditorForm(IIocContainer container, int id, string title)
		{
			Container = container;
			Id = id;
			Text = title;
			ClientSize = new System.Drawing.Size(560, 420);
			attributesPanel.ColumnStyles.Add(new ColumnStyle());
			attributesPanel.ColumnStyles.Add(new ColumnStyle());
			attributesPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
			Button close = new Button { Text = "Close", DialogResult = DialogResult.Cancel };
			Button save = new Button { Text = "Save...", AutoSize = true };
			save.Click += (sender, e) => Save();
			buttons.Controls.AddRange(new Control[] { close, save });
			Controls.Add(attributesPanel);
			Controls.Add(commandText);
			Controls.Add(buttons);
			CancelButton = close;
		}

		public IIocContainer Container { get; }

		public int Id { get; }

		public CmdEditorBuilder Builder { get; private set; }

		public string CommandText
		{
			get { return commandText.Text; }
		}

		protected override string HelpKeyword
		{
			get { return helpKeyword; }
		}

		public void SetHelpKeyword(string keyword)
		{
			helpKeyword = keyword;
		}

		public void Initialize(CmdEditorBuilder builder)
		{
			Builder = builder;
			attributesPanel.Controls.Clear();
			int row = 0;
			foreach (CmdAttributeViewModel attribute in builder.Attributes)
			{
				CmdAttributeViewModel current = attribute;
				CheckBox enabled = new CheckBox { Checked = attribute.Enabled, AutoSize = true };
				Control editor = CreateEditor(attribute.Value);
				enabled.CheckedChanged += (sender, e) =>
				{
					current.Enabled = enabled.Checked;
					if (editor != null)
						editor.Enabled = enabled.Checked;
					UpdateCommandText();
				};
				if (editor != null)
					editor.Enabled = attribute.Enabled;
				attributesPanel.Controls.Add(enabled, 0, row);
				attributesPanel.Controls.Add(new Label { Text = attribute.Name, AutoSize = true, Anchor = AnchorStyles.Left }, 1, row);
				if (editor != null)
					attributesPanel.Controls.Add(editor, 2, row);
				row++;
			}
			UpdateCommandText();
		}

		private Control CreateEditor(CmdAttributeValueViewModel value)
		{
			if (value == null)
				return null;
			CmdAttributeEnumerableValueViewModel list = value as CmdAttributeEnumerableValueViewModel;
			if (list != null)
			{
				ComboBox combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
				foreach (SourceItem item in list.Source)
				{
					combo.Items.Add(item);
					if (Equals(item.Key, value.Value))
						combo.SelectedItem = item;
				}
				combo.SelectedIndexChanged += (sender, e) =>
				{
					value.Value = ((SourceItem)combo.SelectedItem).Key;
					UpdateCommandText();
				};
				return combo;
			}
			TextBox text = new TextBox { Text = Convert.ToString(value.Value), Dock = DockStyle.Fill };
			text.TextChanged += (sender, e) =>
			{
				value.Value = text.Text;
				UpdateCommandText();
			};
			CmdAttributeDialogValueViewModel dialog = value as CmdAttributeDialogValueViewModel;
			if (dialog == null)
				return text;
			text.ReadOnly = true;
			Button browse = new Button { Text = "...", Width = 24, Dock = DockStyle.Right };
			browse.Click += (sender, e) =>
			{
				if (dialog.PickValue())
					text.Text = Convert.ToString(value.Value);
			};
			Panel panel = new Panel { Dock = DockStyle.Fill, Height = text.Height };
			panel.Controls.Add(text);
			panel.Controls.Add(browse);
			panel.EnabledChanged += (sender, e) => browse.Enabled = panel.Enabled;
			return panel;
		}

		private void UpdateCommandText()
		{
			commandText.Text = Builder.Model.GetCmdText();
		}

		private void Save()
		{
			using (SaveFileDialog dialog = new SaveFileDialog { Filter = "(*.bat) | *.bat", FileName = Builder.Model.GetGeneratorType() + ".bat" })
			{
				if (dialog.ShowDialog(this) == DialogResult.OK)
					File.WriteAllText(dialog.FileName, "\"" + Application.ExecutablePath + "\" " + CommandText + Environment.NewLine);
			}
		}
	}
}
