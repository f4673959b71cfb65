/*
 * Adapts the library's direct data synchronization strategy for MySQL data generation. It wraps
 * one inner DataDirectSynchronizationStrategy and forwards nearly every member to it, cast to
 * whichever base type declares that member. The constructor takes the inner strategy from the
 * comparison service's container, not from the container passed in. Event handlers are mirrored:
 * each is kept in a local delegate field and also attached to the inner strategy. Of the record
 * operations only inserts are forwarded; deletes, updates and script actions throw
 * NotSupportedException.
 */
using Devart.ComponentModel;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Compare.Cache;
using Devart.SytaTor.Compare.Data.Synchronization.Strategies;
using Devart.SytaTor.DbObjects;
using Devart.Shell;
using System;
using System.Collections.Generic;

namespace MySqlDataGeneration;

internal class MySqlDataDirectSynchronizationStrategy : IDataDirectSynchronizationStrategy, IDataSynchronizationStrategy, ISynchronizationStrategy, IScriptSynchronizationStrategy
{
    /// <summary>
    /// Assigned once in the constructor; every forwarding member reads it.
    /// </summary>
    private readonly DataDirectSynchronizationStrategy strategy;

    /// <summary>
    /// Set by Initialize, which also passes the same instance to the inner strategy.
    /// </summary>
    private Devart.SytaTor.Compare.Cache.IDataSerializer serializer;

    /// <summary>
    /// Local copies of subscribed handlers; the event accessors below change these fields and the
    /// inner strategy's subscriptions together.
    /// </summary>
    private System.EventHandler<OutputMessageEventArgs> output;

    private System.EventHandler<Devart.SytaTor.ProgressEventArgs> progress;

    private System.EventHandler<ComparisonErrorEventArgs> error;

    private Devart.SytaTor.IMetadataProvider sourceProvider;

    private Devart.SytaTor.IMetadataProvider targetProvider;

    /// <summary>
    /// Adding a handler attaches it both here and on the inner strategy, so messages raised by the
    /// inner strategy reach the subscriber directly. Removing detaches it from both, and only takes
    /// effect for a delegate equal to one that was added.
    /// </summary>
    public event System.EventHandler<OutputMessageEventArgs> Output
    {
        add
        {
            output += value;
            ((DataSynchronizationStrategy)strategy).Output += value;
        }
        remove
        {
            output -= value;
            ((DataSynchronizationStrategy)strategy).Output -= value;
        }
    }

    /// <summary>
    /// Progress and Error follow the same pattern as Output.
    /// </summary>
    public event System.EventHandler<Devart.SytaTor.ProgressEventArgs> Progress
    {
        add
        {
            progress += value;
            ((CommonSynchronizationStrategy)strategy).Progress += value;
        }
        remove
        {
            progress -= value;
            ((CommonSynchronizationStrategy)strategy).Progress -= value;
        }
    }

    public event System.EventHandler<ComparisonErrorEventArgs> Error
    {
        add
        {
            error += value;
            ((CommonSynchronizationStrategy)strategy).Error += value;
        }
        remove
        {
            error -= value;
            ((CommonSynchronizationStrategy)strategy).Error -= value;
        }
    }

    /// <summary>
    /// Connection settings live only on the inner strategy; a value set here is the one the inner
    /// strategy uses.
    /// </summary>
    public Devart.SytaTor.IDataConnectionSupport SourceConnectionSupport
    {
        get
        {
            return ((DataSynchronizationStrategy)strategy).SourceConnectionSupport;
        }
        set
        {
            ((DataSynchronizationStrategy)strategy).SourceConnectionSupport = value;
        }
    }

    public Devart.SytaTor.IDataConnectionSupport TargetConnectionSupport
    {
        get
        {
            return ((DataSynchronizationStrategy)strategy).TargetConnectionSupport;
        }
        set
        {
            ((DataSynchronizationStrategy)strategy).TargetConnectionSupport = value;
        }
    }

    public string Name
    {
        get
        {
            return ((DataSynchronizationStrategy)strategy).Name;
        }
        set
        {
            ((DataSynchronizationStrategy)strategy).Name = value;
        }
    }

    public string SourceSchema
    {
        get
        {
            return ((DataSynchronizationStrategy)strategy).SourceSchema;
        }
        set
        {
            ((DataSynchronizationStrategy)strategy).SourceSchema = value;
        }
    }

    public string TargetSchema
    {
        get
        {
            return ((DataSynchronizationStrategy)strategy).TargetSchema;
        }
        set
        {
            ((DataSynchronizationStrategy)strategy).TargetSchema = value;
        }
    }

    /// <summary>
    /// Read-only pass-throughs: cancellation and error-tolerance state belong to the inner
    /// strategy.
    /// </summary>
    public bool CancelRequested => ((DataSynchronizationStrategy)strategy).CancelRequested;

    public bool IgnoreAllErrors => ((DataSynchronizationStrategy)strategy).IgnoreAllErrors;

    public string OperationStatus
    {
        get
        {
            return ((DataSynchronizationStrategy)strategy).OperationStatus;
        }
        set
        {
            ((DataSynchronizationStrategy)strategy).OperationStatus = value;
        }
    }

    public IOptionGroup Options
    {
        get
        {
            return ((CommonSynchronizationStrategy)strategy).Options;
        }
        set
        {
            ((CommonSynchronizationStrategy)strategy).Options = value;
        }
    }

    public bool Silent => ((CommonSynchronizationStrategy)strategy).Silent;

    public IScriptBuilder ScriptBuilder => ((DataScriptSynchronizationStrategy)strategy).ScriptBuilder;

    public bool SourceToTargetDirection
    {
        get
        {
            return ((DataSynchronizationStrategy)strategy).SourceToTargetDirection;
        }
        set
        {
            ((DataSynchronizationStrategy)strategy).SourceToTargetDirection = value;
        }
    }

    public IDictionary<IDbObject, IList<Devart.SytaTor.DependencyInfo>> TargetDependencies
    {
        get
        {
            return ((DataScriptSynchronizationStrategy)strategy).TargetDependencies;
        }
        set
        {
            ((DataScriptSynchronizationStrategy)strategy).TargetDependencies = value;
        }
    }

    /// <summary>
    /// Unlike the other properties, the providers are kept in this wrapper's own fields and are
    /// never handed to the inner strategy.
    /// </summary>
    public Devart.SytaTor.IMetadataProvider SourceProvider
    {
        get
        {
            return sourceProvider;
        }
        set
        {
            sourceProvider = value;
        }
    }

    public Devart.SytaTor.IMetadataProvider TargetProvider
    {
        get
        {
            return targetProvider;
        }
        set
        {
            targetProvider = value;
        }
    }

    public ISynchronizationWarnings Warnings
    {
        get
        {
            return ((CommonSynchronizationStrategy)strategy).Warnings;
        }
        set
        {
            ((CommonSynchronizationStrategy)strategy).Warnings = value;
        }
    }

    /// <summary>
    /// Rejects a null container, resolves IComparisonService from it, and takes the inner strategy
    /// from that service's own container. The container passed in is not kept.
    /// </summary>
    public MySqlDataDirectSynchronizationStrategy(IIocContainer c)
    {
        Argument.VerifyNotNull(c, "container");
        IIocContainer container = c.Resolve<IComparisonService>().Container;
        strategy = container.Resolve<DataDirectSynchronizationStrategy>();
    }

    public void PreProcessObjects()
    {
        ((DataSynchronizationStrategy)strategy).PreProcessObjects();
    }

    public void PostProcessObjects()
    {
        ((DataSynchronizationStrategy)strategy).PostProcessObjects();
    }

    public void PreProcessObjects(ICollection<IDbTable> tables)
    {
        ((DataSynchronizationStrategy)strategy).PreProcessObjects(tables);
    }

    public void PostProcessObjects(ICollection<IDbTable> tables)
    {
        ((DataSynchronizationStrategy)strategy).PostProcessObjects(tables);
    }

    public void PreProcessObject(IComparisonObject table)
    {
        ((DataSynchronizationStrategy)strategy).PreProcessObject(table);
    }

    public void PostProcessObject(IComparisonObject table)
    {
        ((DataSynchronizationStrategy)strategy).PostProcessObject(table);
    }

    /// <summary>
    /// Drops the locally kept progress and error handlers before the inner strategy deinitializes;
    /// Output handlers are left in place here.
    /// </summary>
    public void Deinitialize()
    {
        progress = null;
        error = null;
        ((DataSynchronizationStrategy)strategy).Deinitialize();
    }

    public void Initialize(IDataSerializer serializerProvider)
    {
        serializer = serializerProvider;
        ((DataSynchronizationStrategy)strategy).Initialize(serializerProvider);
    }

    public void DisableObjects(string action, IDictionary<IDbTable, IList<IDbColumn>> columns)
    {
        ((DataSynchronizationStrategy)strategy).DisableObjects(action, columns);
    }

    public void EnableObjects(string action, IDictionary<IDbTable, IList<IDbColumn>> columns)
    {
        ((DataSynchronizationStrategy)strategy).EnableObjects(action, columns);
    }

    /// <summary>
    /// The returned IRecordsCache is the kind of object ProcessInserts takes as its cache argument.
    /// </summary>
    public IRecordsCache OpenCacheForReading(string action, System.Guid comparisonId)
    {
        return ((DataSynchronizationStrategy)strategy).OpenCacheForReading(action, comparisonId);
    }

    public void OutputFinishMessage(bool hasErrors, int successObjects, int failedObjects)
    {
        ((DataSynchronizationStrategy)strategy).OutputFinishMessage(hasErrors, successObjects, failedObjects);
    }

    public void ProcessCustomAction(StatementType statementType)
    {
        ((CommonSynchronizationStrategy)strategy).ProcessCustomAction(statementType);
    }

    public void ProcessObjectsBeforeTransaction(ICollection<IDbTable> tables)
    {
        ((DataSynchronizationStrategy)strategy).ProcessObjectsBeforeTransaction(tables);
    }

    public void ProcessObjectsAfterTransaction(ICollection<IDbTable> tables)
    {
        ((DataSynchronizationStrategy)strategy).ProcessObjectsAfterTransaction(tables);
    }

    public void ProcessDdlTriggers(string action, bool disabled, IList<string> triggerNames, int timeout)
    {
        ((DataSynchronizationStrategy)strategy).ProcessDdlTriggers(action, disabled, triggerNames, timeout);
    }

    /// <summary>
    /// The only record operation passed through; all storage arguments reach the inner strategy
    /// unchanged.
    /// </summary>
    public void ProcessInserts(string action, IComparisonObject operation, IRecordsCache cache, ISyncRecordsStorage overwritten, ISyncRecordsStorage merged)
    {
        ((DataSynchronizationStrategy)strategy).ProcessInserts(action, operation, cache, overwritten, merged);
    }

    /// <summary>
    /// Deletes are not offered by this strategy: every call throws NotSupportedException, whatever
    /// its arguments.
    /// </summary>
    public void ProcessDeletes(string action, IComparisonObject operation, IRecordsCache cache, ISyncRecordsStorage overwritten, ISyncRecordsStorage merged, ISyncRecordsStorage deletedOnlyAtTarget)
    {
        throw new System.NotSupportedException();
    }

    /// <summary>
    /// Updates are rejected the same way.
    /// </summary>
    public void ProcessUpdates(string action, IComparisonObject operation, IRecordsCache cache, ISyncRecordsStorage merged)
    {
        throw new System.NotSupportedException();
    }

    /// <summary>
    /// Session state is owned by the inner strategy, which these two calls set and restore.
    /// </summary>
    public void SetSessionOptions()
    {
        ((CommonSynchronizationStrategy)strategy).SetSessionOptions();
    }

    public void RestoreSessionOptions()
    {
        ((CommonSynchronizationStrategy)strategy).RestoreSessionOptions();
    }

    public void Cancel()
    {
        ((CommonSynchronizationStrategy)strategy).Cancel();
    }

    public void GenerateScriptHeader(IProductInfo productInfo)
    {
        ((DataScriptSynchronizationStrategy)strategy).GenerateScriptHeader(productInfo);
    }

    /// <summary>
    /// Script actions are rejected even though ScriptBuilder and GenerateScriptHeader are
    /// forwarded.
    /// </summary>
    public void ProcessAction(ScriptAction action, IOptionGroup level)
    {
        throw new System.NotSupportedException();
    }
}
