/*
 * Builds one tab per CRUD statement, in the order Insert, Select, Update, Delete. The statements
 * list keeps that same order, matching Parts. LoadToControls opens an edit of the "CRUD" option
 * group and fills the tabs from it. ApplyChanges writes every tab into the edited options and
 * validates each statement. It either shows the errors and keeps the edit open, or clears the
 * errors and finishes the edit with changes kept. DiscardChanges finishes the edit without them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.UI.Forms.Options;
using Devart.Windows.Forms;

namespace Devart.SytaTor.DbObjectModels.Controllers.Crud
{
	/// <summary>
	/// The CRUD options page: a tab for each statement with its procedure name and code templates and its switch. Apply
	/// checks each statement's templates with the ITemplateValidator; while one is refused the edit stays open and its
	/// errors show on the page.
	/// </summary>
	public class CrudOptionsPage : OptionPage
	{
		/// <summary>
		/// Ties a tab's controls to the options they edit. Switch stays null for a statement added
		/// without a caption, which here is only Delete.
		/// </summary>
		private sealed class StatementControls
		{
			public TemplateOptions Options;
			public TextBox Name;
			public TextBox Template;
			public CheckBox Switch;
		}

		private readonly TabControl tabs;
		private readonly Label lblErrors;
		private readonly List<StatementControls> statements = new List<StatementControls>();
		/// <summary>
		/// The group under edit; it is set by LoadToControls and cleared by a successful Apply or
		/// by Discard. While it is null, ApplyChanges does nothing beyond the base call.
		/// </summary>
		private CrudOptions editedGroup;

		public CrudOptionsPage()
		{
			Name = "CrudOptionsPage";
			Padding = Paddings.DefaultPadding;
			tabs = new TabControl { Name = "tabStatements", Dock = DockStyle.Fill };
			lblErrors = new Label { Name = "lblErrors", Dock = DockStyle.Bottom, AutoSize = true, ForeColor = System.Drawing.Color.Firebrick };
			// These calls must stay in Parts' order, because UpdateFromGroup pairs statements[i]
			// with parts[i].
			AddStatement("Insert", "Return the inserted row");
			AddStatement("Select", "Return all rows for NULL key arguments");
			AddStatement("Update", "Return the updated row");
			AddStatement("Delete", null);
			Controls.Add(tabs);
			Controls.Add(lblErrors);
		}

		public override string OptionGroupId
		{
			get { return "CRUD"; }
		}

		public override bool CanResetPageDefaults
		{
			get { return true; }
		}

		public override IEnumerable<string> PageOptions
		{
			// Distinct lists each option name once, even if the group names it more than once.
			get { return ServiceManager.Options.GetOptionGroup(OptionGroupId).OptionNames.Distinct().ToArray(); }
		}

		/// <summary>
		/// The errors of the last refused Apply, one a line.
		/// </summary>
		public string ErrorText
		{
			get { return lblErrors.Text; }
		}

		private void AddStatement(string statement, string switchCaption)
		{
			TabPage page = new TabPage(statement) { Name = "tab" + statement };
			DTableLayoutPanel panel = new DTableLayoutPanel { Name = "tlp" + statement, Dock = DockStyle.Fill, AutoSize = false, ColumnCount = 1 };
			panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			StatementControls controls = new StatementControls
			{
				Name = new TextBox { Name = "txt" + statement + "ProcedureName", Dock = DockStyle.Fill },
				Template = new TextBox { Name = "txt" + statement + "ProcedureTemplate", Dock = DockStyle.Fill, Multiline = true, AcceptsReturn = true, AcceptsTab = true, ScrollBars = ScrollBars.Both, WordWrap = false, Height = 200 },
			};
			panel.Controls.Add(new Label { Text = "Procedure name:", AutoSize = true }, 0, 0);
			panel.Controls.Add(controls.Name, 0, 1);
			panel.Controls.Add(new Label { Text = "Procedure code:", AutoSize = true }, 0, 2);
			panel.Controls.Add(controls.Template, 0, 3);
			// Only statements with a caption get a check box, placed in a fifth row under the
			// code.
			if (switchCaption != null)
			{
				controls.Switch = new CheckBox { Name = "chk" + statement + "Return", Text = switchCaption, AutoSize = true };
				panel.Controls.Add(controls.Switch, 0, 4);
			}
			page.Controls.Add(panel);
			tabs.TabPages.Add(page);
			statements.Add(controls);
		}

		private static TemplateOptions[] Parts(CrudOptions options)
		{
			// The order here fixes which options each tab edits.
			return new TemplateOptions[] { options.InsertOptions, options.SelectOptions, options.UpdateOptions, options.DeleteOptions };
		}

		public override void LoadToControls()
		{
			base.LoadToControls();
			editedGroup = (CrudOptions)ServiceManager.Options.StartEditGroup(OptionGroupId);
			// The fresh edit copy is shown at once, which also clears any earlier errors.
			UpdateFromGroup(editedGroup);
		}

		public override void UpdateFromGroup(IOptionGroup group)
		{
			base.UpdateFromGroup(group);
			TemplateOptions[] parts = Parts((CrudOptions)group);
			for (int i = 0; i < statements.Count; i++)
			{
				StatementControls controls = statements[i];
				// The options object is kept, so ApplyChanges writes into this group.
				controls.Options = parts[i];
				controls.Name.Text = parts[i].ProcedureNameTemplate;
				// Line ends become CRLF for the multiline box. CRLF is first turned into LF, so
				// "a\r\nb" and "a\nb" both become "a\r\nb" and never "a\r\r\nb". A null template
				// stays null.
				controls.Template.Text = parts[i].ProcedureTemplate?.Replace("\r\n", "\n").Replace("\n", "\r\n");
				if (controls.Switch != null)
					controls.Switch.Checked = GetSwitch(parts[i]);
			}
			lblErrors.Text = string.Empty;
		}

		private static bool GetSwitch(TemplateOptions options)
		{
			// Returns the flag of whichever of the three types the options are. Delete options, or
			// any other type, yield false.
			return (options as InsertOptions)?.ReturnInsertedRow ?? (options as SelectOptions)?.ReturnAllData ?? (options as UpdateOptions)?.ReturnUpdatedRow ?? false;
		}

		private static void SetSwitch(TemplateOptions options, bool value)
		{
			// Options of any other type are left unchanged.
			if (options is InsertOptions insert)
				insert.ReturnInsertedRow = value;
			else if (options is SelectOptions select)
				select.ReturnAllData = value;
			else if (options is UpdateOptions update)
				update.ReturnUpdatedRow = value;
		}

		public override void ApplyChanges()
		{
			base.ApplyChanges();
			if (editedGroup == null)
				return;
			// Resolved on each Apply from the service container.
			ITemplateValidator validator = ServiceManager.Container.Resolve<ITemplateValidator>();
			List<string> errors = new List<string>();
			foreach (StatementControls controls in statements)
			{
				// The controls are copied into the options before validation, so refused text
				// stays in the edited group.
				controls.Options.ProcedureNameTemplate = controls.Name.Text;
				controls.Options.ProcedureTemplate = controls.Template.Text;
				if (controls.Switch != null)
					SetSwitch(controls.Options, controls.Switch.Checked);
				// A fresh provider per statement keeps one statement's errors out of the next
				// one's check.
				TemplateErrorProvider errorProvider = new TemplateErrorProvider();
				if (!validator.Validate(controls.Options, errorProvider))
					errors.AddRange(errorProvider.Errors.Select(e => controls.Options.GetType().Name.Replace("Options", string.Empty) + ", " + e));
			}
			if (errors.Count > 0)
			{
				// Returning here keeps editedGroup set, so the edit stays open and a later Apply
				// can try again.
				lblErrors.Text = string.Join("\r\n", errors);
				return;
			}
			lblErrors.Text = string.Empty;
			// Cleared before FinishEditGroup, so a repeated Apply does nothing instead of
			// finishing twice.
			editedGroup = null;
			ServiceManager.Options.FinishEditGroup(OptionGroupId, true);
		}

		public override void DiscardChanges()
		{
			base.DiscardChanges();
			editedGroup = null;
			// Passing false closes the edit without keeping the edited values.
			ServiceManager.Options.FinishEditGroup(OptionGroupId, false);
		}
	}
}
