using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// Readings of server settings the MySQL readers share.
	/// </summary>
	public static class MySqlCommonUtils
	{
		/// <summary>
		/// Whether the sql_mode (comma-separated) makes double quotes quote names: ANSI_QUOTES, or ANSI which includes it.
		/// The name converter is the caller's; the mode alone decides.
		/// </summary>
		public static bool IsAnsiQuotesEnabled(string sqlMode, ISchemaObjectNameConverter converter = null)
		{
			if (string.IsNullOrEmpty(sqlMode))
				return false;
			return sqlMode.Split(',').Select(m => m.Trim()).Any(m => string.Equals(m, "ANSI_QUOTES", StringComparison.OrdinalIgnoreCase) || string.Equals(m, "ANSI", StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// The version number of a server's version text: "10.11.6-MariaDB-0+deb12u1" gives "10.11.6"; text without one is returned as it is.
		/// </summary>
		public static string GetServerVersionString(string version)
		{
			Match match = Regex.Match(version ?? string.Empty, @"^\s*(\d+(?:\.\d+)*)");
			return match.Success ? match.Groups[1].Value : version;
		}

		/// <summary>
		/// The first object of the type that a create statement describes, parsed in the given SQL mode with unqualified
		/// names resolved against the database; null when there is no statement. Parse errors go to the handler when given.
		/// The models are at location, the place the statement was read (a server's, so that their scripts are read from
		/// it), or, with none, at the script's own location.
		/// </summary>
		public static TModel ParseModel<TModel>(string source, DbObjectType type, string databaseName, IServerInformation serverInformation, string sqlMode, Repository.ICategorizedErrorHandler errorHandler, ILocation location) where TModel : class, IDbObjectModel
		{
			if (source == null)
				return null;
			Devart.Shell.IIocContainer container = Devart.Shell.ServiceManager.GetContainer(Constants.MySqlProviderId);
			Repository.IScriptSourceConnection connection = container.Resolve<Repository.IScriptSourceConnection>(source,
				location ?? new Repository.ScriptLocation(Constants.MySqlProviderId, Guid.NewGuid().ToString(), Devart.Shell.TextSpan.Empty, Repository.LocationType.Type));
			connection.ScriptState = container.Resolve<ISqlScriptState>(IsAnsiQuotesEnabled(sqlMode), string.Empty, string.Empty, serverInformation);
			connection.ServerInformation = serverInformation;
			connection.DefaultOwners.Add(DbObjectType.Database, databaseName);
			Repository.IObjectRepository repository = new Repository.DbObjectRepository(container, new Repository.RepositoryOptions(connection) { DetectDependencies = true, ErrorHandler = errorHandler });
			repository.AddMapper(container.Resolve<Repository.IObjectMapper>("Script"));
			repository.Fill();
			return repository.GetRootObjects(DbObjectType.Database).Select(database => FindModel(database.Members, type)).FirstOrDefault(model => model != null) as TModel;
		}

		private static IDbObjectModel FindModel(DbObjectModelCollection members, DbObjectType type)
		{
			foreach (IDbObjectModel member in members)
			{
				IDbObjectModel found = member.Type == type ? member : FindModel(member.Members, type);
				if (found != null)
					return found;
			}
			return null;
		}
	}
}
