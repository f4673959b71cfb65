namespace Devart.SytaTor.VersionControl
{
	/// <summary>
	/// One item of a check-in or a revert: a path in the working copy and how it changed.
	/// </summary>
	public interface IRevisionItem
	{
		RevisionItemType ItemType { get; }

		ChangeType ChangeType { get; }

		/// <summary>
		/// The path before a rename; null otherwise.
		/// </summary>
		string OldPath { get; }

		string Path { get; }

		string Revision { get; }
	}
}
