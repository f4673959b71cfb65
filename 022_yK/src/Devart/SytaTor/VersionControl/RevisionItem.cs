/*
 * Read-only record of one item in a revision, set once by the constructor. ToString gives the
 * change type, a space, and then the new path.
 */
namespace Devart.SytaTor.VersionControl
{
	internal class RevisionItem : IRevisionItem
	{
		public RevisionItem(RevisionItemType itemType, ChangeType changeType, string oldPath, string path, string revision)
		{
			ItemType = itemType;
			ChangeType = changeType;
			OldPath = oldPath;
			Path = path;
			Revision = revision;
		}

		public RevisionItemType ItemType { get; }

		public ChangeType ChangeType { get; }

		public string OldPath { get; }

		public string Path { get; }

		public string Revision { get; }

		public override string ToString()
		{
			return ChangeType + " " + Path;
		}
	}
}
