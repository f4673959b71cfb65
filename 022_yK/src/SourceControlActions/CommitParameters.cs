/*
 * Parameter objects for the engine actions. Each one stores, through SetItems, the item list the
 * action works on; commit adds a message, and dependencies add schema comparison objects. Values
 * are stored as given, with no copy or check.
 */
using Devart.SytaTor.SourceControl;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using Devart.SytaTor.Compare;

namespace SourceControlActions
{
	/// <summary>
	/// Item list with an extra message.
	/// </summary>
	internal class CommitParameters : ItemListParameters
	{
		public CommitParameters(IEnumerable<ComparisonObjectTreeNode> items, string message)
		{
			SetItems(items);
			SetMessage(message);
		}

		public string GetMessage()
		{
			return message;
		}

		private void SetMessage(string value)
		{
			message = value;
		}

		private string message;
	}
	
	/// <summary>
	/// Undo, get latest and WFV each carry only their items.
	/// </summary>
	internal class UndoParameters : ItemListParameters
	{
		public UndoParameters(IEnumerable<ComparisonObjectTreeNode> items)
		{
			SetItems(items);
		}
	}
	
	internal class GetLatestParameters : ItemListParameters
	{
		public GetLatestParameters(IEnumerable<ComparisonObjectTreeNode> items)
		{
			SetItems(items);
		}
	}

	/// <summary>
	/// Refresh takes no item list, only what OperationParameters itself holds.
	/// </summary>
	internal class RefreshParameters : OperationParameters
	{
	}
	
	internal class WFV : ItemListParameters
	{
		public WFV(IEnumerable<ComparisonObjectTreeNode> items)
		{
			SetItems(items);
		}
	}

	/// <summary>
	/// Item list paired with schema comparison objects.
	/// </summary>
	internal class DependenciesParameters : ItemListParameters
	{
		public DependenciesParameters(IEnumerable<ComparisonObjectTreeNode> items, ICollection<ISchemaComparisonObject> comparisonObjects)
		{
			SetItems(items);
			// The collection is kept by reference, so later changes to it show through
			// GetComparisonObjects.
			SetComparisonObjects(comparisonObjects);
		}

		public ICollection<ISchemaComparisonObject> GetComparisonObjects()
		{
			return comparisonObjects;
		}

		private void SetComparisonObjects(ICollection<ISchemaComparisonObject> value)
		{
			comparisonObjects = value;
		}

		private ICollection<ISchemaComparisonObject> comparisonObjects;
	}
}
