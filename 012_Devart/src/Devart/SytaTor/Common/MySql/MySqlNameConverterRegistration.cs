using Devart.Shell;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// The MySQL name converter as the shell's ISchemaObjectNameConverter.
	/// </summary>
	[IocRegistration]
	public class MySqlNameConverterRegistration : IIocModuleRegistration
	{
		public void Register(IIocContainerBuilder builder)
		{
			builder.RegisterSingletone<MySqlSchemaObjectNameConverter, ISchemaObjectNameConverter>();
		}
	}
}
