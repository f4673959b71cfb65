/*
 * Opens a modal command-line settings editor pre-filled from the current search parameters. The
 * connection is copied over, and the database choice becomes either "all databases" or a
 * comma-joined list of the selected names. The form is disposed when the dialog closes.
 */
using System.Linq;
using System.Windows.Forms;
using Devart.SytaTor.UI.CommandLineSettingsEditor;
using Devart.Shell;
using Devart.SytaTor.Utils.CommandLine;

namespace Devart.SytaTor.FindInvalidObjects.Model.Actions
{
	internal class CommandLineGeneratorAction
	{
		private readonly IIocContainer ioc;

		public CommandLineGeneratorAction(IIocContainer ioc)
		{
			this.ioc = ioc;
		}
			
		public void Execute(Parameters dataModel)
		{
			CommandLineSettingsMainModel settingsMainModel = new CommandLineSettingsMainModel();
			settingsMainModel.Connection = dataModel.Connection;
			// Selecting every database or none both count as all. For example, 3 of 3 or 0 of 5
			// selected calls SetAllDatabase(true), while 2 of 5 gives "a,b".
			if (dataModel.Databases.SelectedDatabases.Count == dataModel.Databases.Count || 
				dataModel.Databases.SelectedDatabases.Count == 0)
			{
				settingsMainModel.SetAllDatabase(true);
			}
			else
			{
				settingsMainModel.Database = string.Join(",", dataModel.Databases.SelectedDatabases.Select(d=>d.Name));
			}

			FindInvalidObjectsCommandLineSettingsEditorModel viewModel = new FindInvalidObjectsCommandLineSettingsEditorModel(ioc, settingsMainModel);
			using (CmdSettingsEditorForm form = new CmdSettingsEditorForm(viewModel.EditorModel, 4300, FindInvalidObjectsSR.FindInvalidObjectsToolWindow))
				form.ShowDialog();
		}
	}
}
