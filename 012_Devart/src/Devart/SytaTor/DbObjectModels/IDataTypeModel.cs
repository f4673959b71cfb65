namespace Devart.SytaTor.DbObjectModels
{
	/// <summary>
	/// A data type as a column or parameter declares it.
	/// </summary>
	public interface IDataTypeModel : IDbObjectModel
	{
	}
}
