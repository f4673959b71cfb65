using Devart.SytaTor.SourceControl;

namespace SourceControlOperations
{
	/// <summary>
	/// A change row; Parent links a child row to the row it belongs under.
	/// </summary>
	internal interface IChangeItem
	{
		bool Checked { get; set; }

		string Type { get; }

		string ObjectName { get; }

		string Owner { get; }

		string ChangeType { get; }

		ComparisonObjectTreeNode Item { get; }

		IChangeItem Parent { get; set; }
	}
}
