/*
 * Loads the columns of every view in one schema from information_schema and attaches them to the
 * view models. GetQuery picks one of four query variants from the server's capabilities. Read then
 * handles one row at a time: it finds or creates the column under its view and fills in the data
 * type, collation, nullability, default, key flags, extra attributes, comment and SRID. Read reads
 * the SRID and generation_expression columns only under the same checks that chose the query
 * variant, so it never asks for a column the query did not return.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.Shell.LanguageService;
using Devart.Shell.Common.Utils;
using Devart.SytaTor.LanguageService;
using Devart.SytaTor.Common.MySql;

namespace MySqlDocumenter
{
	class ColumnsOfViewsRetriever : ColumnsRetriever
	{
		public ColumnsOfViewsRetriever() : base(DbObjectType.View)
		{ }

		/// <summary>
		/// Picks one of four templates. SRID and generation_expression are both selected when
		/// Lmi(), SRID support and SupportsComputeExpressionFromIS all hold. SRID alone is selected
		/// when only Lmi() and SRID support hold, and generation_expression alone when only the
		/// compute-expression property holds; otherwise neither is selected.
		/// EnsureCorrectDescribingCollation processes the template with gH() before string.Format
		/// fills {0} with PmS(schema). Rows are sorted by view name and then ORDINAL_POSITION, so
		/// each view's columns arrive in definition order.
		/// </summary>
		public override string GetQuery(string schema)
		{
			return string.Format(DescribingQueriesTweaker.EnsureCorrectDescribingCollation(Lmi() && ((IPropertyProvider)Context.ServerInfo).IsPropertySupported("SupportsComputeExpressionFromIS") && gH().IsPropertySupported("SupportsSrid") ?
	   			@"SELECT c.table_name
, c.column_name
, c.column_type
, c.COLLATION_NAME
, c.CHARACTER_SET_NAME
, c.is_nullable
, c.column_default
, c.column_key
, c.extra
, c.column_comment
, c.generation_expression
, gc.SRID
FROM information_schema.columns c
LEFT OUTER JOIN information_schema.GEOMETRY_COLUMNS gc
  ON (c.TABLE_SCHEMA #if(collation)#COLLATE #collation# #endif# = gc.F_TABLE_SCHEMA #if(collation)#COLLATE #collation# #endif#
    AND c.table_name #if(collation)#COLLATE #collation# #endif# = gc.F_TABLE_NAME #if(collation)#COLLATE #collation# #endif#
    AND c.column_name = gc.G_GEOMETRY_COLUMN)
LEFT JOIN information_schema.Tables ts
  ON (c.table_name #if(collation)#COLLATE #collation# #endif# = ts.table_name #if(collation)#COLLATE #collation# #endif#
    AND c.table_schema #if(collation)#COLLATE #collation# #endif# = ts.table_schema #if(collation)#COLLATE #collation# #endif#)
WHERE
  c.table_schema #if(collation)#COLLATE #collation# #endif# = '{0}'
  AND ts.TABLE_TYPE = '{1}'
  AND ts.create_options IS NOT NULL
ORDER BY
  c.table_name #if(collation)#COLLATE #collation# #endif#
, c.ORDINAL_POSITION;" :
				 Lmi() && gH().IsPropertySupported("SupportsSrid") ?
				@"SELECT c.table_name
, c.column_name
, c.column_type
, c.COLLATION_NAME
, c.CHARACTER_SET_NAME
, c.is_nullable
, c.column_default
, c.column_key
, c.extra
, c.column_comment
, gc.SRID
FROM information_schema.columns c
LEFT OUTER JOIN information_schema.GEOMETRY_COLUMNS gc
  ON (c.table_name #if(collation)#COLLATE #collation# #endif# = gc.F_TABLE_NAME #if(collation)#COLLATE #collation# #endif#
    AND c.column_name = gc.G_GEOMETRY_COLUMN #if(collation)#COLLATE #collation# #endif#)
LEFT JOIN information_schema.Tables ts
  ON (c.table_name #if(collation)#COLLATE #collation# #endif# = ts.table_name #if(collation)#COLLATE #collation# #endif#
    AND c.table_schema #if(collation)#COLLATE #collation# #endif# = ts.table_schema #if(collation)#COLLATE #collation# #endif#)
WHERE
  c.table_schema #if(collation)#COLLATE #collation# #endif# = '{0}'
  AND ts.TABLE_TYPE = '{1}'
  AND ts.create_options IS NOT NULL
ORDER BY
  c.table_name #if(collation)#COLLATE #collation# #endif#
, c.ORDINAL_POSITION;" :

				((IPropertyProvider)Context.ServerInfo).IsPropertySupported("SupportsComputeExpressionFromIS") ?
				@"SELECT c.table_name
, c.column_name
, c.column_type
, c.COLLATION_NAME
, c.CHARACTER_SET_NAME
, c.is_nullable
, c.column_default
, c.column_key
, c.extra
, c.column_comment
, c.generation_expression
FROM information_schema.columns c
LEFT JOIN information_schema.Tables ts
  ON (c.table_name #if(collation)#COLLATE #collation# #endif# = ts.table_name #if(collation)#COLLATE #collation# #endif#
    AND c.table_schema #if(collation)#COLLATE #collation# #endif# = ts.table_schema #if(collation)#COLLATE #collation# #endif#)
WHERE
  c.table_schema #if(collation)#COLLATE #collation# #endif# = '{0}'
  AND ts.TABLE_TYPE = '{1}'
  AND ts.create_options IS NOT NULL
ORDER BY
  c.table_name #if(collation)#COLLATE #collation# #endif#
, c.ORDINAL_POSITION;" :

				@"SELECT c.table_name
, c.column_name
, c.column_type
, c.COLLATION_NAME
, c.CHARACTER_SET_NAME
, c.is_nullable
, c.column_default
, c.column_key
, c.extra
, c.column_comment
FROM information_schema.columns c
LEFT JOIN information_schema.Tables ts
  ON (c.table_name #if(collation)#COLLATE #collation# #endif# = ts.table_name #if(collation)#COLLATE #collation# #endif#
    AND c.table_schema #if(collation)#COLLATE #collation# #endif# = ts.table_schema #if(collation)#COLLATE #collation# #endif#)
WHERE
  c.table_schema #if(collation)#COLLATE #collation# #endif# = '{0}'
  AND ts.TABLE_TYPE = '{1}'
  AND ts.create_options IS NOT NULL
ORDER BY
  c.table_name #if(collation)#COLLATE #collation# #endif#
, c.ORDINAL_POSITION;", gH()), PmS(schema), "VIEW' OR 'SYSTEM VIEW");
		}

		public override void Read(IDataReader reader)
		{
			string tableName = reader.GetString(reader.GetOrdinal("table_name"));
			var columnName = reader.GetString(reader.GetOrdinal("column_name"));

			// The view comes from t0D and its columns are matched by name ignoring case, so a row
			// for "id" updates an existing column named "ID" instead of adding a second one.
			var column = (MySqlColumnModel)((MySqlViewModel)t0D(tableName)).Columns.FirstOrDefault(item => string.Equals(item.Name, columnName, StringComparison.InvariantCultureIgnoreCase));

			if (column == null)
			{
				column = new MySqlColumnModel(new ObjectModelName(Context.NameConverter), J4());
				column.Name = columnName;
				Fam(column, tableName);
			}

			// Must run before GetDefaultValue, which reads column.DataType.Name to decide how to
			// quote the default.
			ReadDataType(column, reader);

			column.Collation = reader.IsDBNull(reader.GetOrdinal("COLLATION_NAME")) ? null : reader.GetString(reader.GetOrdinal("COLLATION_NAME"));
			// Must be set before GetDefaultValue, which returns an empty default instead of NULL
			// when the column is not nullable.
			column.Nullable = reader.GetString(reader.GetOrdinal("is_nullable")) == "YES";
			column.DefaultValue = GetDefaultValue(reader, column);

			string columnKey = reader.GetString(reader.GetOrdinal("COLUMN_KEY"));

			// Only the exact codes PRI and UNI set these flags; any other code leaves both false.
			column.IsPrimary = columnKey == "PRI";
			column.IsUnique = (columnKey == "UNI");

			// Runs after the default is assigned, because a generated column has its default
			// replaced with an empty string here.
			ReadExtra(column, reader);

			column.Description = reader.GetString(reader.GetOrdinal("column_comment"));

			// This is the same condition that selected a template containing the SRID column.
			if (Lmi() && gH().IsPropertySupported("SupportsSrid"))
			{
				int sridOrdinal = reader.GetOrdinal("SRID");
				uint srid;
				// Text that does not parse as an unsigned integer gives an SRID of 0.
				column.Srid = (uint)(uint.TryParse(reader.GetString(sridOrdinal), out srid) ? srid : 0);
			}
		}

		/// <summary>
		/// Uses the base lookup. When that returns a table-valued function, the result is replaced
		/// by the object behind the data type of the function's first parameter, so the columns are
		/// searched there.
		/// </summary>
		protected override IDbObjectModel t0D(string name)
		{
			IDbObjectModel model = base.t0D(name);

			if (model != null && model.Type == DbObjectType.TableValuedFunction)
			{
				model = ((ParameterModel)model.Members.GetMembersOfType(DbObjectType.Parameter)[0]).DataType.Object;
			}

			return model;
		}

		/// <summary>
		/// Tokenizes the extra text with the MySQL token source and scans the tokens in order.
		/// AUTO_INCREMENT sets IsAutoIncrement, VIRTUAL sets the storage type to Virtual, and
		/// STORED or PERSISTENT sets it to Stored. For example, "on update CURRENT_TIMESTAMP" sets
		/// only OnUpdateCurrentTimestamp.
		/// </summary>
		private void ReadExtra(MySqlColumnModel column, IDataReader reader)
		{
			string extra = reader.GetString(reader.GetOrdinal("extra"));

			if (string.IsNullOrEmpty(extra))
			{
				return;
			}

			ISqlTokenSource tokens = ServiceManager.GetContainer(Constants.MySqlProviderId).Resolve<ITokenSourceProvider>().GetTokens(extra, true);

			while (tokens.NextToken())
			{
				switch (tokens.CurrentToken.Type)
				{
					case (int)MySqlTokens.Auto_Increment:
					column.IsAutoIncrement = true;
					break;

					case (int)MySqlTokens.Virtual:
					column.ComputedValuesStorageType = MySqlComputedValuesStorageType.Virtual;
					break;

					case (int)MySqlTokens.Stored:
					case (int)MySqlTokens.Persistent:
					column.ComputedValuesStorageType = MySqlComputedValuesStorageType.Stored;
					break;

					case (int)MySqlTokens.On:
					if (tokens.NextToken() && tokens.CurrentToken.Type == (int)MySqlTokens.Update && tokens.NextToken() && tokens.CurrentToken.Type == (int)MySqlTokens.Current_TimeStamp)
					{
						column.OnUpdateCurrentTimestamp = true;
					}
					break;
				}
			}

			// Any storage type marks a generated column, which is flagged virtual and has its
			// default emptied. Its expression is read only under the same property check that put
			// generation_expression into the query.
			if (column.ComputedValuesStorageType != MySqlComputedValuesStorageType.None)
			{
				column.IsVirtual = true;
				column.DefaultValue = string.Empty;

				if (((IPropertyProvider)Context.ServerInfo).IsPropertySupported("SupportsComputeExpressionFromIS"))
				{
					column.ComputeExpression = reader.GetString(reader.GetOrdinal("generation_expression"));
				}
			}
		}

		/// <summary>
		/// Produces the default text in three stages: NULL cases first, then quoting for
		/// string-like and date/time types, then conversion of bit values to bit literals; anything
		/// else is returned raw.
		/// </summary>
		private string GetDefaultValue(IDataReader reader, MySqlColumnModel column)
		{
			string typeName = column.DataType.Name.ToLower();

			// True for MariaDB servers whose version number is at least 100200. On these servers a
			// literal "NULL" text counts as having no default, and quoted defaults are unquoted
			// before being quoted again.
			bool isNewMariaDb = (MySqlServerType)((IPropertyProvider)Context.ServerInfo).GetProperty("MySqlServerType") == MySqlServerType.MariaDB && Context.ServerInfo.ServerVersionNumber >= 100200;

			int ordinal = reader.GetOrdinal("column_default");
			string value = reader.GetString(ordinal);

			// For example, a nullable column with no default gives NULL, while a NOT NULL column
			// gives an empty string.
			if (reader.IsDBNull(ordinal) || isNewMariaDb && string.Compare(value, "NULL", StringComparison.InvariantCultureIgnoreCase) == 0)
			{
				if (!column.Nullable)
				{
					return string.Empty;
				}
				return "NULL";
			}
			
			if (string.IsNullOrEmpty(value))
			{
				if (IsCharacterType(typeName) || IsEnumOrSetType(typeName))
				{
					return "''";
				}
			}

			// A value is quoted when the type is character, binary, enum, set or year. It is also
			// quoted for timestamp, datetime, date or time when it does not start with
			// CURRENT_TIMESTAMP. For datetime, date and time, it is quoted regardless when the
			// server lacks SupportsCurrentTimestampDefaultValue.
			if (IsCharacterType(typeName) || IsBinaryType(typeName) || IsEnumOrSetType(typeName) || string.Equals(typeName, "year")
				|| (string.Equals(typeName, "timestamp") && !value.StartsWith("CURRENT_TIMESTAMP", StringComparison.OrdinalIgnoreCase) && !value.StartsWith("CURRENT_TIMESTAMP()", StringComparison.OrdinalIgnoreCase))
				|| ((string.Equals(typeName, "datetime") || string.Equals(typeName, "date") || string.Equals(typeName, "time"))
					&& (!value.StartsWith("CURRENT_TIMESTAMP", StringComparison.OrdinalIgnoreCase) && !value.StartsWith("CURRENT_TIMESTAMP()", StringComparison.OrdinalIgnoreCase) || !((IPropertyProvider)Context.ServerInfo).IsPropertySupported("SupportsCurrentTimestampDefaultValue"))))
			{
				if (isNewMariaDb)
				{
					value = ServiceManager.GetContainer(Constants.MySqlProviderId).Resolve<ISchemaObjectNameConverter>().ClearStringQuotes(value);
				}

				// Trailing backslash and '0' characters are stripped from binary defaults before
				// quoting.
				if (IsBinaryType(typeName))
				{
					value = value.TrimEnd('\\', '0');
				}

				return "'" + MiscUtils.EscapeString(value) + "'";
			}

			// Values already written as b'...' (including b'') pass through unchanged; anything
			// else is rebuilt from its bytes.
			if (string.Equals(typeName, "bit") && !Regex.IsMatch(value, @"\A[bB]'(|[01]+)'\Z"))
			{
				if (((IPropertyProvider)Context.ServerInfo).IsPropertySupported("SupportsBitLiteralSyntax"))
				{
					var bits = new StringBuilder();
					byte[] bytes = Encoding.Default.GetBytes(value);

					foreach (byte item in bytes)
					{
						bits.Append(ToBitString(item));
					}

					// Leading zeros are removed but at least one digit stays. A single byte 5
					// gives 00000101 and ends as b'101'; a zero byte ends as b'0'.
					while (bits.Length > 1 && bits[0] == '0')
					{
						bits.Remove(0, 1);
					}

					bits.Insert(0, "b'");
					bits.Append("'");
					return bits.ToString();
				}
				else
				{
					return "'" + value + "'";
				}
			}

			// Numeric defaults, and CURRENT_TIMESTAMP on a timestamp column, reach this point and
			// are returned unquoted.
			return value;
		}
	}
}
