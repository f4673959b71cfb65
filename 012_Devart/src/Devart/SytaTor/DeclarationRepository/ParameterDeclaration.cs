using System.Data;

namespace Devart.SytaTor.DeclarationRepository
{
	public class ParameterDeclaration : Declaration
	{
		public ParameterDeclaration(string name, IDeclaration parent, IDataTypeInfo dataTypeInfo, ParameterDirection direction)
			: base(name, DeclarationType.Parameter, parent)
		{
			DataTypeInfo = dataTypeInfo;
			Direction = direction;
		}

		public IDataTypeInfo DataTypeInfo { get; }

		public ParameterDirection Direction { get; }
	}
}
