namespace Devart.SytaTor.Compare
{
	public interface ISchemaComparisonObject : IComparisonObject
	{
		/// <summary>
		/// Taken into the script because an object the user chose needs it, not by the user's choice.
		/// </summary>
		bool IncludedAsDependency { get; set; }

		string SourceText { get; }

		string TargetText { get; }

		/// <summary>
		/// Left out by the comparison's object filter: shown, but taken into no change list.
		/// </summary>
		bool ExcludedByFilter { get; }
	}
}
