/*
 * Extends the grid's currency data controller with a per-handle cache of row wrappers, and plugs
 * in custom group rows and row keepers. GetDataRowInfoByHandle grows the cache on demand and
 * creates a wrapper the first time a handle is asked for. OnRefresh empties the cache before the
 * base refresh rebuilds the rows, so wrappers made for the old rows are not handed out again.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data;
using DevExpress.Data.Helpers;
using Devart.Windows.Forms.Data.Helpers;

namespace Devart.Windows.Forms.Data
{

  public class DCurrencyDataController : CurrencyDataController
  {

    private List<DDataRowInfo> RowInfos;

    internal bool _IsRefreshInProgress => IsRefreshInProgress;

    /// <summary>
    /// While a refresh rebuilds the rows, a view takes row handles as given instead of checking them against
    /// rows that are not there yet.
    /// </summary>
    internal bool IsRowHandleCheckDisabled() => _IsRefreshInProgress;

    public DDataRowInfo GetDataRowInfoByHandle(int rowHandle)
    {
      if (RowInfos is null)
      {
        RowInfos = new List<DDataRowInfo>(ListSource?.Count ?? 0);
      }

      if (rowHandle >= RowInfos.Count)
      {
        // Pads with nulls up to and including rowHandle. For example, with Count 3 and rowHandle
        // 5, three nulls are added so that index 5 exists. A negative handle fails on the indexer
        // below.
        RowInfos.AddRange(Enumerable.Repeat<DDataRowInfo>(null, rowHandle + 1 - RowInfos.Count));

        for (var i = RowInfos.Count; i < rowHandle + 1; i++)
        {
          RowInfos.Add(null);
        }
      }

      // Creates the wrapper lazily and stores it, so repeated calls for one handle return the same
      // instance until the next refresh.
      return RowInfos[rowHandle] ?? (RowInfos[rowHandle] = new DDataRowInfo(this, rowHandle));
    }

    /// <summary>
    /// Rows are kept across a refresh by combining the expanded-group keeper with the custom
    /// selection-and-current keeper.
    /// </summary>
    protected override IClassicRowKeeper CreateControllerRowsKeeperCore()
      => RowKeeperFactory.CreateRowKeeper<DCurrencyDataController>(this,
        new ExpandedGroupKeeper(this),
        new DSelectionAndCurrentKeeper(this));

    protected override GroupRowInfoCollection CreateGroupRowInfoCollection() =>
      new DDataControllerGroupRowInfoCollection(this);

    protected override void OnRefresh(bool useRowsKeeper)
    {
      // Runs before the base refresh because each wrapper captured its row's data when it was
      // built.
      RowInfos?.Clear();
      base.OnRefresh(useRowsKeeper);
    }

  }

}
