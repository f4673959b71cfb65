/*
 * Carries a filter value to the handlers of a filter event and lets them report back the total and
 * the filtered item counts.
 */
using System;

namespace Devart.Windows.Forms.Data
{

  public sealed class ApplyFilterEventArgs : EventArgs
  {
    private readonly string _filterValue;
    private int _TotalCount;
    public ApplyFilterEventArgs(string filterValue)
    {
      _filterValue = filterValue;
    }

    public string FilterValue => _filterValue;

    public int TotalCount
    {
      get => _TotalCount;
      set => _TotalCount = value;
    }

    private int _FilteredCount;
    /// <summary>
    /// A handler sets this value; the class never computes it or checks it against TotalCount.
    /// </summary>
    public int FilteredCount
    {
      get => _FilteredCount;
      set => _FilteredCount = value;
    }
  }

}
