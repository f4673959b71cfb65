namespace Devart.SytaTor.DeclarationRepository
{
	/// <summary>
	/// The data type of a column or parameter: its name and, where it has them, length, precision and scale.
	/// </summary>
	public interface IDataTypeInfo
	{
		string Name { get; }

		long Length { get; }

		int Precision { get; }

		int Scale { get; }
	}
}
