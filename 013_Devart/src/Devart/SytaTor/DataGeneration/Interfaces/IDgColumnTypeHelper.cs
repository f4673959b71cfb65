namespace Devart.SytaTor.DataGeneration.Interfaces
{
	/// <summary>
	/// Provider knowledge about column types that options and generators need.
	/// </summary>
	public interface IDgColumnTypeHelper
	{
		bool IsUnsigned(DgColumnType columnType);

		int GetPreferredMaxSize(DgColumnType columnType);

		bool IsBlob(DgColumnType columnType);

		bool IsBinary(DgColumnType columnType);

		bool IsInteger(DgColumnType columnType);

		bool IsFloat(DgColumnType columnType);

		bool IsNumeric(DgColumnType columnType);

		bool IsDateTime(DgColumnType columnType);

		bool IsDateTimeOffset(DgColumnType columnType);
	}
}
