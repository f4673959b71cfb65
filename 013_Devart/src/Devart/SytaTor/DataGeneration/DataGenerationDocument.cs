using System;
using System.IO;
using System.Linq;
using Devart.Shell;
using Devart.Shell.Common.Document;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.SytaTor.DataGeneration.Serialization;
using Devart.SytaTor.DataGeneration.Views;

namespace Devart.SytaTor.DataGeneration
{
	/// <summary>
	/// A data generation project: the connection, the settings and the tables with their columns' generators, read
	/// from and saved to a .dgen file. Its one view, Design, lists them (with the database's columns, read on the project's
	/// connection). Synchronize (the Compare menu's) opens the populate step, DataPopulationWizard.
	/// </summary>
	public class DataGenerationDocument : Document, ICommandTarget
	{
		public const string DesignView = "Design";

		private readonly CommandTargetHelper commandTarget = new CommandTargetHelper();
		private DataGenerationProjectView designControl;
		private IDataConnectionSupport connection;
		private bool openedConnection;

		public DataGenerationDocument(string providerId, IDocumentData documentData)
			: base(documentData)
		{
			ProviderId = providerId;
			Project = new DgDocument();
			RegisterView(new DocumentView(this, DesignView, DataGeneratorSR.DesignViewCaption, null, null, -1));
			commandTarget.RegisterCommandHandlers("Synchronize", "DocumentCompare", OnPopulate, OnPopulateStatus);
		}

		public string ProviderId { get; }

		public DgDocument Project { get; private set; }

		/// <summary>
		/// Reads the project; a file that is not one raises InvalidDataException and leaves the document as it was.
		/// </summary>
		public override void Load(string fileName)
		{
			Project = DgDocument.Load(fileName);
			Moniker = fileName;
			Name = Path.GetFileName(fileName);
			IsNew = false;
			SetModified(false);
			if (designControl != null)
			{
				designControl.DatabaseColumns = DatabaseColumns();
				designControl.Bind(Project);
			}
		}

		/// <summary>
		/// A new project, named, on the connection's database: each of its tables, with the generators the database's
		/// columns get.
		/// </summary>
		public void Create(string name, IDataConnectionSupport connectionSupport, string database)
		{
			Name = Moniker = name;
			Project.Connection = connectionSupport.ConnectionString;
			Project.Database = database;
			connectionSupport.Open();
			Project.Tables.AddRange(new MySql.MySqlDgDataWriter(connectionSupport).ReadTables(database).Select(table => new DgDocumentTable { Name = table }));
			SetModified(true);
		}

		public override void GetFormatList(System.Collections.IList formatList, ref int defIndex)
		{
			formatList.Add(DataGeneratorSR.DocumentDataGeneratorFileFilter);
			defIndex = formatList.Count - 1;
		}

		/// <summary>
		/// File > Save: the project goes to the file, which becomes the document's.
		/// </summary>
		public override void Save(string fileName, int formatIndex, bool saveCopy)
		{
			Save(fileName);
		}

		public void Save(string fileName)
		{
			Project.Save(fileName);
			Moniker = fileName;
			Name = Path.GetFileName(fileName);
			IsNew = false;
			SetModified(false);
		}

		public override IDocumentViewControl CreateViewControl(IDocumentView view)
		{
			if (view.Name != DesignView)
				return null;
			if (designControl == null)
			{
				designControl = new DataGenerationProjectView { DatabaseColumns = DatabaseColumns() };
				designControl.Bind(Project);
				designControl.Changed += (sender, e) => SetModified(true);
			}
			((DocumentView)Views.First(v => v.Name == DesignView)).Control = designControl;
			view.Visible = true;
			return designControl;
		}

		/// <summary>
		/// Reads tables' columns on the project's connection; null when there is none or it does not open.
		/// </summary>
		private Func<DgDocumentTable, System.Collections.Generic.List<Tuple<DgColumn, object>>> DatabaseColumns()
		{
			CloseConnection();
			if (string.IsNullOrEmpty(Project.Connection))
				return null;
			try
			{
				// The program's connection of that string: closed with the document only when the document opened it.
				connection = ServiceManager.Container.Resolve<IDataConnectionService>().CreateConnection(ProviderId, Project.Connection).ConnectionSupport;
				openedConnection = !connection.IsOpen;
				connection.Open();
			}
			catch (Exception exception)
			{
				Devart.Shell.Common.Tracer.WriteException(exception);
				connection = null;
				openedConnection = false;
				return null;
			}
			DgPopulation population = new DgPopulation(Project, connection);
			return population.Columns;
		}

		private void CloseConnection()
		{
			if (openedConnection)
				connection.Close();
			connection = null;
			openedConnection = false;
		}

		private void OnPopulate(ICommand command, ref CommandStatus status, object parameter)
		{
			using (DataPopulationWizard wizard = new DataPopulationWizard())
				wizard.Run(this, ServiceManager.Windows?.DialogOwner);
			status = CommandStatus.Handled;
		}

		private void OnPopulateStatus(ICommand command, ref CommandStatus status, object parameter)
		{
			command.Enabled = Project.Tables.Any(t => t.Checked);
			command.Visible = true;
		}

		public CommandStatus InvokeCommand(ICommand command, object instance)
		{
			return commandTarget.InvokeCommand(command, instance);
		}

		public CommandStatus UpdateCommand(ICommand command, object instance)
		{
			return commandTarget.UpdateCommand(command, instance);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				designControl?.Dispose();
				CloseConnection();
			}
			base.Dispose(disposing);
		}
	}
}
