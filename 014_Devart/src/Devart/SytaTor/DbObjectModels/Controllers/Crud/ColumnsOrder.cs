namespace Devart.SytaTor.DbObjectModels.Controllers.Crud
{
	/// <summary>
	/// The order of the columns in a generated script.
	/// </summary>
	public enum ColumnsOrder
	{
		/// <summary>As in the table.</summary>
		Ordinal,
		Alphabetical
	}
}
