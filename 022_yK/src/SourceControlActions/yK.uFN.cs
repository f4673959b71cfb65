using Devart.SytaTor.SourceControl;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;

namespace SourceControlActions
{
	/// <summary>
	/// Base for the messages that carry an item list.
	/// </summary>
	internal abstract class uFN : OperationParameters
	{
		public IEnumerable<ComparisonObjectTreeNode> BFH()
		{
			return items;
		}

		protected void pFW(IEnumerable<ComparisonObjectTreeNode> value)
		{
			items = value;
		}

		private IEnumerable<ComparisonObjectTreeNode> items;
	}
}
