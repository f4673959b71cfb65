using Devart.Shell;
using Devart.SytaTor.Compare;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// Scripts of MySQL objects. With no target the script of the source is its create script, the
	/// server's SHOW CREATE text; a script between two objects needs the schema compare engine.
	/// </summary>
	public class MySqlComparisonService : IComparisonService
	{
		public MySqlComparisonService(IIocContainer container)
		{
			Container = container;
		}

		public IIocContainer Container { get; }

		public string GetAlterScript(IDbObject source, IDbObject target, ISchemaComparisonOptions options)
		{
			if (target != null)
			{
				throw new System.NotSupportedException("Scripts between two objects need the schema compare engine.");
			}
			return source.GetDdlText(options);
		}

		public string GetAlterScript(IDbObject source, IDbObject target, ISchemaComparisonOptions options, bool includeDependent, bool useTransaction, bool includeComments)
		{
			return GetAlterScript(source, target, options);
		}
	}
}
