/*
 * Removes marked objects from the database's source control folder in three steps: it compares an
 * empty object set against the marked objects, synchronizes that result from Database to
 * DatabaseFolder, and then refreshes the repository. gEQM must run before LEQQ, because gEQM
 * assigns the three action fields that LEQQ passes to DBxd.
 */
namespace SourceControlOperations
{
  using System.Collections.Generic;
  using System.Threading.Tasks;

  using Devart.SytaTor;
  using Devart.SytaTor.Compare;
  using Devart.SytaTor.VersionControl;

  internal class fBl7 : TB0Z
  {
    /// <summary>
    /// Assigned only in gEQM, and only when at least one change is marked.
    /// </summary>
    private nBHt compareAction;
    private nBHt synchronizeAction;
    private nBHt refreshAction;

    public fBl7(nBnL data, oBhj options)
      : base(data, options)
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override jBTR JEMi()
    {
      return jBTR.CleanDf;
    }

    protected override void gEQM(System.Collections.Generic.List<ABTz> actions)
    {
      if (HasMarkedChanges())
      {
        this.compareAction = new nBHt(gBT8.Compare, nBTU.Database, nBTU.DatabaseFolder, HB01());
        synchronizeAction = new nBHt(gBT8.Synchronize, nBTU.Database, nBTU.DatabaseFolder, HB01());
        refreshAction = new nBHt(gBT8.RefreshRepository, nBTU.DatabaseFolder, nBTU.None, HB01());

        actions.Add(this.compareAction);
        actions.Add(synchronizeAction);
        actions.Add(refreshAction);
      }
    }

    protected override async System.Threading.Tasks.Task LEQQ(zBL7 actionParams)
    {
      if (HasMarkedChanges())
      {
        // Passes an empty list as the first object set and the marked objects as the second;
        // TakeMarkedObjects also removes those changes from gBnD as it collects them.
        var comparisonResult = await DBxd.zBx5(new List<Devart.SytaTor.IDbObject>(0), TakeMarkedObjects(), FB0m().NBh6(), actionParams.TBLe(), this.compareAction);

        await DBxd.WBxf(comparisonResult, nBTU.Database, nBTU.DatabaseFolder, FB0m().NBh6(), actionParams.TBLe(), this.synchronizeAction);

        await DBxd.dBxr(nBTU.DatabaseFolder, FB0m().NBh6(), actionParams.TBLe(), refreshAction);
      }
    }

    private bool HasMarkedChanges()
    {
      for (int index = 0; index < SourceControlModel.gBnD().Count; index++)
      {
        if (SourceControlModel.gBnD()[index].OB4T())
          return true;
      }

      return false;
    }

    private IList<IDbObject> TakeMarkedObjects()
    {
      IList<IDbObject> objectList = new List<IDbObject>();
      for (int index = 0; index < SourceControlModel.gBnD().Count; index++)
      {
        var change = SourceControlModel.gBnD()[index];
        if (change.OB4T())
        {
          objectList.Add(change.eB4e());
          // Decrementing index makes the loop recheck the same slot, which now holds the next
          // change; with two marked changes at the front of the list, both are taken at index 0.
          SourceControlModel.gBnD().RemoveAt(index--);
        }
      }

      return objectList;
    }
  }
}
