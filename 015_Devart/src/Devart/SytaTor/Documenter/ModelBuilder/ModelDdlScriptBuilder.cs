using Devart.Shell;

namespace Devart.SytaTor.Documenter.ModelBuilder
{
	/// <summary>
	/// The DDL script of an object model from the provider's comparison service, with the options tuned for
	/// documentation (ModelBuilderUtils.GetDbObjectModelDdlScript).
	/// </summary>
	public class ModelDdlScriptBuilder : IModelDdlScriptBuilder
	{
		private readonly IIocContainer container;

		public ModelDdlScriptBuilder(IIocContainer container)
		{
			this.container = container;
		}

		public string Build(IServerInformation serverInformation, IDbObjectModel dbObjectModel)
		{
			return ModelBuilderUtils.GetDbObjectModelDdlScript(container, serverInformation, dbObjectModel);
		}
	}
}
