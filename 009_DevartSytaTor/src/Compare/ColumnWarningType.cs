namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// What is wrong with a pair of mapped columns: nothing, or a column that one side lacks.
	/// </summary>
	public enum ColumnWarningType
	{
		NoWarning,
		ColumnAbsent
	}
}
