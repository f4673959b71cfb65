namespace kB4N;

using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;
using dBL0;
using Devart.Shell;
using oBnE;
using WBqU;

/// <summary>
/// Routes repository refreshes and database commits to their own synchronizers; single-object
/// compare and sync, and the override taking a database comparison, throw NotSupportedException.
/// </summary>
internal class YBha : yK.QueuedOperationsManager
{
    private readonly pBhg refreshSynchronizer;
    private readonly lBl3 commitSynchronizer;

    public YBha(Devart.Shell.IIocContainer iocContainer, nBnL parent)
        : base(iocContainer, parent)
    {
        // Each operation is registered with a handler type and a number: 2 for Compare and
        // RefreshRepository, 1 for the rest.
        this.EBHf().NBh6().xB0S(gBT8.Compare, typeof(cBKe), 2);
        this.EBHf().NBh6().xB0S(gBT8.Synchronize, typeof(zBKH), 1);
        this.EBHf().NBh6().xB0S(gBT8.SynchronizeData, typeof(MBp6), 1);
        this.EBHf().NBh6().xB0S(gBT8.RefreshRepository, typeof(eBp2), 2);
        this.EBHf().NBh6().xB0S(gBT8.Checkin, typeof(JB06), 1);
        this.EBHf().NBh6().xB0S(gBT8.Revert, typeof(SBp3), 1);
        this.EBHf().NBh6().xB0S(gBT8.Dummy, typeof(QB0k), 1);
        this.EBHf().NBh6().xB0S(gBT8.Checkout, typeof(fBK7), 1);
        this.EBHf().NBh6().xB0S(gBT8.OneWayCompare, typeof(VBl8), 1);
        this.EBHf().NBh6().xB0S(gBT8.OneWayCompareStaticData, typeof(YBlz), 1);
        // Both synchronizers are built after the registrations above, with the same container and
        // parent objects.
        this.refreshSynchronizer = new pBhg(this.xBHC(), this.EBHf());
        this.commitSynchronizer = new lBl3(this.xBHC(), this.EBHf());
    }

    protected override Task qEQ1(zBL7 dbComparison)
    {
        throw new NotSupportedException();
    }

    protected override Task oEQa(zBL7 mappings)
    {
        return this.refreshSynchronizer.lB03(mappings, new nBHt(jBTR.Refresh, nBTU.None, nBTU.None));
    }

    protected override Task rEQX(zBL7 mappings)
    {
        // A commit runs from the database to the source folder, whereas a refresh names no side.
        return this.commitSynchronizer.lB03(mappings, new nBHt(jBTR.Commit, nBTU.Database, nBTU.SourceFolder));
    }

    protected override void rEQC(IEnumerable<pB4P> compareObjectTasks)
    {
        throw new NotSupportedException();
    }

    protected override void YEQd(IEnumerable<pB4P> syncObjectTasks)
    {
        throw new NotSupportedException();
    }
}
