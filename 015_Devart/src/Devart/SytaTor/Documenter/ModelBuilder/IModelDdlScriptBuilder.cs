namespace Devart.SytaTor.Documenter.ModelBuilder
{
	/// <summary>
	/// The DDL script of an object model, as the documentation shows it (its SqlScript section).
	/// </summary>
	public interface IModelDdlScriptBuilder
	{
		string Build(IServerInformation serverInformation, IDbObjectModel dbObjectModel);
	}
}
