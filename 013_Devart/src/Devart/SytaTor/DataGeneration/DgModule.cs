using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Common.Document;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Shell.Integration.Interfaces;

namespace Devart.SytaTor.DataGeneration
{
	/// <summary>
	/// A provider's data generator module: it registers the data generation commands; New Data Generation opens a new
	/// project of the provider as a document.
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
		/// The new, unsaved project on the connection and database the user picks, as a document of the studio.
		/// </summary>
		private void NewDataGeneration_Invoke(ICommand command, ref CommandStatus status, object instance)
		{
			status = CommandStatus.Handled;
			using (Views.PropertiesWizard.PropertiesWizard wizard = new Views.PropertiesWizard.PropertiesWizard(ProviderId))
			{
				if (wizard.ShowDialog(ServiceManager.Windows?.DialogOwner) != DialogResult.OK)
					return;
				string name = string.Format(DataGeneratorSR.NewDocumentName, ++newDocuments);
				DataGenerationDocument document = (DataGenerationDocument)ServiceManager.Documents.CreateDocument(name, new DocumentData());
				document.Create(name, wizard.ConnectionSupport, wizard.Database);
				ServiceManager.Windows.CreateDocumentWindow(document);
			}
		}
	}
}
