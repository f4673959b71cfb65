using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Shell.Integration.Interfaces;

namespace Devart.SytaTor.DataGeneration
{
	/// <summary>
	/// A provider's data generator module: it registers the data generation commands; New Data Generation opens a new
	/// project of the provider in a document window.
	/// </summary>
	public abstract class DgModule : ModuleBase
	{
		public const string CommandGroup = "DataGeneration";
		public const string NewDataGenerationCommand = "NewDataGeneration";

		private int newDocuments;

		protected DgModule(string providerId)
		{
			ProviderId = providerId;
		}

		public string ProviderId { get; }

		public override void RegisterCommands(ICommandsIntegration commands)
		{
			if (!commands.ContainsGroup(CommandGroup))
				commands.AddGroup(CommandGroup);
			if (!commands.Contains(NewDataGenerationCommand, CommandGroup))
				commands.Add(NewDataGenerationCommand, CommandGroup, "Database", DataGeneratorSR.NewDataGenerationCmdText, DataGeneratorSR.NewDataGenerationCmdToolTip, -1, CommandBehaviour.AlwaysVisible);
		}

		public override void RegisterServices(IServicesIntegration services)
		{
			CommandTarget.RegisterCommandHandlers(NewDataGenerationCommand, CommandGroup, NewDataGeneration_Invoke, null);
		}

		/// <summary>
		/// The new, unsaved project; the command's instance, when a string, is the connection it generates into.
		/// </summary>
		private void NewDataGeneration_Invoke(ICommand command, ref CommandStatus status, object instance)
		{
			DataGenerationDocument document = new DataGenerationDocument(ProviderId, null);
			document.Name = string.Format(DataGeneratorSR.NewDocumentName, ++newDocuments);
			document.Project.Connection = instance as string;
			ShowDocument(document);
			status = CommandStatus.Handled;
		}

		/// <summary>
		/// Shows the document's Design view in a window of its own, closed with the document.
		/// </summary>
		public static Form ShowDocument(DataGenerationDocument document)
		{
			IDocumentView view = document.Views.First(v => v.Name == DataGenerationDocument.DesignView);
			Control control = (Control)document.CreateViewControl(view);
			control.Dock = DockStyle.Fill;
			Form window = new Form { Text = document.Name, Width = 640, Height = 480, Tag = document };
			window.Controls.Add(control);
			window.FormClosed += (sender, e) => document.Dispose();
			window.Show();
			return window;
		}
	}
}
