using Devart.Shell;
using Devart.SytaTor.Repository;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// The MySQL provider's own services in its container (ServiceManager.GetContainer(MySqlProviderId)): the name
	/// converter, the "Script" mapper and the script source it reads.
	/// </summary>
	public static class MySqlProviderServices
	{
		public static void Register(IIocContainer container)
		{
			container.RegisterSingletone<MySqlSchemaObjectNameConverter, ISchemaObjectNameConverter>();
			container.RegisterSingletone<MySqlScriptObjectMapper, IObjectMapper>("Script");
			container.Register<ScriptSourceConnection, IScriptSourceConnection>();
			container.Register<MySqlConnectionModelBuilder, IConnectionModelBuilder>();
		}
	}
}
