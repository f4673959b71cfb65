using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Devart.Shell;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.Compare.MetadataProviders;

namespace Devart.SytaTor.Compare.MySql
{
	/// <summary>
	/// A folder of MySQL scripts. Statements end with the delimiter at the end of a line; DELIMITER
	/// lines change it, as the mysql client reads them. A CREATE statement (after its leading comments) of a table, view, routine,
	/// trigger or event is an object; the DDL is kept as the database side keeps it, so a folder
	/// written from a database compares equal to it.
	/// </summary>
	public class MySqlScriptsFolderMetadataProvider : ScriptFolderMetadataProvider, IMySqlScriptsFolderMetadataProvider
	{
		private static readonly Regex Create = new Regex(
			@"^\s*CREATE\s+(?:OR\s+REPLACE\s+)?(?:ALGORITHM\s*=\s*\w+\s+)?(?:DEFINER\s*=\s*\S+\s+)?(?:SQL\s+SECURITY\s+\w+\s+)?(?:AGGREGATE\s+)?(TABLE|VIEW|PROCEDURE|FUNCTION|TRIGGER|EVENT)\s+(?:IF\s+NOT\s+EXISTS\s+)?(?:(?:`(?:[^`]|``)+`|\w+)\s*\.\s*)?(`(?:[^`]|``)+`|\w+)",
			RegexOptions.IgnoreCase);
		private static readonly Regex LeadingComments = new Regex(@"^(?:\s*(?:--[^\n]*(?:\n|$)|#[^\n]*(?:\n|$)|/\*.*?\*/))*\s*", RegexOptions.Singleline);
		private static readonly Regex Delimiter = new Regex(@"^\s*DELIMITER\s+(\S+)\s*$", RegexOptions.IgnoreCase);

		private IServerInformation serverInformation;

		public MySqlScriptsFolderMetadataProvider(IIocContainer container)
			: base(container)
		{
		}

		public override string ServerVersion { get; set; } = "5.7.0";

		public MySqlServerType ServerType { get; set; } = MySqlServerType.MySql;

		public override string Collation { get; set; }

		public override IServerInformation ServerInformation
		{
			get { return serverInformation ?? (serverInformation = new MySqlServerInformation(ServerVersion, ServerType)); }
		}

		public override void SetServerInformation(IServerInformation serverInformation)
		{
			this.serverInformation = serverInformation;
			if (serverInformation != null)
			{
				ServerVersion = serverInformation.ServerVersion;
				if (serverInformation is MySqlServerInformation mySql)
					ServerType = mySql.ServerType;
			}
		}

		protected override IList<string> SplitStatements(string script)
		{
			List<string> statements = new List<string>();
			string delimiter = ";";
			StringBuilder statement = new StringBuilder();
			foreach (string line in script.Replace("\r\n", "\n").Split('\n'))
			{
				Match change = Delimiter.Match(line);
				if (change.Success && statement.ToString().Trim().Length == 0)
				{
					delimiter = change.Groups[1].Value;
					statement.Clear();
					continue;
				}
				string trimmed = line.TrimEnd();
				if (trimmed.EndsWith(delimiter, StringComparison.Ordinal))
				{
					statement.Append(trimmed.Substring(0, trimmed.Length - delimiter.Length));
					AddStatement(statements, statement);
				}
				else
					statement.Append(line).Append('\n');
			}
			AddStatement(statements, statement);
			return statements;
		}

		private static void AddStatement(List<string> statements, StringBuilder statement)
		{
			string text = statement.ToString().Trim();
			if (text.Length > 0)
				statements.Add(text);
			statement.Clear();
		}

		protected override SchemaObjectDefinition ReadStatement(string statement)
		{
			statement = LeadingComments.Replace(statement, string.Empty, 1);
			Match match = Create.Match(statement);
			if (!match.Success)
				return null;
			string objectType = char.ToUpperInvariant(match.Groups[1].Value[0]) + match.Groups[1].Value.Substring(1).ToLowerInvariant();
			string name = match.Groups[2].Value;
			if (name.StartsWith("`"))
				name = name.Substring(1, name.Length - 2).Replace("``", "`");
			return MySqlDatabaseMetadataProvider.CreateDefinition(objectType, name, statement, SchemaName);
		}

		protected override string FormatStatements(IEnumerable<string> statements)
		{
			return new MySqlDmlGenerator().FormatScript(statements);
		}

		/// <summary>
		/// A scripts folder side as a destination names it: its folder, the server version and collation its scripts are
		/// written for.
		/// </summary>
		public MySqlScriptsFolderMetadataProvider(IIocContainer container, string folderPath, MySqlServerVersion serverVersion, string collation)
			: this(container)
		{
			FolderPath = folderPath;
			if (serverVersion != null)
			{
				ServerVersion = serverVersion.Value.ToString();
				ServerType = serverVersion.ServerType;
			}
			Collation = collation;
		}
	}
}
