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
	}
}
