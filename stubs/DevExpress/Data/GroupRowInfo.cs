// Stand-in for DevExpress.Data.GroupRowInfo, GroupRowInfoCollection and DataControllerGroupRowInfoCollection
// (DevExpress WinForms is not served): group rows by handle (group handles are negative: -1 for the first group).
// This stand-in does not group, so a controller's collection stays empty unless rows are added to it.
using System.Collections.Generic;

namespace DevExpress.Data
{
	public class GroupRowInfo
	{
		public GroupRowInfo(byte level, int childControllerRow, GroupRowInfo parentGroup)
		{
			Level = level;
			ChildControllerRow = childControllerRow;
			ParentGroup = parentGroup;
		}

		public byte Level { get; }

		/// <summary>The first data row of the group.</summary>
		public int ChildControllerRow { get; }

		public int ChildControllerRowCount { get; set; }

		public GroupRowInfo ParentGroup { get; }

		public object GroupValue { get; set; }

		public int Handle { get; internal set; }
	}

	public class GroupRowInfoCollection : List<GroupRowInfo>
	{
		public GroupRowInfo GetGroupRowInfoByHandle(int groupRowHandle)
		{
			int index = -groupRowHandle - 1;
			return index >= 0 && index < Count ? this[index] : null;
		}

		public new void Add(GroupRowInfo group)
		{
			base.Add(group);
			group.Handle = -Count;
		}

		/// <summary>Direct children: the nested groups one level down, or the data rows of a lowest group.</summary>
		public int GetChildCount(GroupRowInfo group) => GetChildren(group).Count;

		public int GetChildRow(GroupRowInfo group, int index) => GetChildren(group)[index];

		internal int GetParentGroupHandle(int rowHandle)
		{
			GroupRowInfo parent = null;
			foreach (GroupRowInfo group in this)
				if (rowHandle >= 0 && rowHandle >= group.ChildControllerRow && rowHandle < group.ChildControllerRow + group.ChildControllerRowCount
					&& (parent == null || group.Level > parent.Level))
					parent = group;
			return parent?.Handle ?? DataController.InvalidRow;
		}

		private List<int> GetChildren(GroupRowInfo group)
		{
			var children = new List<int>();
			foreach (GroupRowInfo child in this)
				if (child.ParentGroup == group)
					children.Add(child.Handle);
			if (children.Count == 0)
				for (int row = group.ChildControllerRow; row < group.ChildControllerRow + group.ChildControllerRowCount; row++)
					children.Add(row);
			return children;
		}
	}

	public class DataControllerGroupRowInfoCollection : GroupRowInfoCollection
	{
		public DataControllerGroupRowInfoCollection(DataController controller)
		{
			Controller = controller;
		}

		protected DataController Controller { get; }

		protected virtual GroupRowInfo CreateGroupRowInfo(byte level, int childControllerRow, GroupRowInfo parentGroupRow)
		{
			return new GroupRowInfo(level, childControllerRow, parentGroupRow);
		}

		/// <summary>Adds a group over the rows from childControllerRow on.</summary>
		public GroupRowInfo AddGroup(byte level, int childControllerRow, int rowCount, GroupRowInfo parentGroupRow, object groupValue)
		{
			GroupRowInfo group = CreateGroupRowInfo(level, childControllerRow, parentGroupRow);
			group.ChildControllerRowCount = rowCount;
			group.GroupValue = groupValue;
			Add(group);
			return group;
		}
	}
}
