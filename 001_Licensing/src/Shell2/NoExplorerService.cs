using System.Collections.Generic;
using Devart.Shell;
using Devart.SytaTor;

namespace Shell2
{
	/// <summary>
	/// Stand-in for the Database Explorer of the studio that hosts the modules (a host's window, not rebuilt): this program
	/// shows no explorer, so there is no window, no selection and no current connection; a connection's node is found
	/// collapsed and holds no nodes, so nothing under it is refreshed.
	/// </summary>
	internal sealed class NoExplorerService : IExplorerService, IHierarchyWindow, IHierarchy
	{
		public IToolWindow Window
		{
			get { return null; }
		}

		public IHierarchyWindow HierarchyWindow
		{
			get { return this; }
		}

		public IDataConnection CurrentConnection
		{
			get { return null; }
		}

		public IList<INode> SelectedNodes
		{
			get { return new INode[0]; }
		}

		public IHierarchy GetHierarchy(IDataConnectionSupport connectionSupport)
		{
			return this;
		}

		public void SelectNode(INode node, bool ensureVisible)
		{
		}

		public INode FindNode(object nodeObject)
		{
			return new Node(nodeObject, this);
		}

		public bool DeleteObject(IDbObject dbObject, bool confirm)
		{
			return false;
		}

		public INode ExpandPath(string[] path, bool refresh, bool expandLast, bool createNodes)
		{
			return null;
		}

		public IEnumerable<INode> GetChildren(INode parent)
		{
			return new INode[0];
		}

		public void UpdateNodeStatus(INode node)
		{
		}

		private sealed class Node : INode
		{
			public Node(object nodeObject, IHierarchy hierarchy)
			{
				NodeObject = nodeObject;
				ParentHierarchy = hierarchy;
				NestedHierarchy = hierarchy;
			}

			public INode ParentNode
			{
				get { return null; }
			}

			public object NodeObject { get; }

			public IHierarchy ParentHierarchy { get; }

			public bool IsExpanded
			{
				get { return false; }
			}

			public string DisplayText
			{
				get { return NodeObject?.ToString(); }
			}

			public IHierarchy NestedHierarchy { get; }

			public string ToolTip
			{
				get { return null; }
			}
		}
	}
}
