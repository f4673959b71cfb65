/*
 * Drives a console documentation run against the IoC container chosen by a service id. A caller
 * first loads connections, either from one connection string or from a project file, and each path
 * describes the servers into rootModel. Then it picks databases by name, or takes every database
 * or only those already included, describes each one, and finally exports rootModel with
 * GenerateDocument. The inclusion map is shared state that project loading, server description and
 * name selection all read or change. Every asynchronous step is waited on synchronously while
 * Windows Forms messages are pumped, and the Describe and Generate calls need a prior load because
 * properties and rootModel start out null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devart.SytaTor;
using Devart.SytaTor.Documenter;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Core.CommandLine;
using IncludedSections;
using App.Documentation.Export;
using App.Describer;
using DataGenerator;
using ConsoleProgress;
using TaskExtensions;

namespace DocumenterConsole
{
	internal class DocumenterRunner
	{
		private DocumenterProperties properties;

		private global::Devart.SytaTor.Documenter.DocModel rootModel;

		private DescriberController describer;

		private global::Devart.SytaTor.ITextCache textCache;

		private IIocContainer container;

		private global::Devart.SytaTor.Documenter.DocModel[] selectedModels;

		/// <summary>
		/// A manual-reset handle that blocks LoadProject until each asynchronous open has signalled
		/// completion.
		/// </summary>
		private EventWaitHandle openWaitHandle;

		/// <summary>
		/// OnConnectionOpened writes this field, and each later failure overwrites an earlier one,
		/// so only the last recorded failure is thrown.
		/// </summary>
		private Exception openError;

		private IOutput output;

		private IncludedSectionMap inclusionMap;

		public DocumenterRunner(string serviceId, IOutput output)
		{
			this.output = output;
			this.container = ServiceManager.GetContainer(serviceId);
			this.textCache = new TextCache();
			this.SetInclusionMap(new IncludedSectionMap());
			this.describer = new DescriberController(this.container, this.textCache);
			this.describer.ErrorOccurred += this.OnDescriberError;
			this.openWaitHandle = new EventWaitHandle(false, EventResetMode.ManualReset);
		}

		public string GetDatabase()
		{
			// Reads only the first connection, and it throws a NullReferenceException if no load
			// has set properties yet.
			return this.properties.Connections[0].ConnectionSupport.Database;
		}

		public global::Devart.SytaTor.Documenter.Model.GenerationOptions GetGenerationOptions()
		{
			return this.properties.GetGenerationOptions();
		}

		public global::Devart.SytaTor.Documenter.GenerationModel GetCoverPageModel()
		{
			// The "CoverPage" property exists only after DescribeServers has built rootModel.
			return this.rootModel.GetPropertyValue<global::Devart.SytaTor.Documenter.GenerationModel>("CoverPage");
		}

		public IncludedSectionMap GetInclusionMap()
		{
			return this.inclusionMap;
		}

		private void SetInclusionMap(IncludedSectionMap value)
		{
			this.inclusionMap = value;
		}

		public global::Devart.SytaTor.Documenter.DocModel[] GetSelectedModels()
		{
			return this.selectedModels;
		}

		public void LoadConnection(string cxnString)
		{
			IDataConnection dataConnection = this.container.Resolve<IDataConnectionService>().CreateConnection(this.container.Id, cxnString);
			if (dataConnection == null)
			{
				// A null result from the service becomes a CommandLineException here instead of
				// failing at the Open call below.
				throw new CommandLineException(15, DbStringsRes.ConnectionNotFound);
			}
			// This connection is opened synchronously, unlike the asynchronous opens in
			// LoadProject.
			dataConnection.ConnectionSupport.Open();
			List<IDataConnection> list = new List<IDataConnection>
			{
				dataConnection
			};
			this.properties = new DocumenterProperties(list, null);
			this.DescribeServers(list.ToArray());
			// When nothing is marked included yet, the cover page is included by default under the
			// key "Root[Project].CoverPage[CoverPage]", which the format string builds from its
			// three arguments.
			if (!this.GetInclusionMap().Any<KeyValuePair<string, bool>>())
			{
				this.GetCoverPageModel().Included = true;
				this.GetInclusionMap().Add(string.Format("{0}.{1}[{2}]", "Root[Project]", "CoverPage", "CoverPage"), true);
			}
		}

		public void LoadProject(string projFileName)
		{
			GenerationModel generationModel = null;
			try
			{
				// Fills properties and generationModel through ref parameters and may add entries
				// to the inclusion map. Any failure is rewrapped with code 30 and keeps the
				// original as the inner exception.
				DataGeneratorDocument.ReadDocumentFile(projFileName, this.container.Id, new LoadMode?(LoadMode.DatabaseFileSystemCode), Path.GetFileName(projFileName), this.GetInclusionMap(), ref this.properties, ref generationModel);
			}
			catch (Exception ex)
			{
				throw new CommandLineException(30, ex.Message, ex);
			}
			if (this.properties.Connections.Count<IDataConnection>() == 0)
			{
				throw new CommandLineException(40, string.Format(DocumenterSR.ErrorConnectionNotSpecifiedCmd, projFileName));
			}
			// Clears the error left by an earlier call before any connection is opened.
			this.openError = null;
			foreach (IDataConnection current in this.properties.Connections)
			{
				// Only closed connections are opened. The handle is reset before OpenAsync so that
				// a signal left from the previous connection cannot release WaitOne early.
				if (!current.ConnectionSupport.IsOpen)
				{
					current.ConnectionSupport.OpenAsyncCompleted += new EventHandler<AsyncCompletedEventArgs>(this.OnConnectionOpened);
					this.openWaitHandle.Reset();
					current.ConnectionSupport.OpenAsync();
					this.openWaitHandle.WaitOne();
				}
			}
			// The error is thrown only after every connection has been tried, so servers are never
			// described when any open failed.
			if (this.openError != null)
			{
				throw this.openError;
			}
			this.DescribeServers(this.properties.Connections.ToArray<IDataConnection>());
			// Comes after DescribeServers because that call replaces rootModel, and the project's
			// settings have to land on the new cover page.
			DataGeneratorDocument.CopyGenerationSettings(this.GetCoverPageModel(), generationModel);
		}

		public void DescribeAllDatabases()
		{
			// With includeAll set, every database is selected whatever its Included flag says.
			this.selectedModels = DocumenterRunner.CollectDatabases(this.rootModel, true);
			this.DescribeSelectedDatabases();
		}

		public void DescribeDatabases(string[] databases)
		{
			// A null list keeps only databases already marked included, for example by a loaded
			// project, while a name list also rewrites their Included flags and the map.
			this.selectedModels = ((databases == null) ? DocumenterRunner.CollectDatabases(this.rootModel, false) : DocumenterRunner.SelectDatabases(this.rootModel, this.GetInclusionMap(), databases));
			this.DescribeSelectedDatabases();
		}

		public void GenerateDocument()
		{
			DocumentExporter exporter = new DocumentExporter(this.container);
			MessagePumpTaskExtensions.WaitWithMessagePump(exporter.ExportAsync(this.rootModel, this.properties.GetGenerationOptions(), new ConsoleProgressReporter(DocumenterSR.GenerateCommandLineProgressTitle, this.output)));
		}

		private void DescribeServers(IDataConnection[] connections)
		{
			// Each connection gets its own reporter, titled with the connection name, and the
			// described tree replaces rootModel.
			this.describer.CreateControllers(connections);
			List<global::Devart.SytaTor.Repository.IProgress> list = new List<global::Devart.SytaTor.Repository.IProgress>(connections.Length);
			IDataConnection[] array = connections;
			for (int i = 0; i < array.Length; i++)
			{
				IDataConnection dataConnection = array[i];
				list.Add(new ConsoleProgressReporter(DocumenterSR.ServerCommandLineProgressTitle + dataConnection.Name, this.output));
			}
			Task<global::Devart.SytaTor.Documenter.DocModel> task = this.describer.DescribeServersAsync(this.GetInclusionMap(), list.ToArray());
			MessagePumpTaskExtensions.WaitWithMessagePump(task);
			this.rootModel = task.GetAwaiter().GetResult();
		}

		/// <summary>
		/// If a server node is itself a collection, its databases are added and the next server is
		/// taken. Otherwise each collection-valued member of the server is scanned.
		/// </summary>
		private static global::Devart.SytaTor.Documenter.DocModel[] CollectDatabases(global::Devart.SytaTor.Documenter.DocModel docModel, bool includeAll)
		{
			IEnumerable<global::Devart.SytaTor.Documenter.IDocModel> servers = docModel.GetMemberValue<IEnumerable<global::Devart.SytaTor.Documenter.IDocModel>>("Servers");
			List<global::Devart.SytaTor.Documenter.DocModel> result = new List<global::Devart.SytaTor.Documenter.DocModel>(5);
			foreach (IDocModel server in servers)
			{
				DocModelCollection docModelCollection = server as DocModelCollection;
				if (docModelCollection != null)
				{
					foreach (global::Devart.SytaTor.Documenter.DocModel database in docModelCollection)
					{
						// The non-short-circuit OR still means that without includeAll only
						// databases already marked included are returned.
						if (database.Included | includeAll)
						{
							result.Add(database);
						}
					}
					continue;
				}
				foreach (IProperty member in server.Members)
				{
					docModelCollection = member.Value as DocModelCollection;
					if (docModelCollection != null)
					{
						foreach (global::Devart.SytaTor.Documenter.DocModel database in docModelCollection)
						{
							if (database.Included | includeAll)
							{
								result.Add(database);
							}
						}
					}
				}
			}
			return result.ToArray();
		}

		/// <summary>
		/// Names match case-insensitively because both sides are lowered with invariant rules, and
		/// an empty or null list selects every database. Each server is included and added to the
		/// map, and a matching database is included, added and returned. A non-matching database
		/// that was included is excluded and removed from the map. For example, with {"Sales"} and
		/// databases "sales" and "HR", only "sales" is returned, and "HR" loses its inclusion if it
		/// had one.
		/// </summary>
		private static global::Devart.SytaTor.Documenter.DocModel[] SelectDatabases(global::Devart.SytaTor.Documenter.DocModel root, IncludedSectionMap genOption, string[] programmabilities)
		{
			HashSet<string> hashSet = new HashSet<string>();
			if (programmabilities != null)
			{
				string[] array = programmabilities;
				for (int i = 0; i < array.Length; i++)
				{
					string item = array[i];
					hashSet.Add(item.ToLowerInvariant());
				}
			}
			IEnumerable<IDocModel> memberValue = root.GetMemberValue<IEnumerable<IDocModel>>("Servers");
			List<global::Devart.SytaTor.Documenter.DocModel> result = new List<global::Devart.SytaTor.Documenter.DocModel>(5);
			foreach (IDocModel current in memberValue)
			{
				((IIncludable)current).Included = true;
				DocModelCollection docModelCollection = current as DocModelCollection;
				genOption.Add(UidHelper.CreateUid(current), true);
				if (docModelCollection != null)
				{
					foreach (global::Devart.SytaTor.Documenter.DocModel current2 in docModelCollection)
					{
						if (hashSet.Count == 0 || hashSet.Contains(current2.Name.ToLowerInvariant()))
						{
							current2.Included = true;
							genOption.Add(UidHelper.CreateUid(current2), true);
							result.Add(current2);
						}
						else if (current2.Included)
						{
							current2.Included = false;
							genOption.Remove(UidHelper.CreateUid(current2));
						}
					}
					continue;
				}
				foreach (IProperty current3 in current.Members)
				{
					// Only the server's databases: its Users and Roles lists are collections too.
					docModelCollection = current3.Name == "Databases" ? current3.Value as DocModelCollection : null;
					if (docModelCollection != null)
					{
						foreach (global::Devart.SytaTor.Documenter.DocModel current4 in docModelCollection)
						{
							if (hashSet.Count == 0 || hashSet.Contains(current4.Name.ToLowerInvariant()))
							{
								current4.Included = true;
								genOption.Add(UidHelper.CreateUid(current4), true);
								result.Add(current4);
							}
							else if (current4.Included)
							{
								current4.Included = false;
								genOption.Remove(UidHelper.CreateUid(current4));
							}
						}
					}
				}
			}
			return result.ToArray();
		}

		private void DescribeSelectedDatabases()
		{
			global::Devart.SytaTor.Documenter.DocModel[] array = this.selectedModels;
			for (int i = 0; i < array.Length; i++)
			{
				global::Devart.SytaTor.Documenter.DocModel docModel = array[i];
				// Databases are described one at a time, each with its own reporter, and each
				// finishes before the next one starts.
				MessagePumpTaskExtensions.WaitWithMessagePump(this.describer.DescribeAsync(new global::Devart.SytaTor.Documenter.DocModel[]
				{
					docModel
				}, this.GetInclusionMap(), new ConsoleProgressReporter(DocumenterSR.DatabaseCommandLineProgressTitle + docModel.Name, this.output)));
			}
		}

		private void OnConnectionOpened(object sender, AsyncCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				// Wrapped with code 40, the same code LoadProject uses when no connection is
				// specified.
				this.openError = new CommandLineException(40, e.Error.Message);
			}
			// The handle is set on success and on failure alike, so the WaitOne in LoadProject is
			// always released.
			this.openWaitHandle.Set();
		}

		private void OnDescriberError(object b, EventArgs<Exception> c)
		{
			// Describer errors are traced and printed but not rethrown here.
			Tracer.WriteException(c.Value);
			this.output.WriteError(c.Value.Message);
		}
	}
}
