using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.SourceControl;
using Devart.SytaTor.VersionControl;
using Devart.SytaTor.DbObjects;
using Devart.Shell;
using static SourceControlActions.DataComparisonUtils;

namespace SourceControlOperations
{
	internal partial class DataSynchronizationOperation : SourceControlTask
	{
		public DataSynchronizationOperation(LinkWizardModel model, Devart.SytaTor.SourceControl.Committing.CommitContext context) : base(model, context)
		{
		}

		public SourceControlLocation TargetType { get; set; }

		public SourceControlLocation SourceType { get; set; }

		public IEnumerable<Devart.SytaTor.SourceControl.Databases.DbObjectComparisonTableDataModel> SelectedRows { get; set; }

		public IList<IRevisionItem> RevisionItems { get; private set; }

		public bool SourceToTarget { get; set; }

		/// <summary>
		/// Yields (side read, side written): when SourceToTarget is false the pair is swapped, so
		/// Item2 is always the side that receives data.
		/// </summary>
		private ValueTuple<SourceControlLocation, SourceControlLocation> Direction
		{
			get
			{
				if (!SourceToTarget)
				{
					return new ValueTuple<SourceControlLocation, SourceControlLocation>(TargetType, SourceType);
				}
				return new ValueTuple<SourceControlLocation, SourceControlLocation>(SourceType, TargetType);
			}
		}

		protected override Task ExecuteCoreAsync(CancellationToken cancellationToken) => NBpP(cancellationToken);

		private IDataSynchronization CreateDataSynchronization(CancellationToken cancellationToken)
		{
			IMetadataProvider textSynchronization = CreateMetadataProvider(SourceType);
			IMetadataProvider textSynchronization2 = CreateMetadataProvider(TargetType);
			IDataSynchronization value = IocContainerExtentions.Resolve<IComparisonService>(CommandContext.Container, Array.Empty<object>()).Container.Resolve<IDataSynchronization>();
			value.SourceToTargetDirection = SourceToTarget;
			// Keys of tables marked empty on the side being written, in the same form SourceControlActions.DataComparisonUtils.PBxA
			// produces in PreProcessObject; if the two formats differ, no table is cleared.
			HashSet<string> tableNamesWithReplaceValuesConfiguration = GetNullDataTableNames(SelectedRows);
			List<IComparisonObject> schemaComparisonObjects = cBpi(SelectedRows, textSynchronization, textSynchronization2, cancellationToken);
			// Initialize gets the providers in their declared source/target order, before any
			// swap.
			value.Initialize(schemaComparisonObjects, (IOptionGroup)SourceControlModel.Options.DataComparisonOptions, textSynchronization, textSynchronization2);
			// From here on textSynchronization is the side data comes from and
			// textSynchronization2 the side it goes to, whatever the direction.
			if (!SourceToTarget)
			{
				IMetadataProvider textSynchronization3 = textSynchronization2;
				textSynchronization2 = textSynchronization;
				textSynchronization = textSynchronization3;
			}
			IDataSynchronizationStrategy scriptSynchronizationStrategy;
			// The strategy kind follows the written side: a database gets direct synchronization,
			// either folder gets script-folder synchronization.
			scriptSynchronizationStrategy = CreateStrategy(SourceToTarget ? TargetType : SourceType, tableNamesWithReplaceValuesConfiguration);
			scriptSynchronizationStrategy.SourceToTargetDirection = SourceToTarget;
			scriptSynchronizationStrategy.SourceSchema = (textSynchronization.SchemaName);
			value.TargetSchema = (textSynchronization2.SchemaName);
			scriptSynchronizationStrategy.TargetSchema = (textSynchronization2.SchemaName);
			((ISynchronizationStrategy)scriptSynchronizationStrategy).SourceProvider = (textSynchronization);
			((ISynchronizationStrategy)scriptSynchronizationStrategy).TargetProvider = (textSynchronization2);
			((ISynchronizationStrategy)scriptSynchronizationStrategy).Warnings = (value.Warnings);
			value.SynchronizationStrategy = scriptSynchronizationStrategy;
			// Target dependencies are attached only when data is written into the database.
			if (Direction.Item2 == SourceControlLocation.Database)
			{
				value.TargetDependencies = SourceControlModel.GetNewObjectDependencies();
				((IScriptSynchronizationStrategy)scriptSynchronizationStrategy).TargetDependencies = SourceControlModel.GetNewObjectDependencies();
			}
			return value;
		}

		private IDataSynchronizationStrategy CreateStrategy(SourceControlLocation dataSourceType, HashSet<string> tablesToClear)
		{
			switch (dataSourceType)
			{
				case SourceControlLocation.Database:
					return new SourceControlDataSynchronizationStrategy(CommandContext.Container, tablesToClear, CommandContext.NameConverter, sourceFolders: false, IocContainerExtentions.Resolve<IComparisonService>(CommandContext.Container, Array.Empty<object>()).Container.Resolve<IDataSynchronizationStrategy>("DirectSynchronizationStrategy", Array.Empty<object>()));
				case SourceControlLocation.SourceFolder:
				case SourceControlLocation.DatabaseFolder:
					return new SourceControlDataSynchronizationStrategy(CommandContext.Container, tablesToClear, CommandContext.NameConverter, sourceFolders: true, IocContainerExtentions.Resolve<IComparisonService>(CommandContext.Container, Array.Empty<object>()).Container.Resolve<IDataSynchronizationStrategy>("ScriptFolderSynchronizationStrategy", Array.Empty<object>()));
			}
			// Only Database, SourceFolder and DatabaseFolder are handled; any other value,
			// including None, throws.
			throw new ArgumentException();
		}

		private IMetadataProvider CreateMetadataProvider(SourceControlLocation dataSourceType)
		{
			switch (dataSourceType)
			{
				case SourceControlLocation.Database:
					return SourceControlActions.DataComparisonUtils.kBxG(CommandContext.Container, SourceControlModel.Link.GetDataConnectionSupport(), SourceControlModel.Link.Database);
				case SourceControlLocation.SourceFolder:
					return SourceControlActions.DataComparisonUtils.MBxV(CommandContext.Container, SourceControlModel.Link.SourceFolderPath, SourceControlModel.Link.GetDataConnectionSupport().ServerInformation, SourceControlModel.Link.Database);
				case SourceControlLocation.DatabaseFolder:
					return SourceControlActions.DataComparisonUtils.MBxV(CommandContext.Container, SourceControlModel.Options.DatabaseFolderPath, SourceControlModel.Link.GetDataConnectionSupport().ServerInformation, SourceControlModel.Link.Database);
			}
			// Same three kinds as CreateStrategy; anything else throws.
			throw new ArgumentException();
		}

		private HashSet<string> GetNullDataTableNames(IEnumerable<Devart.SytaTor.SourceControl.Databases.DbObjectComparisonTableDataModel> selectedRows)
		{
			HashSet<string> hashSet = new HashSet<string>();
			foreach (var selectedRow in selectedRows)
			{
				// Rows without a comparison object are skipped; the marker is read from Target
				// when going source to target, otherwise from Source.
				if (selectedRow.jB4t() != null && (SourceToTarget ? selectedRow.jB4t().Target : selectedRow.jB4t().Source)?.ObjectType == "NullDataDbTable")
				{
					hashSet.Add(SourceControlActions.DataComparisonUtils.SBxT(selectedRow, CommandContext.NameConverter));
				}
			}
			return hashSet;
		}

		private IDictionary<string, IDbTable> GetTables(SourceControlLocation dataSourceType)
		{
			switch (dataSourceType)
			{
				case SourceControlLocation.Database:
					return rBKt().RBKm;
				case SourceControlLocation.DatabaseFolder:
					return rBKt().wBKY;
				case SourceControlLocation.SourceFolder:
					return rBKt().lBKQ;
				default:
					throw new NotSupportedException("TargetDataSourceType " + TargetType.ToString() + " is not supported");
			}
		}

		/// <summary>
		/// Wraps the resolved strategy and clears the data of each listed table before the inner
		/// strategy handles it.
		/// </summary>
		private class SourceControlDataSynchronizationStrategy : DataSynchronizationStrategyWrapper, ISourceControlSynchronizationStrategy
		{
			private HashSet<string> _tablesToClear;

			private ISchemaObjectNameConverter _nameConverter;

			private bool _sourceFolders;

			private Lazy<IDmlGenerator> _dmlGenerator;

			public SourceControlDataSynchronizationStrategy(IIocContainer container, HashSet<string> tablesToClear, ISchemaObjectNameConverter nameConverter, bool sourceFolders, IDataSynchronizationStrategy strategy) : base(strategy)
			{
				_tablesToClear = tablesToClear;
				_nameConverter = nameConverter;
				_sourceFolders = sourceFolders;
				// Resolved on first use, so no DML generator is requested unless a database table
				// is actually cleared.
				_dmlGenerator = new Lazy<IDmlGenerator>(delegate
				{
					return IocContainerExtentions.Resolve<IDmlGenerator>(container, Array.Empty<object>());
				});
			}

			/// <summary>
			/// Null when the wrapped strategy does not implement
			/// ISourceControlSynchronizationStrategy.
			/// </summary>
			public IDictionary<string, int> FileActions => (Strategy as ISourceControlSynchronizationStrategy)?.FileActions;

			public override void PreProcessObject(IComparisonObject obj)
			{
				base.PreProcessObject(obj);
				string key = SourceControlActions.DataComparisonUtils.PBxA(obj, _nameConverter);
				if (_tablesToClear.Contains(key))
				{
					// The cast throws if the target of a listed object is not a table.
					IDbTable dbTable = (IDbTable)obj.Target;
					ClearTableData(dbTable);
				}
			}

			private void ClearTableData(IDbTable table)
			{
				// Folder side: the data file is truncated to zero length, not deleted; no path or
				// a missing file means nothing happens.
				if (_sourceFolders)
				{
					string dataFile = ScriptFolderUtils.GetDataFile(table.ModelInfo.Location.Moniker);
					if (!string.IsNullOrEmpty(dataFile) && File.Exists(dataFile))
					{
						File.WriteAllText(dataFile, string.Empty);
					}
				}
				else
				{
					// Database side: a delete statement is added to the wrapped strategy's script,
					// so that strategy must implement IScriptSynchronizationStrategy or the cast
					// throws.
					var commandText = _dmlGenerator.Value.GenerateDelete(new DmlParameters(_nameConverter.Validate(table.FullName, null))
					{
						EnforceDeleteStatement = true
					}, Array.Empty<DmlColumnInfo>());
					((IScriptSynchronizationStrategy)Strategy).ScriptBuilder.ProcessCustomStatement(commandText, 0);
				}
			}
		}
	}
}
