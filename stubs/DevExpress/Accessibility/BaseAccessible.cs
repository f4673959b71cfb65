// Stand-in for DevExpress.Accessibility.BaseAccessible, IDXAccessible, BaseAccessibleObjectCore and AccStringId
// (DevExpress WinForms is not served): a tree of accessible elements built on Windows Forms AccessibleObject.
using System.Collections.Generic;
using System.Windows.Forms;

namespace DevExpress.Accessibility
{
	public interface IDXAccessible
	{
		AccessibleObject Accessible { get; }
	}

	public enum AccStringId
	{
		GridRowExpand,
		GridRowCollapse,
		GridFilterRow,
		GridNewItemRow
	}

	public class BaseAccessible : IDXAccessible
	{
		private readonly List<BaseAccessible> children = new List<BaseAccessible>();
		private AccessibleObject accessible;
		private bool childrenBuilt;

		public AccessibleObject Accessible => accessible ?? (accessible = CreateAccessibleObject());

		protected virtual AccessibleObject CreateAccessibleObject() => new BaseAccessibleObjectCore(this);

		public virtual string Name => null;

		public virtual string Value { get; set; }

		protected void AddChild(BaseAccessible child)
		{
			children.Add(child);
		}

		/// <summary>Children are (re)built on first request.</summary>
		protected virtual void OnChildrenCountChanged()
		{
		}

		public virtual int GetChildCount()
		{
			EnsureChildren();
			return children.Count;
		}

		public virtual AccessibleObject GetChild(int index)
		{
			EnsureChildren();
			return index >= 0 && index < children.Count ? children[index].Accessible : null;
		}

		private void EnsureChildren()
		{
			if (childrenBuilt)
				return;
			childrenBuilt = true;
			OnChildrenCountChanged();
		}

		/// <summary>
		/// Returns fixed English text, whereas DevExpress looks these strings up through its
		/// accessibility localizer. Any id not listed here gives the new item row text.
		/// </summary>
		protected string GetString(AccStringId id)
		{
			switch (id)
			{
				case AccStringId.GridRowExpand: return "Expand";
				case AccStringId.GridRowCollapse: return "Collapse";
				case AccStringId.GridFilterRow: return "Filter Row";
				default: return "New Item Row";
			}
		}
	}

	public class BaseAccessibleObjectCore : AccessibleObject
	{
		public BaseAccessibleObjectCore(IDXAccessible owner)
		{
			Owner = owner;
		}

		public IDXAccessible Owner { get; }

		public override string Name => (Owner as BaseAccessible)?.Name;

		public override string Value
		{
			get { return (Owner as BaseAccessible)?.Value; }
			set { if (Owner is BaseAccessible b) b.Value = value; }
		}

		public override int GetChildCount() => (Owner as BaseAccessible)?.GetChildCount() ?? 0;

		public override AccessibleObject GetChild(int index) => (Owner as BaseAccessible)?.GetChild(index);
	}
}
