namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// What a pair of columns is warned of in the column mapping dialog.
	/// </summary>
	public enum ColumnWarningTypes
	{
		None
	}
}
