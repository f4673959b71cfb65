/*
 * Runs a data synchronization between two of the database, the source folder and the database
 * folder, with the direction set by the SynchronizeData flag. The caller sets the source and
 * target types, the flag and the comparison result through the setters before ExecuteProgramCode
 * runs. CreateSynchronization builds a metadata provider for each side, resolves the data
 * synchronization and wraps a direct or script-folder strategy for the receiving side. The run
 * happens on a worker task, cancellation is forwarded to Cancel, and the last reported error is
 * stored in Error. The nested wrapper empties tables marked NullDataDbTable before normal
 * processing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.VersionControl;
using Devart.Shell;
using Devart.Shell.Common;

namespace Devart.SytaTor.SourceControl
{
	internal partial class Synchronization : OperationBase
	{
		private ComparisonType _sourceType;
		private ComparisonType _targetType;

		/// <summary>
		/// Used twice: once to collect NullDataDbTable keys and once to build the data storage.
		/// </summary>
		private IEnumerable<Pair> _comparisonResult;

		private IList<IRevisionItem> _revisionItems;
		/// <summary>
		/// True means data flows from the source type to the target type; false reverses it, which
		/// swaps the providers and picks the strategy for the source type.
		/// </summary>
		private bool _synchronizeData;

		public Synchronization(ISourceControlModel sourceControlModel, ISourceControlOperationArguments arguments) : base(sourceControlModel, arguments)
		{

		}
		public ComparisonType GetTargetType()
		{
			return _targetType;
		}
		public void SetTargetType(ComparisonType value)
		{
			_targetType = value;
		}
		public ComparisonType GetSourceType()
		{
			return _sourceType;
		}
		public void SetSourceType(ComparisonType value)
		{
			_sourceType = value;
		}
		public IEnumerable<Pair> GetComparisonResult()
		{
			return _comparisonResult;
		}
		public void SetComparisonResult(IEnumerable<Pair> value)
		{
			_comparisonResult = value;
		}
		public IList<IRevisionItem> GetRevisionItems()
		{
			return _revisionItems;
		}
		private void SetRevisionItems(IList<IRevisionItem> value)
		{
			_revisionItems = value;
		}
		public bool GetSynchronizeData()
		{
			return _synchronizeData;
		}
		public void SetSynchronizeData(bool value)
		{
			_synchronizeData = value;
		}
		/// <summary>
		/// Returns (from, to) in flow order. Example: source Database, target SourceFolder and flag
		/// false give (SourceFolder, Database), so Item2 is the side that receives data.
		/// </summary>
		private ValueTuple<ComparisonType, ComparisonType> GetTypesByDirection()
		{
			if (!GetSynchronizeData())
			{
				return new ValueTuple<ComparisonType, ComparisonType>(GetTargetType(), GetSourceType());
			}
			return new ValueTuple<ComparisonType, ComparisonType>(GetSourceType(), GetTargetType());
		}
		protected override async Task ExecuteProgramCode(CancellationToken cancellationToken)
		{
			var synchronization = CreateSynchronization(cancellationToken);
			IError error = null;

			// Errors, warnings and exceptions all become an Error and are told to throw. A later
			// report overwrites an earlier one, and other categories are left unhandled.
			EventHandler<ComparisonErrorEventArgs> errorOccurredHandler = (sender, e) =>
				{
					if (e.ErrorCategory == ErrorCategory.Error ||
					    e.ErrorCategory == ErrorCategory.Warning ||
					    e.ErrorCategory == ErrorCategory.Exception)
					{
						error = new Error(null, e.ErrorCategory, e.ErrorMessage);
						e.Action = ErrorAction.Throw;
						e.Handled = true;
					}
				};
			synchronization.ErrorOccurred += errorOccurredHandler;
			try
			{
				// Cancelling the token calls Cancel while Start runs on the thread pool; the
				// registration is disposed once the run ends.
				using (cancellationToken.Register(() => synchronization.Cancel()))
					await Task.Run(() => synchronization.Start(true));
			}
			finally
			{
				// The handler is removed even if Start throws, so this synchronization stops
				// writing into the captured error variable.
				synchronization.ErrorOccurred -= errorOccurredHandler;
			}
			if (error != null)
				Error = error;
		}
		/// <summary>
		/// Initialize receives the providers in declared order together with the direction flag.
		/// Only afterwards are they swapped when the flag is false, so the strategy's
		/// SourceProvider is always the side that data comes from.
		/// </summary>
		private IDataSynchronization CreateSynchronization(CancellationToken cancellationToken)
		{
			var sourceProvider = GetMetadataProvider(GetSourceType());
			var targetProvider = GetMetadataProvider(GetTargetType());

			var comparisonService = GetArguments().GetIoCContainer().Resolve<IComparisonService>();

			var synchronization = comparisonService.Container.Resolve<IDataSynchronization>();
			synchronization.SourceToTargetDirection = GetSynchronizeData();
			// Keys come from the same comparison result as the data storage and use the same
			// schema name converter that the wrapper uses in PreProcessObject, so the lookups
			// match.
			var nullDataTableKeys = GetNullDataTableKeys(GetComparisonResult());
			var dataStorage = CreateDataStorage(GetComparisonResult(), sourceProvider, targetProvider, cancellationToken);

			synchronization.Initialize(dataStorage, SourceControlModel.Options.DataComparisonOptions, sourceProvider, targetProvider);
			if (!GetSynchronizeData())
			{
				var tmpmp = targetProvider;
				targetProvider = sourceProvider;
				sourceProvider = tmpmp;
			}


			// The strategy is chosen for the receiving type: the target when the flag is true, the
			// source otherwise. Example: flag false with source Database picks the direct database
			// strategy while the providers are swapped.
			var synchronizationStrategy = CreateSynchronizationStrategy(GetSynchronizeData() ? GetTargetType() : GetSourceType(), nullDataTableKeys);
			synchronizationStrategy.SourceToTargetDirection = GetSynchronizeData();

			synchronizationStrategy.SourceSchema = sourceProvider.SchemaName;
			// Schema names are read after the swap, so they follow the data direction.
			synchronization.TargetSchema = synchronizationStrategy.TargetSchema = targetProvider.SchemaName;

			synchronizationStrategy.SourceProvider = sourceProvider;
			synchronizationStrategy.TargetProvider = targetProvider;
			synchronizationStrategy.Warnings = synchronization.Warnings;

			synchronization.SynchronizationStrategy = synchronizationStrategy;

			// Dependencies are attached only when data is written into the database. The strategy
			// is cast to IScriptSynchronizationStrategy, so it must implement that interface or an
			// InvalidCastException follows.
			if (GetTypesByDirection().Item2 == ComparisonType.Database)
			{
				synchronization.TargetDependencies = SourceControlModel.GetDependencies();
				((IScriptSynchronizationStrategy)synchronizationStrategy).TargetDependencies = SourceControlModel.GetDependencies();
			}
			return synchronization;
		}
		/// <summary>
		/// A database target gets the direct strategy with script-folder mode off, so null-data
		/// tables are emptied by a generated delete. Both folder types get the script-folder
		/// strategy with the mode on, so their data files are truncated. Any other type, such as
		/// None, throws ArgumentException.
		/// </summary>
		private IDataSynchronizationStrategy CreateSynchronizationStrategy(ComparisonType targetType, HashSet<string> nullDataTableKeys)
		{
			switch (targetType)
			{
				case ComparisonType.Database:
					{
						var dataSynchronizationStrategy = GetArguments().GetIoCContainer().Resolve<IComparisonService>().Container.Resolve<IDataSynchronizationStrategy>("DirectSynchronizationStrategy");

						return new DataSynchronizationStrategyWrapperSC(
							GetArguments().GetIoCContainer(),
							nullDataTableKeys,
							GetArguments().GetSchemaNameConverter(),
							false,
							dataSynchronizationStrategy);
					}
				case ComparisonType.SourceFolder:
				case ComparisonType.DatabaseFolder:
					{
						var dataSynchronizationStrategy = GetArguments().GetIoCContainer().Resolve<IComparisonService>().Container.Resolve<IDataSynchronizationStrategy>("ScriptFolderSynchronizationStrategy");

						return new DataSynchronizationStrategyWrapperSC(
							GetArguments().GetIoCContainer(),
							nullDataTableKeys,
							GetArguments().GetSchemaNameConverter(),
							true,
							dataSynchronizationStrategy);
					}

				default:
					throw new ArgumentException();
			}
		}
		/// <summary>
		/// Both folder kinds use the connection's server information and the linked database. They
		/// differ only in the path: the link's SourceFolderPath or the options' DatabaseFolderPath.
		/// </summary>
		private IMetadataProvider GetMetadataProvider(ComparisonType sourceType)
		{
			switch (sourceType)
			{
				case ComparisonType.Database:
					return ComparisonUtils.CreateDatabaseMetadataProvider(GetArguments().GetIoCContainer(), SourceControlModel.Link.GetConnection(), SourceControlModel.Link.Database);
				case ComparisonType.SourceFolder:
					return ComparisonUtils.CreateScriptFolderMetadataProvider(GetArguments().GetIoCContainer(), SourceControlModel.Link.SourceFolderPath, SourceControlModel.Link.GetConnection().ServerInformation, SourceControlModel.Link.Database);
				case ComparisonType.DatabaseFolder:
					return ComparisonUtils.CreateScriptFolderMetadataProvider(GetArguments().GetIoCContainer(), SourceControlModel.Options.DatabaseFolderPath, SourceControlModel.Link.GetConnection().ServerInformation, SourceControlModel.Link.Database);
				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// Looks at the receiving side: the target object when the flag is true, the source object
		/// otherwise. Pairs with no comparison object or a null side are skipped, and the set
		/// collapses duplicate keys.
		/// </summary>
		private HashSet<string> GetNullDataTableKeys(IEnumerable<Pair> comparisonResult)
		{
			var res = new HashSet<string>();
			foreach (var obj in comparisonResult)
			{
				var compObj = obj.GetComparisonObject();
				if (compObj != null)
				{
					var type = GetSynchronizeData() ? compObj.Target?.ObjectType : compObj.Source?.ObjectType;
					if (type == "NullDataDbTable")
						res.Add(ComparisonUtils.GetObjectKey(obj, GetArguments().GetSchemaNameConverter()));
				}
			}
			return res;
		}
		/// <summary>
		/// Maps a comparison type to the matching data object dictionary from the arguments; None
		/// and other values throw NotSupportedException.
		/// </summary>
		private IDictionary<string, IDbTable> DirectoryCheck(ComparisonType type)
		{
			switch (type)
			{
				case ComparisonType.Database:
					return GetArguments().DatabaseDataObjects;

				case ComparisonType.DatabaseFolder:
					return GetArguments().DatabaseFolderDataObjects;

				case ComparisonType.SourceFolder:
					return GetArguments().SourceFolderDataObjects;

				default:
					throw new NotSupportedException("TargetDataSourceType " + GetTargetType().ToString() + " is not supported");
			}
		}

		/// <summary>
		/// Decorates a resolved strategy so that tables whose key is in the null-data set are
		/// emptied in PreProcessObject. The DML generator is resolved lazily on first use, which
		/// happens only when script-folder mode is off.
		/// </summary>
		private class DataSynchronizationStrategyWrapperSC : DataSynchronizationStrategyWrapper, ISourceControlSynchronizationStrategy
		{
			HashSet<string> _nullDataTableKeys;
			ISchemaObjectNameConverter _schemaObjectNameConverter;
			bool _enableScriptFolderMode;
			Lazy<IDmlGenerator> _dmlGenerator;
			public DataSynchronizationStrategyWrapperSC(IIocContainer container, HashSet<string> nullDataTableKeys, ISchemaObjectNameConverter schemaObjectNameConverter, bool enableScriptFolderMode, IDataSynchronizationStrategy strategy) : base(strategy)
			{
				_nullDataTableKeys = nullDataTableKeys;
				_schemaObjectNameConverter = schemaObjectNameConverter;
				_enableScriptFolderMode = enableScriptFolderMode;

				_dmlGenerator = new Lazy<IDmlGenerator>(() => container.Resolve<IDmlGenerator>());
			}

			/// <summary>
			/// Forwarded from the wrapped strategy; null when that strategy does not implement
			/// ISourceControlSynchronizationStrategy.
			/// </summary>
			public IDictionary<string, int> FileActions
			{
				get { return (Strategy as ISourceControlSynchronizationStrategy)?.FileActions; }
			}

			public override void PreProcessObject(IComparisonObject comparisonObject)
			{
				// Base processing runs first, then the Target is emptied; the cast throws if
				// Target is not an IDbTable.
				base.PreProcessObject(comparisonObject);
				var objectKey = ComparisonUtils.GetObjectKey(comparisonObject, _schemaObjectNameConverter);
				if (_nullDataTableKeys.Contains(objectKey))
					ExecuteEmptyScript((IDbTable)comparisonObject.Target);
			}

			void ExecuteEmptyScript(IDbTable table)
			{
				// Script-folder mode leaves a zero-length data file in place and does nothing when
				// the file is absent.
				if (_enableScriptFolderMode)
				{
					var dataFilePath = ScriptFolderUtils.GetDataFile(table.ModelInfo.Location.Moniker);
					if (!string.IsNullOrEmpty(dataFilePath) && File.Exists(dataFilePath))
					{
						File.WriteAllText(dataFilePath, string.Empty);
					}
				}
				else
				{
					// A delete statement for the validated table name is generated with an empty
					// column list. It is handed to the wrapped strategy's script builder, so that
					// strategy must be an IScriptSynchronizationStrategy.
					var statment = _dmlGenerator.Value.GenerateDelete(new DmlParameters(_schemaObjectNameConverter.Validate(table.FullName, null)) { EnforceDeleteStatement = true }, Array.Empty<DmlColumnInfo>());
					((IScriptSynchronizationStrategy)this.Strategy).ScriptBuilder.ProcessCustomStatement(statment, 0);
				}
			}
		}
	}
}
