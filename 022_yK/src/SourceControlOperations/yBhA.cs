/*
 * A queued source-control operations manager that handles only refresh and commit. Its constructor
 * maps each task type to a task class in the server repository, then builds one synchronizer for
 * refresh and one for commit. The refresh and commit overrides forward their parameters to those
 * synchronizers with a fixed operation step. The other three overrides throw
 * NotSupportedException.
 */
namespace SourceControlOperations;

using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;
using dBL0;
using Devart.Shell;
using oBnE;
using WBqU;

internal class YBha : SourceControlActions.QueuedOperationsManager
{
    private readonly pBhg refreshSynchronizer;
    private readonly lBl3 commitSynchronizer;

    public YBha(Devart.Shell.IIocContainer iocContainer, LinkWizardModel parent)
        : base(iocContainer, parent)
    {
        // Each call maps a task type to the class that carries it out; the numeric third argument
        // is 2 for compare and refresh and 1 for the rest.
        this.EBHf().ServerRepository.Register(SourceControlTaskType.Compare, typeof(CompareTask), 2);
        this.EBHf().ServerRepository.Register(SourceControlTaskType.Synchronize, typeof(zBKH), 1);
        this.EBHf().ServerRepository.Register(SourceControlTaskType.SynchronizeData, typeof(MBp6), 1);
        this.EBHf().ServerRepository.Register(SourceControlTaskType.RefreshRepository, typeof(eBp2), 2);
        this.EBHf().ServerRepository.Register(SourceControlTaskType.Checkin, typeof(JB06), 1);
        this.EBHf().ServerRepository.Register(SourceControlTaskType.Revert, typeof(SBp3), 1);
        this.EBHf().ServerRepository.Register(SourceControlTaskType.Dummy, typeof(QB0k), 1);
        this.EBHf().ServerRepository.Register(SourceControlTaskType.Checkout, typeof(fBK7), 1);
        this.EBHf().ServerRepository.Register(SourceControlTaskType.OneWayCompare, typeof(VBl8), 1);
        this.EBHf().ServerRepository.Register(SourceControlTaskType.OneWayCompareStaticData, typeof(YBlz), 1);
        // Both synchronizers get the same two base-class objects and are created after the
        // registrations, so the repository they receive already holds every task type above.
        this.refreshSynchronizer = new pBhg(this.xBHC(), this.EBHf());
        this.commitSynchronizer = new lBl3(this.xBHC(), this.EBHf());
    }

    /// <summary>
    /// This manager does not support this operation, so callers get NotSupportedException.
    /// </summary>
    protected override Task qEQ1(SourceControlActions.OperationParameters dbComparison)
    {
        throw new NotSupportedException();
    }

    protected override Task oEQa(SourceControlActions.OperationParameters mappings)
    {
        // Refresh has no source or target, so both locations are None.
        return this.refreshSynchronizer.lB03(mappings, new SourceControlActions.OperationStep(SourceControlOperation.Refresh, SourceControlLocation.None, SourceControlLocation.None));
    }

    protected override Task rEQX(SourceControlActions.OperationParameters mappings)
    {
        // Commit always runs from the database to the source folder.
        return this.commitSynchronizer.lB03(mappings, new SourceControlActions.OperationStep(SourceControlOperation.Commit, SourceControlLocation.Database, SourceControlLocation.SourceFolder));
    }

    /// <summary>
    /// This throws before the given nodes are enumerated.
    /// </summary>
    protected override void rEQC(IEnumerable<ComparisonObjectTreeNode> compareObjectTasks)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// This throws without reading the given nodes, as the override above does.
    /// </summary>
    protected override void YEQd(IEnumerable<ComparisonObjectTreeNode> syncObjectTasks)
    {
        throw new NotSupportedException();
    }
}
