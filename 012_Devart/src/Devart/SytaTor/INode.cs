namespace Devart.SytaTor
{
	/// <summary>
	/// A node of the Database Explorer tree and the object it shows.
	/// </summary>
	public interface INode
	{
		INode ParentNode { get; }

		object NodeObject { get; }

		IHierarchy ParentHierarchy { get; }
	}
}
