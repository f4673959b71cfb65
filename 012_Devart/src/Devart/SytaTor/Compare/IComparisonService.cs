using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Writes the script that turns one object (target) into another (source); with no target, the
	/// script that creates the source.
	/// </summary>
	public interface IComparisonService
	{
		IIocContainer Container { get; }

		string GetAlterScript(IDbObject source, IDbObject target, ISchemaComparisonOptions options);

		string GetAlterScript(IDbObject source, IDbObject target, ISchemaComparisonOptions options, bool includeDependent, bool useTransaction, bool includeComments);
	}
}
