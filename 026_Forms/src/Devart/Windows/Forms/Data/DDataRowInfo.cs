/*
 * Wraps one data row of DCurrencyDataController as a leaf selection element. It reads the row's
 * model object once, at construction, and finds its parent group through the controller on each
 * request. It has no children, so Count is zero and both the children and the enumeration are
 * empty.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Devart.ComponentModel.Data;

namespace Devart.Windows.Forms.Data
{

  public class DDataRowInfo : ISelectionElement
  {

    private readonly DCurrencyDataController _Controller;
    private readonly int _RowIndex;
    private readonly IModelObject _Data;

    public DDataRowInfo(DCurrencyDataController controller, int rowIndex)
    {
      _Controller = controller;
      _RowIndex = rowIndex;
      _Data = _Controller.GetRow(_RowIndex) as IModelObject;
    }

    public IModelObject Data => _Data;

    public ISelectionElement Parent
    {
      get
      {
        var parentRowIndex = _Controller.GetParentRowHandle(_RowIndex);
        // int.MinValue is taken to mean that there is no parent, so a row outside any group
        // returns null.
        if (parentRowIndex == int.MinValue)
          return null;
        return (DGroupRowInfo)_Controller.GroupInfo.GetGroupRowInfoByHandle(parentRowIndex);
      }
    }

    public int Count => 0;

    public IReadOnlyCollection<ISelectionElement> GetChildren(TraversalDepth depth = TraversalDepth.Current)
      => System.Array.Empty<ISelectionElement>();

    public IEnumerator<ISelectionElement> GetEnumerator() => Enumerable.Empty<ISelectionElement>().GetEnumerator();

    public override int GetHashCode() => _RowIndex;

    public override bool Equals(object obj)
    {
      if (obj == this)
        return true;
      // Equality needs both the same handle and the same captured data object. A wrapper whose
      // handle now points to a different object therefore does not match a new one. The hash uses
      // only the handle, so it stays consistent with this check.
      return obj is DDataRowInfo info
        && _RowIndex == info._RowIndex
        && Equals(Data, info.Data);
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

  }

}
