namespace Devart.SytaTor.DeclarationRepository
{
	public class ColumnDeclaration : Declaration
	{
		public ColumnDeclaration(string name, IDeclaration parent, IDataTypeInfo dataTypeInfo)
			: base(name, DeclarationType.Column, parent)
		{
			DataTypeInfo = dataTypeInfo;
		}

		public IDataTypeInfo DataTypeInfo { get; }
	}
}
