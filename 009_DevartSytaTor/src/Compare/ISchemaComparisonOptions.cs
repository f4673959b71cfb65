using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	public interface ISchemaComparisonOptions : IOptionGroup
	{
	}
}
