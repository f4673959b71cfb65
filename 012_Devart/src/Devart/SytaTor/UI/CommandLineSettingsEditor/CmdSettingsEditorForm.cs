/*
 * Shows a dialog for composing a command line from a builder's attributes, in one of two modes. In
 * the first, a flat list comes from a CmdEditorBuilder through Initialize; in the second, an
 * attribute tree comes from a CmdSettingsEditorModel through its constructor. Each row holds a
 * check box, a name label and an editor chosen by the value's type: a drop-down list, a text box,
 * or a read-only text box with a browse button. Edits flow into the value models, and ValueChanged
 * then refreshes either the command text alone or, in tree mode, every row. Save writes the
 * command line to a batch file the user picks.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.SytaTor.UI.CommandLineSettingsEditor.Models;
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
		/// <summary>
		/// Holds one row per attribute; every control of a tree-mode row carries its attribute in
		/// Tag.
		/// </summary>
		private readonly TableLayoutPanel attributesPanel = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, AutoScroll = true };
		private readonly ToolTip toolTip = new ToolTip();
		/// <summary>
		/// Shows the current command line read-only; CommandText reads it back when builder mode
		/// saves.
		/// </summary>
		private readonly TextBox commandText = new TextBox { Dock = DockStyle.Bottom, Multiline = true, ReadOnly = true, Height = 64, ScrollBars = ScrollBars.Vertical };
		private string helpKeyword;
		/// <summary>
		/// Guards UpdateRows against re-entry: setting a text box's text there raises TextChanged,
		/// which calls ValueChanged and would call UpdateRows again.
		/// </summary>
		private bool updatingRows;

		/// <param name="id">The verb's id in the product, kept.</param>
		public CmdSettingsEditorForm(IIocContainer container, int id, string title)
		{
			// Builder mode: rows are added later by Initialize, and EditorModel stays null, which
			// ValueChanged, UpdateCommandText and Save test to pick the mode.
			Container = container;
			Id = id;
			InitializeLayout(title);
		}

		/// <summary>
		/// The editor over a builder's attribute tree: a child row indented under its parent, a row greyed while the
		/// attribute cannot be used.
		/// </summary>
		public CmdSettingsEditorForm(CmdSettingsEditorModel editorModel, int id, string title)
		{
			// Tree mode: Builder stays null, and the container comes from the editor model.
			EditorModel = editorModel;
			Container = editorModel.BuilderModel.Container;
			Id = id;
			InitializeLayout(title);
			int row = 0;
			foreach (CmdAttributeModel attribute in editorModel.AllAttributes)
				AddRow(attribute, row++);
			// Runs once after every row exists, so the enabled states and the command text start
			// out in step with the model.
			UpdateRows();
		}

		private void InitializeLayout(string title)
		{
			Text = title;
			ClientSize = new System.Drawing.Size(560, 420);
			attributesPanel.ColumnStyles.Add(new ColumnStyle());
			attributesPanel.ColumnStyles.Add(new ColumnStyle());
			// The first two columns size to their content; the editor column takes all the width
			// that is left.
			attributesPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			// Buttons flow right to left, so Close, added first, sits at the far right with Save
			// to its left.
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
			Button close = new Button { Text = "Close", DialogResult = DialogResult.Cancel };
			Button save = new Button { Text = "Save...", AutoSize = true };
			save.Click += (sender, e) => Save();
			buttons.Controls.AddRange(new Control[] { close, save });
			// The fill-docked panel is added first, so it is docked last and takes only the space
			// the two bottom-docked controls leave. The buttons, added last, sit below the command
			// text.
			Controls.Add(attributesPanel);
			Controls.Add(commandText);
			Controls.Add(buttons);
			CancelButton = close;
		}

		public IIocContainer Container { get; }

		public int Id { get; }

		public CmdEditorBuilder Builder { get; private set; }

		public CmdSettingsEditorModel EditorModel { get; }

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

		/// <summary>
		/// Builder mode: replaces any earlier rows with one row per builder attribute, then shows
		/// the command text.
		/// </summary>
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
				// Checking or unchecking stores the state on the attribute, enables the editor to
				// match, and rebuilds the command text.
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

		private Control CreateEditor(CmdAttributeValueViewModel value, bool allowInput = false)
		{
			// A value-less attribute gets no editor, and its row has no third cell.
			if (value == null)
				return null;
			// A list source from either enumerable value type makes a drop-down. The item whose
			// Key equals the current value is preselected; if none matches, nothing is selected.
			System.Collections.Generic.IEnumerable<SourceItem> source = (value as CmdAttributeEnumerableValueViewModel)?.Source ?? (value as CmdAttributeEnumerableValueModel)?.Source;
			if (source != null)
			{
				ComboBox combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
				foreach (SourceItem item in source)
				{
					combo.Items.Add(item);
					if (Equals(item.Key, value.Value))
						combo.SelectedItem = item;
				}
				combo.SelectedIndexChanged += (sender, e) =>
				{
					// The model type takes the whole selected item, and other types take only its
					// key.
					if (value is CmdAttributeEnumerableValueModel)
						((CmdAttributeEnumerableValueModel)value).SelectedItem = (SourceItem)combo.SelectedItem;
					else
						value.Value = ((SourceItem)combo.SelectedItem).Key;
					ValueChanged();
				};
				return combo;
			}
			TextBox text = new TextBox { Text = Convert.ToString(value.Value), Dock = DockStyle.Fill };
			text.TextChanged += (sender, e) =>
			{
				// The text is written back only when editable and changed, so text set from the
				// model, after a browse or in UpdateRows, does not write itself back; ValueChanged
				// runs either way.
				if (!text.ReadOnly && !Equals(Convert.ToString(value.Value), text.Text))
					value.Value = text.Text;
				ValueChanged();
			};
			CmdAttributeDialogValueViewModel dialog = value as CmdAttributeDialogValueViewModel;
			CmdAttributeButtonEditValueModel buttonEdit = value as CmdAttributeButtonEditValueModel;
			// Plain values get a bare text box, while dialog and button-edit values get a text box
			// beside a browse button.
			if (dialog == null && buttonEdit == null)
				return text;
			// The box is read-only unless allowInput is set (tree rows pass the attribute's
			// AllowInput), so such values normally change only through the browse button.
			text.ReadOnly = !allowInput;
			Button browse = new Button { Text = "...", Width = 24, Dock = DockStyle.Right };
			browse.Click += (sender, e) =>
			{
				// After a successful pick the box shows the new value, and its TextChanged then
				// refreshes the command.
				if (dialog != null ? dialog.PickValue() : buttonEdit.PickValue())
					text.Text = Convert.ToString(value.Value);
			};
			Panel panel = new Panel { Dock = DockStyle.Fill, Height = Math.Max(text.Height, browse.PreferredSize.Height) };
			panel.Controls.Add(text);
			panel.Controls.Add(browse);
			panel.EnabledChanged += (sender, e) => browse.Enabled = panel.Enabled;
			return panel;
		}

		private void ValueChanged()
		{
			if (EditorModel != null)
				UpdateRows();
			else
				UpdateCommandText();
		}

		private void UpdateCommandText()
		{
			// Builder mode needs Initialize to have set Builder first; otherwise Builder is null
			// here.
			commandText.Text = EditorModel != null ? EditorModel.GetCmdText() : Builder.Model.GetCmdText();
		}

		private void AddRow(CmdAttributeModel attribute, int row)
		{
			// Depth counts ancestors: a grandchild has depth 2, so its check box is indented 3 +
			// 16 * 2 = 35 pixels.
			int depth = 0;
			for (CmdAttributeModel parent = attribute.Parent; parent != null; parent = parent.Parent)
				depth++;
			// The check box is hidden for attributes that are unlisted or mandatory, and each
			// control carries the attribute in Tag for UpdateRows.
			CheckBox check = new CheckBox { Checked = attribute.Checked, AutoSize = true, Visible = attribute.IsListed && !attribute.IsMandatory, Margin = new Padding(3 + 16 * depth, 3, 3, 3), Tag = attribute };
			Label name = new Label { Text = attribute.Name, AutoSize = true, Anchor = AnchorStyles.Left, Tag = attribute };
			if (!string.IsNullOrEmpty(attribute.ToolTip))
				toolTip.SetToolTip(name, attribute.ToolTip);
			Control editor = CreateEditor(attribute.Value, attribute.AllowInput);
			check.CheckedChanged += (sender, e) =>
			{
				// The model works out what follows from the check, then every row is refreshed.
				EditorModel.SetChecked(attribute, check.Checked);
				UpdateRows();
			};
			attributesPanel.Controls.Add(check, 0, row);
			attributesPanel.Controls.Add(name, 1, row);
			if (editor != null)
			{
				editor.Tag = attribute;
				attributesPanel.Controls.Add(editor, 2, row);
			}
		}

		/// <summary>
		/// After a change: which attributes are written, what each row may be used for, the command text.
		/// </summary>
		private void UpdateRows()
		{
			if (updatingRows)
				return;
			updatingRows = true;
			try
			{
				// The model is refreshed before any row reads its state.
				EditorModel.Refresh();
				foreach (Control control in attributesPanel.Controls)
				{
					// AddRow tags every control, so in tree mode the cast finds an attribute for
					// each control in the panel.
					CmdAttributeModel attribute = (CmdAttributeModel)control.Tag;
					// Check boxes follow IsAvailable, while labels and editors follow Enabled.
					control.Enabled = control is CheckBox ? attribute.IsAvailable : attribute.Enabled;
					// A value another one changed (a report type changes the report file's extension) is shown anew.
					TextBox text = control as TextBox ?? control.Controls.OfType<TextBox>().FirstOrDefault();
					// A focused box is skipped so text being typed is not overwritten mid-edit.
					if (text != null && !text.Focused && attribute.Value != null)
						text.Text = Convert.ToString(attribute.Value.Value);
				}
				UpdateCommandText();
			}
			finally
			{
				updatingRows = false;
			}
		}

		private void Save()
		{
			CmdEditorBuilderModel model = EditorModel != null ? EditorModel.BuilderModel : Builder.Model;
			// The suggested file name is the generator type followed by .bat.
			using (SaveFileDialog dialog = new SaveFileDialog { Filter = "(*.bat) | *.bat", FileName = model.GetGeneratorType() + ".bat" })
			{
				if (dialog.ShowDialog(this) != DialogResult.OK)
					return;
				// Tree mode leaves writing the file to the model. Builder mode writes one line:
				// the quoted path of the running executable, a space, the command text and a line
				// break.
				if (EditorModel != null)
					EditorModel.SaveCommandLine(dialog.FileName);
				else
					File.WriteAllText(dialog.FileName, "\"" + Application.ExecutablePath + "\" " + CommandText + Environment.NewLine);
			}
		}
	}
}
