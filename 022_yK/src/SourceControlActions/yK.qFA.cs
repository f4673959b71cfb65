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
	internal class qFA : uFN
	{
		public qFA(IEnumerable<ComparisonObjectTreeNode> items, string message)
		{
			pFW(items);
			SetMessage(message);
		}

		public string eFS()
		{
			return message;
		}

		private void SetMessage(string value)
		{
			message = value;
		}

		private string message;
	}
	
	internal class SFZ : uFN
	{
		public SFZ(IEnumerable<ComparisonObjectTreeNode> items)
		{
			pFW(items);
		}
	}
	
	internal class QFu : uFN
	{
		public QFu(IEnumerable<ComparisonObjectTreeNode> items)
		{
			pFW(items);
		}
	}

	internal class XF4 : OperationParameters
	{
	}
	
	internal class WFV : uFN
	{
		public WFV(IEnumerable<ComparisonObjectTreeNode> items)
		{
			pFW(items);
		}
	}

	/// <summary>
	/// Item list paired with schema comparison objects.
	/// </summary>
	internal class xFB : uFN
	{
		public xFB(IEnumerable<ComparisonObjectTreeNode> items, ICollection<ISchemaComparisonObject> comparisonObjects)
		{
			pFW(items);
			SetComparisonObjects(comparisonObjects);
		}

		public ICollection<ISchemaComparisonObject> KFU()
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
