using System.ComponentModel;

namespace Devart.SytaTor.SourceControl.Internal
{
  /// <summary>
  /// While updates are suspended, only the most recent change event is kept. Earlier ones are
  /// dropped, so listeners get at most one event per flush. For example, three edits inside
  /// BeginUpdate and EndUpdate raise a single event with the third edit's arguments.
  /// </summary>
  internal class SuspendableBindingList<T> : BindingList<T>
  {
    private int updateCount;
    private ListChangedEventArgs pendingChange;

    public void BeginUpdate() => ++this.updateCount;

    public void EndUpdate()
    {
      --this.updateCount;
      // With no change during the update, EndUpdate raises nothing.
      if (this.pendingChange == null)
        return;
      ListChangedEventArgs e = this.pendingChange;
      this.pendingChange = null;
      // The pending change goes back through OnListChanged, so it is raised only once updateCount
      // is back to zero and is held again otherwise.
      this.OnListChanged(e);
    }

    protected override void OnListChanged(ListChangedEventArgs e)
    {
      if (this.updateCount == 0)
      {
        base.OnListChanged(e);
      }
      else
      {
        // Each new change replaces the previous pending one.
        this.pendingChange = e;
      }
    }
  }
}
