/*
 * Holds the two top-level tree nodes, a cover page and a servers page, and exposes the servers
 * page's children as the list of servers.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Devart.SytaTor.Documenter.ViewModel
{
	public class TreeViewModel
	{
		private TreeNodeViewModel m_coverPage;
		private TreeNodeViewModel m_serversPage;

		public TreeNodeViewModel CoverPage
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return m_coverPage;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				m_coverPage = value;
			}
		}

		public TreeNodeViewModel ServersPage
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return m_serversPage;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				m_serversPage = value;
			}
		}

		public IEnumerable<TreeNodeViewModel> Servers
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Returns the servers page's list itself, which is null if that node was created
				// without hasChild; it throws if ServersPage is unset.
				return ServersPage.Nodes;
			}
		}
	}
}
