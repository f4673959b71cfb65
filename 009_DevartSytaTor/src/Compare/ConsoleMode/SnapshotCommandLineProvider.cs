using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Devart.Shell;
using Devart.Shell.Core.CommandLine;
using Devart.SytaTor.Compare.MetadataProviders;
using Devart.SytaTor.Snapshot;
using Devart.SytaTor.Utils.ConsoleMode;

namespace Devart.SytaTor.Compare.ConsoleMode
{
	/// <summary>
	/// The /snapshot verb: takes a snapshot of a database's objects into a file (/file), compressed with /compress, which
	/// a comparison then reads as a side.
	/// </summary>
	public abstract class SnapshotCommandLineProvider : ConnectableCommandLineProvider
	{
		private string database;
		private string file;
		private bool compress;

		protected SnapshotCommandLineProvider(string providerId)
			: base(providerId, true)
		{
		}

		public override string OperationDescription
		{
			get { return "Takes a snapshot of a database's objects into a file."; }
		}

		public override IDictionary<string, string> GetArgumentsDescription()
		{
			return new Dictionary<string, string> { { "snapshot", OperationDescription } };
		}

		public override IDictionary<string, string> GetOptionsDescription(string argument, CommandLineOutputFormatType formatType)
		{
			IDictionary<string, string> options = base.GetOptionsDescription(argument, formatType);
			options.Add("database", "The database taken; the connection's when not given.");
			options.Add("file", "The snapshot file.");
			options.Add("compress", "Compresses the file.");
			return options;
		}

		public override void ReadOption(string argument, ICommandLineOption option)
		{
			switch (GetFullOptionName(option.Name))
			{
				case "database":
					database = option.Value;
					break;
				case "file":
					file = option.Value;
					break;
				case "compress":
					compress = ConvertToBool(option.Value) ?? throw new CommandLineUsageException("The value of /compress is not a yes or a no: " + option.Value);
					break;
				default:
					base.ReadOption(argument, option);
					break;
			}
		}

		protected override string CheckForRequiredOptions(string argument)
		{
			return base.CheckForRequiredOptions(argument) ?? (string.IsNullOrEmpty(file) ? "file" : null);
		}

		protected override int DoWorkInternal(ICommandLine commandLine)
		{
			CheckConnection();
			string schema = string.IsNullOrEmpty(database) ? ConnectionSupport.Database : database;
			if (string.IsNullOrEmpty(schema))
				throw new CommandLineUsageException("No database is named: give /database or a connection with its Database.");
			IIocContainer container = ServiceManager.GetContainer(ProviderId).Resolve<IComparisonService>().Container;
			IDatabaseMetadataProvider source = MetadataProviderFactory.CreateDatabaseProvider(container, ConnectionSupport, schema);
			source.Open();
			IList<SchemaObjectDefinition> objects = source.GetObjects();
			string path = Path.GetFullPath(file);
			SnapshotMetadataProvider.Save(path, new SnapshotInfo { DatabaseName = schema, ServerName = ConnectionSupport.Name, Date = DateTime.Now }, objects, compress);
			Output.WriteMessage(string.Format("{0} objects of {1} in the snapshot {2}.", objects.Count, schema, path));
			return CommandLineExitCodes.Success;
		}
	}
}
