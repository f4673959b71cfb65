/*
 * Represents a group row as a selection element whose children are its sub-groups and data rows.
 * It copies the level, first child row, parent and group value from a base group row. It then asks
 * the controller's group info for the child count and child handles on every call, so results
 * follow the current grouping. GetChildren returns only direct children for Current. For any other
 * depth it flattens depth-first, placing each sub-group before all of its descendants.
 */
using System.Collections;
using System.Collections.Generic;
using DevExpress.Data;
using Devart.ComponentModel;
using Devart.ComponentModel.Data;

namespace Devart.Windows.Forms.Data
{

  public class DGroupRowInfo : GroupRowInfo, ISelectionElement
  {
    private readonly DCurrencyDataController _Controller;

    public DGroupRowInfo(DCurrencyDataController controller, GroupRowInfo groupRowInfo)
      : base(groupRowInfo.Level, groupRowInfo.ChildControllerRow, groupRowInfo.ParentGroup)
    {
      _Controller = controller;
      // The base constructor takes only the level, child row and parent, so the group value is
      // copied separately.
      GroupValue = groupRowInfo.GroupValue;
    }

    public IModelObject Data => GroupValue as IModelObject;

    /// <summary>
    /// Only a DGroupRowInfo parent counts; a top-level group gets null.
    /// </summary>
    public ISelectionElement Parent => ParentGroup as DGroupRowInfo;

    public int Count => _Controller.GroupInfo.GetChildCount(this);

    public IReadOnlyCollection<ISelectionElement> GetChildren(TraversalDepth depth = TraversalDepth.Current)
    {
      if (depth == TraversalDepth.Current)
      {
        var arr = new ISelectionElement[Count];
        for (int i = 0; i < arr.Length; i++)
        {
          int rowIndex = _Controller.GroupInfo.GetChildRow(this, i);
          // Group handles resolve through the group info; data handles resolve through the
          // controller's wrapper cache.
          arr[i] = _Controller.IsGroupRowHandle(rowIndex)
            ? (ISelectionElement)_Controller.GroupInfo.GetGroupRowInfoByHandle(rowIndex)
            : _Controller.GetDataRowInfoByHandle(rowIndex);
        }
        return arr;
      }
      else
      {
        var count = Count;
        var res = new List<ISelectionElement>(count);
        for (int i = 0; i < count; i++)
        {
          int rowIndex = _Controller.GroupInfo.GetChildRow(this, i);
          if (_Controller.IsGroupRowHandle(rowIndex))
          {
            ISelectionElement groupRowInfo = (ISelectionElement)_Controller.GroupInfo.GetGroupRowInfoByHandle(rowIndex);
            res.Add(groupRowInfo);
            // The recursion keeps each sub-group's descendants right after it. For example, group
            // A holding sub-group B with rows 1 and 2 yields B, 1, 2.
            res.AddRange(groupRowInfo.GetChildren(TraversalDepth.Subsequent));
          }
          else
            res.Add(_Controller.GetDataRowInfoByHandle(rowIndex));
        }
        return res;
      }
    }

    public IEnumerator<ISelectionElement> GetEnumerator() => GetChildren().GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    public override int GetHashCode()
      => HashCodeBuilder.BuildHashCode(Level, GroupValue);

    /// <summary>
    /// Groups compare equal by level and value alone, so groups with the same value on one level
    /// match whatever their parent.
    /// </summary>
    public override bool Equals(object obj) =>
      obj is DGroupRowInfo info && Level == info.Level && Equals(GroupValue, info.GroupValue);
  }

}
