using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// A server type's comparison engine: its container resolves the comparisons, synchronizations,
	/// metadata providers, script generator and option groups for that server type; and the script of
	/// one object.
	/// </summary>
	public interface IComparisonService
	{
		IIocContainer Container { get; }

		string GetAlterScript(IDbObject source, IDbObject target, ISchemaComparisonOptions options);

		string GetAlterScript(IDbObject source, IDbObject target, ISchemaComparisonOptions options, bool includeDependent, bool useTransaction, bool includeComments);
	}
}
