using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Shell;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.LanguageService.Lexer;
using Devart.SytaTor.LanguageService.MySql;
using Devart.SytaTor.Repository;

namespace Devart.SytaTor.ScriptSupport.MySql
{
	/// <summary>
	/// Reads the CREATE statement of a view, procedure, function, trigger or event (as SHOW CREATE gives it) into a
	/// database model holding the object's model: its parameters and the objects its text names. The references are the
	/// tables and views a statement reads or writes (FROM, JOIN, UPDATE, INSERT/REPLACE INTO, TRUNCATE TABLE), the
	/// sequences it reads (NEXTVAL, NEXT VALUE FOR...), the procedures it calls (CALL) and the functions it calls (name followed by a parenthesis); names the text itself
	/// defines (common table expressions, tables and sequences it creates) are no references. Columns are not taken.
	/// </summary>
	internal class MySqlDefinitionParser
	{
		private static readonly HashSet<string> TableModifiers = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "LOW_PRIORITY", "IGNORE", "QUICK", "DELAYED", "HIGH_PRIORITY" };
		private static readonly HashSet<string> Characteristics = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "LANGUAGE", "SQL", "DETERMINISTIC", "NOT", "CONTAINS", "NO", "READS", "MODIFIES", "DATA", "SECURITY", "DEFINER", "INVOKER", "COMMENT" };
		private static readonly HashSet<string> DataTypeAttributes = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "UNSIGNED", "SIGNED", "ZEROFILL", "BINARY", "ASCII", "UNICODE", "BYTE", "PRECISION", "VARYING" };
		private static readonly HashSet<string> LengthTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "DATETIME", "NCHAR", "NVARCHAR", "BIT", "TEXT", "ENUM", "FIXED", "VARCHAR2", "NUMBER", "RAW" };

		private readonly IScriptSourceConnection connection;
		private readonly ISchemaObjectNameConverter nameConverter = new MySqlSchemaObjectNameConverter();
		private readonly List<IToken> tokens;
		private readonly HashSet<string> definedNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		private readonly HashSet<int> skipped = new HashSet<int>();
		private readonly HashSet<int> tableGroups = new HashSet<int>();
		private int position;

		public MySqlDefinitionParser(IScriptSourceConnection connection)
		{
			this.connection = connection;
			tokens = new MySqlLexer().GetTokens(connection.Text ?? string.Empty, true).AsEnumerable()
				.Where(t => t.Type != MySqlTokens.Whitespace && t.Type != MySqlTokens.Comment && t.Type != MySqlTokens.ConditionalCommentStart && t.Type != MySqlTokens.ConditionalCommentEnd && t.Type != MySqlTokens.DelimiterCommand)
				.ToList();
		}

		private bool AnsiQuotes
		{
			get { return connection.ScriptState != null && connection.ScriptState.AnsiQuotes; }
		}

		/// <summary>
		/// The database model (the object's qualifier, else the default database) with the object as its member; no
		/// models for a text that holds none of the statements read.
		/// </summary>
		public IList<IDbObjectModel> Parse()
		{
			List<IDbObjectModel> result = new List<IDbObjectModel>();
			while (!IsEnd(position) && !IsWord(position, "CREATE"))
				position++;
			if (IsEnd(position))
				return result;
			position++;
			string kind = SkipCreateOptions();
			if (kind == null)
				return result;
			string database;
			int nameStart = position;
			string name = ReadQualifiedName(out database);
			if (name == null)
				return result;
			database = database ?? DefaultDatabase;
			MySqlDatabaseModel databaseModel = new MySqlDatabaseModel(new ObjectModelName(nameConverter) { Parts = { { "Database", database } } }, connection.Location, connection.ServerInformation);
			SourceObjectModel model = CreateModel(kind, name, database);
			model.DefinitionText = connection.Text;
			model.RootUID = model.ParentUID = databaseModel.UID;
			model.Parent = databaseModel.GetReference();
			databaseModel.AddMember(model);
			switch (kind)
			{
				case "VIEW":
					if (IsPunctuation(position, MySqlTokens.LeftParenthesis))
						position = SkipGroup(position);
					if (IsWord(position, "AS"))
						position++;
					break;
				case "PROCEDURE":
				case "FUNCTION":
					ReadParameters(model);
					if (IsWord(position, "RETURNS"))
					{
						position++;
						SkipDataType();
					}
					SkipCharacteristics();
					break;
				case "TRIGGER":
					ReadTriggerHeader(model);
					break;
				case "EVENT":
					while (!IsEnd(position) && !IsWord(position, "DO"))
						position++;
					position++;
					break;
			}
			ReadBody(model, position);
			result.Add(databaseModel);
			return result;
		}

		private string DefaultDatabase
		{
			get
			{
				string database;
				if (connection.DefaultOwners.TryGetValue(DbObjectType.Database, out database))
					return database;
				return connection.ScriptState?.Database;
			}
		}

		private SourceObjectModel CreateModel(string kind, string name, string database)
		{
			ObjectModelName modelName = new ObjectModelName(nameConverter) { Parts = { { "Database", database }, { "Name", name } } };
			switch (kind)
			{
				case "VIEW":
					return new MySqlViewModel(modelName, connection.Location);
				case "PROCEDURE":
					return new MySqlProcedureModel(modelName, connection.Location);
				case "FUNCTION":
					return new MySqlFunctionModel(modelName, connection.Location);
				case "TRIGGER":
					return new MySqlTriggerModel(modelName, connection.Location);
				default:
					return new MySqlEventModel(modelName, connection.Location);
			}
		}

		/// <summary>
		/// Passes OR REPLACE, ALGORITHM=, DEFINER=, SQL SECURITY, AGGREGATE, IF NOT EXISTS; the kind's word, upper case,
		/// or null for another statement.
		/// </summary>
		private string SkipCreateOptions()
		{
			while (!IsEnd(position))
			{
				foreach (string kind in new[] { "VIEW", "PROCEDURE", "FUNCTION", "TRIGGER", "EVENT" })
				{
					if (IsWord(position, kind))
					{
						position++;
						if (IsWord(position, "IF"))
							position += 3;
						return kind;
					}
				}
				if (IsWord(position, "TABLE") || IsWord(position, "AS") || IsPunctuation(position, MySqlTokens.LeftParenthesis))
					return null;
				position++;
			}
			return null;
		}

		private void ReadParameters(SourceObjectModel model)
		{
			if (!IsPunctuation(position, MySqlTokens.LeftParenthesis))
				return;
			int end = SkipGroup(position) - 1;
			position++;
			while (position < end)
			{
				string direction = string.Empty;
				if (IsWord(position, "IN") || IsWord(position, "OUT") || IsWord(position, "INOUT"))
					direction = tokens[position++].Text.ToUpperInvariant();
				if (position >= end)
					break;
				MySqlParameterModel parameter = new MySqlParameterModel(new ObjectModelName(nameConverter, NameOf(tokens[position])), connection.Location) { Direction = direction };
				parameter.RootUID = model.RootUID;
				parameter.ParentUID = model.UID;
				parameter.Parent = model.GetReference();
				model.AddMember(parameter);
				position++;
				while (position < end && !IsPunctuation(position, MySqlTokens.Comma))
					position = IsPunctuation(position, MySqlTokens.LeftParenthesis) ? SkipGroup(position) : position + 1;
				position++;
			}
			position = end + 1;
		}

		/// <summary>
		/// A type name, its (length), and its attributes (UNSIGNED, CHARSET x, COLLATE x...).
		/// </summary>
		private void SkipDataType()
		{
			position++;
			while (!IsEnd(position))
			{
				if (IsPunctuation(position, MySqlTokens.LeftParenthesis))
					position = SkipGroup(position);
				else if (IsWord(position, "CHARSET") || IsWord(position, "COLLATE"))
					position += 2;
				else if (IsWord(position, "CHARACTER") && IsWord(position + 1, "SET"))
					position += 3;
				else if (IsWord(position, "VARYING") || DataTypeAttributes.Contains(tokens[position].Text) && tokens[position].Type != MySqlTokens.QuotedIdentifier)
					position++;
				else
					break;
			}
		}

		private void SkipCharacteristics()
		{
			while (!IsEnd(position) && tokens[position].Type != MySqlTokens.QuotedIdentifier && Characteristics.Contains(tokens[position].Text))
			{
				position += IsWord(position, "COMMENT") ? 2 : 1;
			}
		}

		/// <summary>
		/// BEFORE|AFTER INSERT|UPDATE|DELETE ON table FOR EACH ROW [FOLLOWS|PRECEDES trigger]: the table is a reference.
		/// </summary>
		private void ReadTriggerHeader(SourceObjectModel model)
		{
			while (!IsEnd(position) && !IsWord(position, "ON"))
				position++;
			position++;
			int start = position;
			string database;
			string table = ReadQualifiedName(out database);
			if (table != null)
				AddReference(model, table, database, DbObjectType.Table, start, position - 1);
			while (!IsEnd(position) && !IsWord(position, "ROW"))
				position++;
			position++;
			if (IsWord(position, "FOLLOWS") || IsWord(position, "PRECEDES"))
				position += 2;
		}

		private void ReadBody(SourceObjectModel model, int start)
		{
			FindDefinedNames(start);
			Stack<bool> functionParentheses = new Stack<bool>();
			bool insertStatement = false, indexStatement = false;
			for (int i = start; !IsEnd(i); i++)
			{
				IToken token = tokens[i];
				if (token.Type == MySqlTokens.Delimiter || token.Type == MySqlTokens.Semicolon)
				{
					insertStatement = indexStatement = false;
					continue;
				}
				if (token.Type == MySqlTokens.LeftParenthesis)
				{
					functionParentheses.Push(!tableGroups.Contains(i) && !(IsWord(i + 1, "SELECT") || IsWord(i + 1, "WITH") || IsPunctuation(i + 1, MySqlTokens.LeftParenthesis)));
					continue;
				}
				if (token.Type == MySqlTokens.RightParenthesis)
				{
					if (functionParentheses.Count > 0)
						functionParentheses.Pop();
					continue;
				}
				if (skipped.Contains(i))
					continue;
				bool inFunction = functionParentheses.Count > 0 && functionParentheses.Peek();
				if (IsName(i))
				{
					// A name after AS is an alias or, in CAST(x AS DATETIME(3)), a data type; after OPEN or FOR r IN, a cursor
					// given its arguments (OPEN c(1)); after INDEX, KEY, UNIQUE, FULLTEXT, SPATIAL or IF NOT EXISTS, an index given its
					// columns: no call.
					if (IsPunctuation(i - 1, MySqlTokens.Dot) || IsWord(i - 1, "AS") || IsWord(i - 1, "OPEN") || IsWord(i - 1, "IN") && IsWord(i - 3, "FOR") || IsWord(i - 1, "INDEX") || IsWord(i - 1, "KEY")
						|| IsWord(i - 1, "UNIQUE") || IsWord(i - 1, "FULLTEXT") || IsWord(i - 1, "SPATIAL") || IsWord(i - 1, "EXISTS"))
						continue;
					// A type with its length (CONVERT(x, DATETIME(3)), ALTER TABLE ... ADD c BIT(8), an Oracle-mode routine's
					// v VARCHAR2(20)): MariaDB reads none of these words followed by a parenthesis as a call.
					if (token.Type == MySqlTokens.Identifier && LengthTypes.Contains(token.Text))
						continue;
					// NEXTVAL(s), LASTVAL(s), SETVAL(s, n), NEXT VALUE FOR s and PREVIOUS VALUE FOR s read the sequence s.
					if (IsPunctuation(i - 1, MySqlTokens.LeftParenthesis) && (IsWord(i - 2, "NEXTVAL") || IsWord(i - 2, "LASTVAL") || IsWord(i - 2, "SETVAL")) || IsWord(i - 1, "FOR") && IsWord(i - 2, "VALUE"))
					{
						i = ReadTables(model, i, false, true) - 1;
						continue;
					}
					// JSON_TABLE's COLUMNS (...) defines its columns (names, types, paths): no call in it.
					if (IsWord(i, "COLUMNS") && IsPunctuation(i + 1, MySqlTokens.LeftParenthesis))
					{
						i = SkipGroup(i + 1) - 1;
						continue;
					}
					i = ReadCall(model, i, DbObjectType.Function) - 1;
					continue;
				}
				if (inFunction || token.Type == MySqlTokens.String || token.Type == MySqlTokens.Variable)
					continue;
				if ((IsWord(i, "INSERT") || IsWord(i, "REPLACE")) && !IsPunctuation(i + 1, MySqlTokens.LeftParenthesis))
				{
					// INTO may be left out: INSERT t (a) VALUES (1) writes t.
					insertStatement = true;
					i = ReadTables(model, i + 1, false, true) - 1;
				}
				else if (IsWord(i, "FROM") || IsWord(i, "JOIN") || IsWord(i, "STRAIGHT_JOIN"))
					i = ReadTables(model, i + 1, IsWord(i, "FROM"), false) - 1;
				else if (IsWord(i, "UPDATE") && !IsWord(i - 1, "KEY") && !IsWord(i - 1, "ON") && !IsWord(i - 1, "FOR") && !IsWord(i - 1, "BEFORE") && !IsWord(i - 1, "AFTER"))
					i = ReadTables(model, i + 1, true, false) - 1;
				else if (IsWord(i, "INDEX") && (IsWord(i - 1, "CREATE") || IsWord(i - 1, "UNIQUE") || IsWord(i - 1, "FULLTEXT") || IsWord(i - 1, "SPATIAL")))
					indexStatement = true;
				else if (IsWord(i, "ON") && indexStatement || IsWord(i, "REFERENCES"))
					i = ReadTables(model, i + 1, false, true) - 1;
				else if (IsWord(i, "INTO") && insertStatement)
					i = ReadTables(model, i + 1, false, true) - 1;
				else if (IsWord(i, "TABLE") && IsWord(i - 1, "TRUNCATE"))
					i = ReadTables(model, i + 1, false, true) - 1;
				else if (IsWord(i, "CALL") && IsName(i + 1))
					i = ReadCall(model, i + 1, DbObjectType.Procedure) - 1;
				else if (IsWord(i, "DECLARE"))
					i = SkipDeclaration(i) - 1;
			}
		}

		/// <summary>
		/// A name followed by an opening parenthesis (or, after CALL, any name) is a call of a routine; the index after
		/// what was read.
		/// </summary>
		private int ReadCall(SourceObjectModel model, int index, DbObjectType kind)
		{
			int start = index;
			position = index;
			string database;
			string name = ReadQualifiedName(out database);
			if (name != null && (kind == DbObjectType.Procedure || IsPunctuation(position, MySqlTokens.LeftParenthesis)))
				AddReference(model, name, database, kind, start, position - 1);
			return position;
		}

		/// <summary>
		/// The table list after FROM or UPDATE (with commas) or a single table (JOIN, INTO, TABLE); each name is a reference
		/// to a table or view, unless the text defines it. After FROM or JOIN a name followed by a parenthesis is a table
		/// function; after INTO the parenthesis holds the columns written (columnList).
		/// </summary>
		private int ReadTables(SourceObjectModel model, int index, bool list, bool columnList)
		{
			position = index;
			while (!IsEnd(position) && tokens[position].Type != MySqlTokens.QuotedIdentifier && TableModifiers.Contains(tokens[position].Text))
				position++;
			while (true)
			{
				if (IsPunctuation(position, MySqlTokens.LeftParenthesis))
				{
					// A subquery is read as such; a parenthesized join ("from (a join b on(...))", as SHOW CREATE VIEW
					// writes it) holds tables.
					if (IsWord(position + 1, "SELECT") || IsWord(position + 1, "WITH"))
						return position;
					tableGroups.Add(position);
					position++;
					continue;
				}
				if (!IsName(position) || IsWord(position, "DUAL"))
					break;
				int start = position;
				string database;
				string name = ReadQualifiedName(out database);
				if (!columnList && IsPunctuation(position, MySqlTokens.LeftParenthesis))
					return start;
				if (database != null || !definedNames.Contains(name))
					AddReference(model, name, database, DbObjectType.TableSource, start, position - 1);
				if (IsWord(position, "AS"))
					position += 2;
				else if (IsName(position))
					position++;
				if (!list || !IsPunctuation(position, MySqlTokens.Comma))
					break;
				position++;
			}
			return position;
		}

		/// <summary>
		/// A variable or condition declaration is passed (its type is no call); a variable's DEFAULT, a cursor's SELECT
		/// and a handler's statement are read.
		/// </summary>
		private int SkipDeclaration(int index)
		{
			for (int i = index + 1; !IsEnd(i); i++)
			{
				if (IsWord(i, "HANDLER") || IsWord(i, "DEFAULT"))
					return i + 1;
				if (IsWord(i, "CURSOR"))
				{
					while (!IsEnd(i) && !IsWord(i, "FOR"))
						i++;
					return i + 1;
				}
				if (tokens[i].Type == MySqlTokens.Delimiter || tokens[i].Type == MySqlTokens.Semicolon)
					return i;
			}
			return tokens.Count - 1;
		}

		/// <summary>
		/// Names of common table expressions (WITH name [(columns)] AS (...), ...) and of tables and sequences the text creates
		/// (CREATE [OR REPLACE] [TEMPORARY] TABLE|SEQUENCE); the expressions' names and column lists are passed over when reading.
		/// </summary>
		private void FindDefinedNames(int start)
		{
			for (int i = start; !IsEnd(i); i++)
			{
				if (IsWord(i, "CREATE"))
				{
					int j = IsWord(i + 1, "OR") && IsWord(i + 2, "REPLACE") ? i + 3 : i + 1;
					if (IsWord(j, "TEMPORARY"))
						j++;
					if (!IsWord(j, "TABLE") && !IsWord(j, "SEQUENCE"))
						continue;
					j++;
					if (IsWord(j, "IF"))
						j += 3;
					if (IsName(j))
					{
						definedNames.Add(NameOf(tokens[j]));
						skipped.Add(j);
						if (IsPunctuation(j + 1, MySqlTokens.LeftParenthesis))
							MarkSkipped(j + 1, SkipGroup(j + 1));
					}
					continue;
				}
				if (!IsWord(i, "WITH") || IsWord(i + 1, "ROLLUP") || IsWord(i + 1, "CHECK") || IsWord(i + 1, "CASCADED") || IsWord(i + 1, "LOCAL"))
					continue;
				int k = IsWord(i + 1, "RECURSIVE") ? i + 2 : i + 1;
				while (IsName(k))
				{
					definedNames.Add(NameOf(tokens[k]));
					skipped.Add(k);
					k++;
					if (IsPunctuation(k, MySqlTokens.LeftParenthesis))
					{
						int after = SkipGroup(k);
						MarkSkipped(k, after);
						k = after;
					}
					if (!IsWord(k, "AS") || !IsPunctuation(k + 1, MySqlTokens.LeftParenthesis))
						break;
					k = SkipGroup(k + 1);
					if (!IsPunctuation(k, MySqlTokens.Comma))
						break;
					k++;
				}
			}
		}

		private void MarkSkipped(int from, int to)
		{
			for (int i = from; i < to; i++)
			{
				if (tokens[i].Type != MySqlTokens.LeftParenthesis && tokens[i].Type != MySqlTokens.RightParenthesis)
					skipped.Add(i);
			}
		}

		private void AddReference(SourceObjectModel model, string name, string database, DbObjectType kind, int first, int last)
		{
			TextSpan span = new TextSpan(tokens[first].Start, tokens[last].End);
			ScriptLocation script = connection.Location as ScriptLocation;
			ScriptLocation location = new ScriptLocation(script?.ProviderId, script?.Id, span, LocationType.Inner);
			model.AddReference(new DbObjectReference
			{
				Name = name,
				ObjectType = kind,
				ReferenceType = DbObjectReferenceType.Unresolved,
				Location = location,
				Parent = database == null ? null : new DbObjectReference { Name = database, ObjectType = DbObjectType.Database, Location = location }
			});
		}

		/// <summary>
		/// name or database.name at position, which moves past it; null when no name is there.
		/// </summary>
		private string ReadQualifiedName(out string database)
		{
			database = null;
			if (!IsName(position))
				return null;
			string name = NameOf(tokens[position++]);
			if (IsPunctuation(position, MySqlTokens.Dot) && !IsEnd(position + 1) && (IsName(position + 1) || tokens[position + 1].Type != MySqlTokens.Dot))
			{
				database = name;
				name = NameOf(tokens[position + 1]);
				position += 2;
			}
			return name;
		}

		/// <summary>
		/// The index just past the parenthesis that closes the one at index.
		/// </summary>
		private int SkipGroup(int index)
		{
			int depth = 0;
			for (int i = index; !IsEnd(i); i++)
			{
				if (tokens[i].Type == MySqlTokens.LeftParenthesis)
					depth++;
				else if (tokens[i].Type == MySqlTokens.RightParenthesis && --depth == 0)
					return i + 1;
			}
			return tokens.Count - 1;
		}

		private bool IsEnd(int index)
		{
			return index < 0 || index >= tokens.Count || tokens[index].Type == MySqlTokens.Eof;
		}

		/// <summary>
		/// A plain or quoted name (with ANSI_QUOTES, a double-quoted one too); a word after a dot is always a name.
		/// </summary>
		private bool IsName(int index)
		{
			if (IsEnd(index))
				return false;
			IToken token = tokens[index];
			return token.Type == MySqlTokens.Identifier || token.Type == MySqlTokens.QuotedIdentifier || AnsiQuotes && token.Type == MySqlTokens.String && token.Text.StartsWith("\"");
		}

		private bool IsWord(int index, string word)
		{
			return !IsEnd(index) && tokens[index].Type != MySqlTokens.QuotedIdentifier && tokens[index].Type != MySqlTokens.String && string.Equals(tokens[index].Text, word, StringComparison.OrdinalIgnoreCase);
		}

		private bool IsPunctuation(int index, int type)
		{
			return !IsEnd(index) && tokens[index].Type == type;
		}

		private static string NameOf(IToken token)
		{
			string text = token.Text;
			if (text.Length >= 2 && (text[0] == '`' || text[0] == '"') && text[text.Length - 1] == text[0])
				return text.Substring(1, text.Length - 2).Replace(new string(text[0], 2), text[0].ToString());
			return text;
		}
	}
}
