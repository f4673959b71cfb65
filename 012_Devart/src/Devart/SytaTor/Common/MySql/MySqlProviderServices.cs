using Devart.Shell;
using Devart.SytaTor.Repository;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// The MySQL provider's own services in its container (ServiceManager.GetContainer(MySqlProviderId)): the name
	/// converter, the "Script" mapper, the script source it reads, the comparer of connection models and the database list of its combo boxes.
	/// </summary>
	public static class MySqlProviderServices
	{
		public static void Register(IIocContainer container)
		{
			container.RegisterSingletone<MySqlSchemaObjectNameConverter, ISchemaObjectNameConverter>();
			container.RegisterSingletone<MySqlScriptObjectMapper, IObjectMapper>("Script");
			container.Register<ScriptSourceConnection, IScriptSourceConnection>();
			container.Register<MySqlConnectionModelBuilder, IConnectionModelBuilder>();
			container.RegisterSingletone<MySqlConnectionModelComparer, IConnectionModelComparer>();
			container.Register<Devart.SytaTor.Controls.DatabaseComboBoxPresenter, Devart.SytaTor.UI.Interfaces.IDatabaseComboBoxPresenter>();
		}
	}
}
