using Devart.SytaTor.SourceControl;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;

namespace SourceControlActions
{
	/// <summary>
	/// Base for the messages that carry an item list.
	/// </summary>
	internal abstract class ItemListParameters : OperationParameters
	{
		public IEnumerable<ComparisonObjectTreeNode> GetItems()
		{
			return items;
		}

		protected void SetItems(IEnumerable<ComparisonObjectTreeNode> value)
		{
			items = value;
		}

		private IEnumerable<ComparisonObjectTreeNode> items;
	}
}
