/*
 * Holds the shared steps of the MySQL column readers. ReadDataType parses a row's column_type into
 * a data type model and attaches its collation, character set and binary flag. The Is...Type
 * helpers then test the lowercase type name of that model. ToBitString renders bytes for bit
 * defaults, and t0D resolves owner names with case sensitivity taken from the server.
 */
using System;
using System.Data;

using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.Repository;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.LanguageService;
using Devart.Shell.Common.Utils;
using Devart.SytaTor.Common.MySql;
using Devart.Shell.LanguageService;

namespace MySqlDocumenter
{
	abstract class ColumnsRetriever : WaE
	{
		internal ColumnsRetriever(DbObjectType objectType) : base(objectType, string.Format("Columns of {0}", objectType))
		{ }

		protected void ReadDataType(MySqlColumnModel column, IDataReader reader)
		{
			// The column_type text, for example varchar(20), is parsed by the MySQL script mapper
			// with a data-type start rule; only the first model returned is used.
			string columnType = reader.GetString(reader.GetOrdinal("column_type"));

			var container = ServiceManager.GetContainer(Constants.MySqlProviderId);

			var mapper = container.Resolve<IObjectMapper>("Script");

			var location = new ScriptLocation(Constants.MySqlProviderId, "{5ED31D32-20E1-4499-A794-3AFCF7B79A84}", LocationType.ModuleFile);

			var connection = IocContainerExtentions.Resolve<IScriptSourceConnection>(container, new object[] { columnType, location });
			connection.StartRule = (StartParseRule)29;
			connection.ServerInformation = gH();

			var models = mapper.Load(null, new RepositoryOptions(connection));

			var dataTypeModel = models != null && models.Count > 0 ? models[0] as IDataTypeModel : null;
			column.DataType = dataTypeModel != null ? dataTypeModel.GetReference(DbObjectReferenceType.Object) : null;

			var dataType = (MySqlDataTypeModel)column.DataType.Object;

			dataType.Collate = (string)Context.ServerInfo.GetProperty("Utf8Collation", reader.IsDBNull(reader.GetOrdinal("COLLATION_NAME")) ? null : reader.GetString(reader.GetOrdinal("COLLATION_NAME")));

			if (!string.IsNullOrEmpty(dataType.Collate))
			{
				dataType.CharSet = (string)Context.ServerInfo.GetProperty("CharsetByCollation", dataType.Collate);
			}

			// The |= operator keeps a binary flag already set by the parsed type; a collation such
			// as utf8mb4_bin also sets it.
			dataType.IsBinary |= dataType.Collate != null && dataType.Collate.EndsWith("_bin", StringComparison.OrdinalIgnoreCase);
		}

		protected bool IsCharacterType(string typeName)
		{
			return string.Equals(typeName, "varchar") || string.Equals(typeName, "nvarchar") || string.Equals(typeName, "nchar") || string.Equals(typeName, "char");
		}

		protected bool IsBinaryType(string typeName)
		{
			return string.Equals(typeName, "binary") || string.Equals(typeName, "varbinary");
		}

		protected bool IsEnumOrSetType(string typeName)
		{
			return string.Equals(typeName, "enum") || string.Equals(typeName, "set");
		}

		protected string ToBitString(byte value)
		{
			string bits = string.Empty;

			// The mask runs from 128 down to 1, most significant bit first, so 5 becomes 00000101.
			for (int mask = 128; mask > 0; mask >>= 1)
			{
				bits += ((value & mask) == mask) ? "1" : "0";
			}

			return bits;
		}

		protected override IDbObjectModel t0D(string name)
		{
			// The second argument to ua5 is true when the server property IdentifiersCaseSensitive
			// is false.
			return ua5(name, !(bool)gH().GetProperty("IdentifiersCaseSensitive"));
		}
	}
}
