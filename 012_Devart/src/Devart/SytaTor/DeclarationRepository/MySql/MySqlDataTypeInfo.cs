namespace Devart.SytaTor.DeclarationRepository.MySql
{
	/// <summary>
	/// A MySQL data type, which may be unsigned.
	/// </summary>
	public class MySqlDataTypeInfo : DataTypeInfo
	{
		public bool IsUnsigned { get; set; }
	}
}
