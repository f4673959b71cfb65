using Devart.SytaTor.Compare;

namespace Devart.SytaTor.SourceControl
{
	/// <summary>
	/// One row of the changes list: an object of the comparison of the database and the working copy.
	/// </summary>
	internal class SourceControlRevisionItem
	{
		public SourceControlRevisionItem(IComparisonObject comparisonObject)
		{
			ComparisonObject = comparisonObject;
		}

		public IComparisonObject ComparisonObject { get; }

		public string Name
		{
			get { return ComparisonObject.Name; }
		}

		/// <summary>
		/// The object's kind: "Table", "View"...
		/// </summary>
		public string ObjectTypeName
		{
			get { return ComparisonObject.ObjectType; }
		}

		public ComparisonObjectType ObjectType
		{
			get { return ComparisonObject is ISchemaComparisonObject ? ComparisonObjectType.Schema : ComparisonObjectType.Data; }
		}

		public virtual SourceControlComparisonState State
		{
			get { return ComparisonObject.State.ToSourceControlState(); }
		}

		/// <summary>
		/// Which side changed since the last synchronization: the database
		/// (LocalChangedRemoteUnlinked), the working copy (RemoteChangedLocalUnlinked) or both
		/// (BothChanged). Set by RevisionClassifier.
		/// </summary>
		public SourceControlComparisonState ChangeState { get; set; } = SourceControlComparisonState.LocalChangedRemoteUnlinked;

		public override string ToString()
		{
			return ChangeState + " " + State + " " + ObjectTypeName + " " + Name;
		}
	}
}
