namespace Devart.SytaTor.DbObjectModels
{
	/// <summary>
	/// A data type: its name and sizes (null where the type has none).
	/// </summary>
	public interface IDataTypeModel : IDbObjectModel
	{
		int? Length { get; }

		int? Precision { get; }

		int? Scale { get; }
	}
}
