using System.IO;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;

namespace Devart.SytaTor.FindInvalidObjects.UI.DockContent
{
	/// <summary>
	/// "Save command line": the command line that runs the window's search from the console (/findinvalidobjects with its
	/// connection and databases), saved to a batch file the user picks.
	/// </summary>
	internal class ExportPresenter
	{
		private readonly IIocContainer container;

		public ExportPresenter(IIocContainer container)
		{
			this.container = container;
		}

		public void Export(Model.Parameters parameters)
		{
			using (SaveFileDialog dialog = new SaveFileDialog { Filter = "Batch files (*.bat)|*.bat", FileName = "FindInvalidObjects.bat", OverwritePrompt = true })
			{
				if (dialog.ShowDialog(ServiceManager.MainWindow) == DialogResult.OK)
					File.WriteAllText(dialog.FileName, GetCommandLine(parameters));
			}
		}

		/// <summary>
		/// The program is the one that holds this window and takes /findinvalidobjects (whatever started it), by its path as
		/// the comparison's command line names it. All databases ticked, or none, is written as /alldatabases; otherwise the
		/// ticked ones as one /database list.
		/// </summary>
		internal static string GetCommandLine(Model.Parameters parameters)
		{
			string program = typeof(ExportPresenter).Assembly.Location;
			string databases = parameters.Databases.SelectedDatabases.Count == parameters.Databases.Count || parameters.Databases.SelectedDatabases.Count == 0
				? "/alldatabases"
				: "/database:" + string.Join(",", parameters.Databases.SelectedDatabases.Select(d => d.Name));
			return string.Format("\"{0}\" /findinvalidobjects /connection:\"{1}\" {2}", program, parameters.Connection?.ConnectionString, databases);
		}
	}
}
