/*
 * Abstract base that forwards every member of three strategy interfaces to one wrapped
 * IDataSynchronizationStrategy. Subclasses change single steps by overriding the virtual members.
 * All state lives in the wrapped strategy: property setters write through to it, and event
 * handlers are attached to it. Members that belong only to IScriptSynchronizationStrategy are
 * reached by casting the wrapped instance. ScriptBuilder and TargetDependencies use a direct cast,
 * which throws InvalidCastException for a strategy without that interface. GenerateScriptHeader
 * uses an as-cast and silently does nothing in that case.
 */
using System;
using System.Collections.Generic;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Compare.Cache;
using Devart.SytaTor;
using Devart.ComponentModel;
using Devart.Shell;

namespace Devart.SytaTor.SourceControl
{
	public abstract class DataSynchronizationStrategyWrapper : IDataSynchronizationStrategy, ISynchronizationStrategy, IScriptSynchronizationStrategy
	{
		private IDataSynchronizationStrategy _strategy;

		public DataSynchronizationStrategyWrapper(IDataSynchronizationStrategy strategy)
		{
			// The strategy is checked before it is stored. Its setter is private, so a wrapper
			// keeps the same inner strategy for its whole life.
			Argument.VerifyNotNull(strategy, "strategy");

			Strategy = strategy;
		}

		protected IDataSynchronizationStrategy Strategy
		{
			get { return _strategy; }
			private set { _strategy = value; }
		}

		/// <summary>
		/// A value set here is stored on the wrapped strategy. Code that holds the inner strategy
		/// directly sees the same value.
		/// </summary>
		public virtual string Name
		{
			get { return Strategy.Name; }
			set { Strategy.Name = value; }
		}

		public virtual IMetadataProvider SourceProvider
		{
			get { return Strategy.SourceProvider; }
			set { Strategy.SourceProvider = value; }
		}

		public virtual IMetadataProvider TargetProvider
		{
			get { return Strategy.TargetProvider; }
			set { Strategy.TargetProvider = value; }
		}

		public virtual bool SourceToTargetDirection
		{
			get { return Strategy.SourceToTargetDirection; }
			set { Strategy.SourceToTargetDirection = value; }
		}

		public virtual IDataConnectionSupport SourceConnectionSupport
		{
			get { return Strategy.SourceConnectionSupport; }
			set { Strategy.SourceConnectionSupport = value; }
		}

		public virtual IDataConnectionSupport TargetConnectionSupport
		{
			get { return Strategy.TargetConnectionSupport; }
			set { Strategy.TargetConnectionSupport = value; }
		}

		public virtual IOptionGroup Options
		{
			get { return Strategy.Options; }
			set { Strategy.Options = value; }
		}

		/// <summary>
		/// This direct cast throws if the wrapped strategy does not implement
		/// IScriptSynchronizationStrategy.
		/// </summary>
		public virtual IScriptBuilder ScriptBuilder
		{
			get { return ((IScriptSynchronizationStrategy)Strategy).ScriptBuilder; }
		}

		/// <summary>
		/// Silent, CancelRequested and IgnoreAllErrors are read-only. They report the wrapped
		/// strategy's own state.
		/// </summary>
		public virtual bool Silent
		{
			get { return Strategy.Silent; }
		}

		public virtual string SourceSchema
		{
			get { return Strategy.SourceSchema; }
			set { Strategy.SourceSchema = value; }
		}

		public virtual string TargetSchema
		{
			get { return Strategy.TargetSchema; }
			set { Strategy.TargetSchema = value; }
		}

		/// <summary>
		/// Both the getter and the setter cast, so either one fails on a strategy without the
		/// script interface.
		/// </summary>
		public virtual IDictionary<IDbObject, IList<DependencyInfo>> TargetDependencies
		{
			get { return ((IScriptSynchronizationStrategy)Strategy).TargetDependencies; }
			set { ((IScriptSynchronizationStrategy)Strategy).TargetDependencies = value; }
		}

		public virtual bool CancelRequested
		{
			get { return Strategy.CancelRequested; }
		}

		public virtual bool IgnoreAllErrors
		{
			get { return Strategy.IgnoreAllErrors; }
		}

		public virtual string OperationStatus
		{
			get { return Strategy.OperationStatus; }
			set { Strategy.OperationStatus = value; }
		}

		/// <summary>
		/// Unlike the other properties, this one is not virtual, so subclasses cannot intercept
		/// warnings.
		/// </summary>
		public ISynchronizationWarnings Warnings
		{
			get { return Strategy.Warnings; }
			set { Strategy.Warnings = value; }
		}

		/// <summary>
		/// Handlers are attached to the wrapped strategy. The sender they receive is whatever that
		/// strategy passes when it raises the event, and removal must go through the same wrapper
		/// or the inner strategy.
		/// </summary>
		public event EventHandler<OutputMessageEventArgs> Output
		{
			add { Strategy.Output += value; }
			remove { Strategy.Output -= value; }
		}

		public event EventHandler<ProgressEventArgs> Progress
		{
			add { Strategy.Progress += value; }
			remove { Strategy.Progress -= value; }
		}

		public event EventHandler<ComparisonErrorEventArgs> Error
		{
			add { Strategy.Error += value; }
			remove { Strategy.Error -= value; }
		}

		/// <summary>
		/// The parameterless overload and the collection overload are forwarded separately.
		/// Overriding one leaves the other with the wrapped behaviour.
		/// </summary>
		public virtual void PreProcessObjects()
		{
			Strategy.PreProcessObjects();
		}

		public virtual void PostProcessObjects()
		{
			Strategy.PostProcessObjects();
		}

		public virtual void PreProcessObjects(ICollection<IDbTable> processingObjects)
		{
			Strategy.PreProcessObjects(processingObjects);
		}

		public virtual void PostProcessObjects(ICollection<IDbTable> processingObjects)
		{
			Strategy.PostProcessObjects(processingObjects);
		}

		/// <summary>
		/// SetSessionOptions and RestoreSessionOptions are forwarded independently. An override of
		/// one does not change the other.
		/// </summary>
		public virtual void SetSessionOptions()
		{
			Strategy.SetSessionOptions();
		}

		public virtual void RestoreSessionOptions()
		{
			Strategy.RestoreSessionOptions();
		}

		public virtual void PreProcessObject(IComparisonObject obj)
		{
			Strategy.PreProcessObject(obj);
		}

		public virtual void PostProcessObject(IComparisonObject obj)
		{
			Strategy.PostProcessObject(obj);
		}

		public virtual void Deinitialize()
		{
			Strategy.Deinitialize();
		}

		public virtual void Initialize(Devart.SytaTor.Compare.Cache.IDataSerializer serializer)
		{
			Strategy.Initialize(serializer);
		}

		public virtual void DisableObjects(string objectType, IDictionary<IDbTable, IList<IDbColumn>> tableKeyColumnsMap)
		{
			Strategy.DisableObjects(objectType, tableKeyColumnsMap);
		}

		public virtual void EnableObjects(string objectType, IDictionary<IDbTable, IList<IDbColumn>> tableKeyColumnsMap)
		{
			Strategy.EnableObjects(objectType, tableKeyColumnsMap);
		}

		/// <summary>
		/// The cache object returned comes straight from the wrapped strategy. The wrapper does not
		/// track it.
		/// </summary>
		public virtual IRecordsCache OpenCacheForReading(string cacheDirectory, Guid id)
		{
			return Strategy.OpenCacheForReading(cacheDirectory, id);
		}

		public virtual void OutputFinishMessage(bool cancelRequested, int processedCount, int errorCount)
		{
			Strategy.OutputFinishMessage(cancelRequested, processedCount, errorCount);
		}

		public virtual void ProcessAction(ScriptAction action, IOptionGroup options)
		{
			Strategy.ProcessAction(action, options);
		}

		public virtual void ProcessCustomAction(StatementType statementType)
		{
			Strategy.ProcessCustomAction(statementType);
		}

		public virtual void ProcessObjectsBeforeTransaction(ICollection<IDbTable> processingObjects)
		{
			Strategy.ProcessObjectsBeforeTransaction(processingObjects);
		}

		public virtual void ProcessDdlTriggers(string database, bool enable, IList<string> targetEnabledDdlTriggers, int targetDdlTriggersCount)
		{
			Strategy.ProcessDdlTriggers(database, enable, targetEnabledDdlTriggers, targetDdlTriggersCount);
		}

		public virtual void ProcessObjectsAfterTransaction(ICollection<IDbTable> tables)
		{
			Strategy.ProcessObjectsAfterTransaction(tables);
		}

		/// <summary>
		/// Insert, delete and update processing pass every selection argument through unchanged,
		/// including the recreate and update selections.
		/// </summary>
		public virtual void ProcessInserts(string targetName, IComparisonObject processingObject, IRecordsCache recordsCache, ISyncRecordsStorage selection, ISyncRecordsStorage recreateSelection)
		{
			Strategy.ProcessInserts(targetName, processingObject, recordsCache, selection, recreateSelection);
		}

		public virtual void ProcessDeletes(string targetName, IComparisonObject processingObject, IRecordsCache recordsCache, ISyncRecordsStorage selection, ISyncRecordsStorage updateSelection, ISyncRecordsStorage recreateSelection)
		{
			Strategy.ProcessDeletes(targetName, processingObject, recordsCache, selection, updateSelection, recreateSelection);
		}

		public virtual void ProcessUpdates(string targetName, IComparisonObject processingObject, IRecordsCache recordsCache, ISyncRecordsStorage selection)
		{
			Strategy.ProcessUpdates(targetName, processingObject, recordsCache, selection);
		}

		/// <summary>
		/// Cancellation is handled by the wrapped strategy. CancelRequested then reports its state.
		/// </summary>
		public virtual void Cancel()
		{
			Strategy.Cancel();
		}

		public virtual void GenerateScriptHeader(IProductInfo productInfo)
		{
			(Strategy as IScriptSynchronizationStrategy)?.GenerateScriptHeader(productInfo);
		}
	}
}
