namespace Devart.SytaTor.DeclarationRepository
{
	public class DataTypeInfo : IDataTypeInfo
	{
		public string Name { get; set; }

		public long Length { get; set; }

		public int Precision { get; set; }

		public int Scale { get; set; }
	}
}
