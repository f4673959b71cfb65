using System;
using System.Runtime.CompilerServices;
using Devart.Shell;

using Devart.SytaTor;
using Devart.SytaTor.SourceControl;

namespace SourceControlActions
{
	/// <summary>
	/// Refreshes the explorer node status of the linked database whenever a link is added or
	/// removed.
	/// </summary>
	internal class LinkTracker
	{
		public LinkTracker(SourceControlService sourceControlService)
		{
			sourceControlService.LinksChanged += this.OnLinksChanged;
		}

		private void OnLinksChanged(object sender, global::System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			global::Devart.SytaTor.SourceControl.IDatabaseToVersionControlLink databaseToVersionControlLink = this.GetChangedLink(e);
			if (databaseToVersionControlLink == null)
			{
				return;
			}
			IExplorerService explorerService = ServiceManager.Container.Resolve<IExplorerService>(global::System.Array.Empty<object>());
			foreach (IDataConnection dataConnection in ServiceManager.GetService<IDataConnectionService>().GetConnections())
			{
				// Every open connection with an equivalent login is checked, so several explorer
				// connections can be refreshed for one link.
				if (dataConnection.ConnectionSupport.LoginEquivalentTo(databaseToVersionControlLink.ConnectionModel, null))
				{
					INode node = explorerService.HierarchyWindow.FindNode(dataConnection);
					// Collapsed nodes are skipped; they get fresh status when expanded.
					if (node.IsExpanded)
					{
						this.UpdateDatabaseNodeStatus(node, databaseToVersionControlLink.Database);
					}
				}
			}
		}

		/// <summary>
		/// Only Add and Remove give a link, and only the first item is used. Replace, Move and
		/// Reset return null and are ignored.
		/// </summary>
		private global::Devart.SytaTor.SourceControl.IDatabaseToVersionControlLink GetChangedLink(global::System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			global::System.Collections.Specialized.NotifyCollectionChangedAction action = e.Action;
			global::Devart.SytaTor.SourceControl.IDatabaseToVersionControlLink result;
			switch (action)
			{
			case global::System.Collections.Specialized.NotifyCollectionChangedAction.Add:
				result = (global::Devart.SytaTor.SourceControl.IDatabaseToVersionControlLink)e.NewItems[0];
				break;
			case global::System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
				result = (global::Devart.SytaTor.SourceControl.IDatabaseToVersionControlLink)e.OldItems[0];
				break;
			default:
				result = null;
				break;
			}
			return result;
		}

		private void UpdateDatabaseNodeStatus(INode connectionNode, string database)
		{
			foreach (INode child in connectionNode.NestedHierarchy.GetChildren(null))
			{
				// Database names are matched case-insensitively, and only the first match is
				// updated.
				if (global::System.String.Compare(child.DisplayText, database, global::System.StringComparison.InvariantCultureIgnoreCase) == 0)
				{
					connectionNode.NestedHierarchy.UpdateNodeStatus(child);
					return;
				}
			}
		}
	}
}
