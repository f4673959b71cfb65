/*
 * Turns comparison results into MySQL statements. For data, it quotes names and formats literals
 * for INSERT, UPDATE and DELETE. For schema, non-table objects are dropped and created again. For
 * a table, the SHOW CREATE TABLE texts of both sides are parsed into TableParts and compared. The
 * result comes in up to three ALTER TABLE statements: foreign keys dropped, then one statement
 * with every other change, then foreign keys added. This way no key is missing while the columns
 * it uses change. FormatScript ends each statement, and the header and footer turn foreign key
 * checks off and back on around the script.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Devart.SytaTor.Compare.MySql
{
	/// <summary>
	/// MySQL's synchronization SQL. A changed table is altered column by column and key by key (its
	/// rows stay); other changed objects are dropped and made again. Names are quoted with backticks,
	/// strings escaped as the server reads them with its default SQL mode.
	/// </summary>
	public class MySqlDmlGenerator : IDmlGenerator
	{
		/// <summary>
		/// Removes the table's AUTO_INCREMENT counter, with the spaces before it, so that a
		/// different counter alone never produces an options clause. For example, "ENGINE=InnoDB
		/// AUTO_INCREMENT=42 DEFAULT CHARSET=utf8mb4" becomes "ENGINE=InnoDB DEFAULT
		/// CHARSET=utf8mb4".
		/// </summary>
		private static readonly Regex AutoIncrement = new Regex(@"\s*AUTO_INCREMENT=\d+", RegexOptions.IgnoreCase);
		/// <summary>
		/// Matches CHARSET=word and COLLATE=word, including the CHARSET in "DEFAULT CHARSET=". It
		/// is case sensitive, so only upper-case option names count.
		/// </summary>
		private static readonly Regex Charset = new Regex(@"\b(?:CHARSET|COLLATE)=\w+");
		/// <summary>
		/// Group 1 is an option name in capitals and underscores. The value after = is either a
		/// single-quoted string, which may contain '' or backslash escapes, or a run of non-space
		/// characters, so text inside a quoted COMMENT is never taken for another option.
		/// </summary>
		private static readonly Regex TableOption = new Regex(@"\b([A-Z_]+)=(?:'(?:[^'\\]|''|\\.)*'|\S+)");
		/// <summary>
		/// Options that are cleared with =0 when the source drops them; every other dropped option,
		/// except COMMENT, gets =DEFAULT.
		/// </summary>
		private static readonly string[] ResetToZero = { "KEY_BLOCK_SIZE", "CHECKSUM", "MAX_ROWS", "MIN_ROWS", "AVG_ROW_LENGTH", "DELAY_KEY_WRITE" };
		/// <summary>
		/// Matches a backtick-quoted name, including doubled backticks inside it, exactly as
		/// QuoteIdentifier writes it.
		/// </summary>
		private static readonly Regex QuotedName = new Regex(@"`(?:[^`]|``)*`");
		/// <summary>
		/// The lazy .*? finds the first object word after CREATE, so "CREATE DEFINER=... PROCEDURE"
		/// also matches. Singleline lets the match run across lines.
		/// </summary>
		private static readonly Regex CompoundStatement = new Regex(@"^\s*CREATE\b.*?\b(PROCEDURE|FUNCTION|TRIGGER|EVENT)\b", RegexOptions.IgnoreCase | RegexOptions.Singleline);

		public string QuoteIdentifier(string name)
		{
			// Doubles each backtick inside the name, so a`b becomes `a``b`.
			return "`" + name.Replace("`", "``") + "`";
		}

		public string FormatLiteral(object value)
		{
			// The type decides the form. Booleans become 1 or 0, byte arrays become hex (bytes 0A
			// FF give X'0AFF', and an empty array gives ''), Guids are quoted in hyphenated form,
			// and anything not listed is converted to invariant text and quoted as a string.
			switch (value)
			{
				case null:
				case DBNull _:
					return "NULL";
				case bool flag:
					return flag ? "1" : "0";
				case byte[] bytes:
					return bytes.Length == 0 ? "''" : "X'" + BitConverter.ToString(bytes).Replace("-", string.Empty) + "'";
				case DateTime date:
					// Fractional seconds are written only when they are non-zero, to six digits.
					// So 12:30:05.25 is written as '... 12:30:05.250000', and ticks below a
					// microsecond are dropped.
					return "'" + date.ToString(date.TimeOfDay.Ticks % TimeSpan.TicksPerSecond == 0 ? "yyyy-MM-dd HH:mm:ss" : "yyyy-MM-dd HH:mm:ss.ffffff", CultureInfo.InvariantCulture) + "'";
				case DateTimeOffset dateOffset:
					// Only the clock time stored in the offset value is written; the offset itself
					// is left out.
					return FormatLiteral(dateOffset.DateTime);
				case TimeSpan time:
					return "'" + FormatTime(time) + "'";
				case float single:
					// The "R" format keeps enough digits to read back the same value, and the
					// invariant culture keeps the decimal point whatever the user's locale is.
					return single.ToString("R", CultureInfo.InvariantCulture);
				case double number:
					return number.ToString("R", CultureInfo.InvariantCulture);
				case decimal money:
					return money.ToString(CultureInfo.InvariantCulture);
				case sbyte _:
				case byte _:
				case short _:
				case ushort _:
				case int _:
				case uint _:
				case long _:
				case ulong _:
				case System.Numerics.BigInteger _:
					return Convert.ToString(value, CultureInfo.InvariantCulture);
				case Guid guid:
					return "'" + guid.ToString("D") + "'";
				default:
					return QuoteString(Convert.ToString(value, CultureInfo.InvariantCulture));
			}
		}

		private static string FormatTime(TimeSpan time)
		{
			// The hours are written as a total, not wrapped at 24. For example, minus 1 day
			// 2:03:04.5 gives "-26:03:04.500000": the sign is taken first, the rest is formatted
			// from the absolute value, and 5,000,000 ticks divided by 10 gives 500000
			// microseconds.
			string sign = time < TimeSpan.Zero ? "-" : string.Empty;
			time = time.Duration();
			string text = sign + ((long)time.TotalHours).ToString(CultureInfo.InvariantCulture) + ":" + time.Minutes.ToString("00") + ":" + time.Seconds.ToString("00");
			long fraction = time.Ticks % TimeSpan.TicksPerSecond;
			return fraction == 0 ? text : text + "." + (fraction / 10).ToString("000000");
		}

		private static string QuoteString(string text)
		{
			// Uses backslash escapes for the characters the server treats as special. For example,
			// It's becomes 'It\'s', and Ctrl-Z becomes \Z.
			StringBuilder quoted = new StringBuilder("'", text.Length + 2);
			foreach (char c in text)
			{
				switch (c)
				{
					case '\0': quoted.Append("\\0"); break;
					case '\'': quoted.Append("\\'"); break;
					case '\\': quoted.Append("\\\\"); break;
					case '\n': quoted.Append("\\n"); break;
					case '\r': quoted.Append("\\r"); break;
					case '\u001a': quoted.Append("\\Z"); break;
					default: quoted.Append(c); break;
				}
			}
			return quoted.Append('\'').ToString();
		}

		public IList<string> GetCreateStatements(SchemaObjectDefinition source)
		{
			return new[] { source.Text };
		}

		public IList<string> GetDropStatements(SchemaObjectDefinition target)
		{
			// The object type is upper-cased, so a "Procedure" named p gives DROP PROCEDURE IF
			// EXISTS `p`. The name is quoted as a single identifier, with no schema in front.
			return new[] { "DROP " + target.ObjectType.ToUpperInvariant() + " IF EXISTS " + QuoteIdentifier(target.Name) };
		}

		public IList<string> GetAlterStatements(SchemaObjectDefinition source, SchemaObjectDefinition target, IDictionary<string, string> renamedColumns = null)
		{
			// Every object type other than exactly "Table" is replaced by dropping it and creating
			// it again.
			if (source.ObjectType != "Table")
				return GetDropStatements(target).Concat(GetCreateStatements(source)).ToList();
			// Keys are the target's old names and values are the source's new names, both quoted
			// so they match the keys that TableParts produces. For example, {qty: quantity}
			// becomes {`qty`: `quantity`}.
			Dictionary<string, string> renamed = (renamedColumns ?? new Dictionary<string, string>()).ToDictionary(r => QuoteIdentifier(r.Key), r => QuoteIdentifier(r.Value));
			TableParts to = TableParts.Parse(source.Text);
			// A column's name is not case sensitive: the target's column named in another case is the source's, renamed (its values kept).
			foreach (string name in TableParts.Parse(target.Text).Columns.Keys.Where(n => !renamed.ContainsKey(n) && !to.Columns.ContainsKey(n)).ToList())
				foreach (string match in to.Columns.Keys.Where(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase)))
					renamed[name] = match;
			// The target is parsed after its columns are renamed, so a renamed column compares
			// under its new name instead of being dropped and added again, which keeps its values.
			TableParts from = TableParts.Parse(RenameColumns(target.Text, renamed));
			string table = "ALTER TABLE " + QuoteIdentifier(target.Name) + " ";
			List<string> statements = new List<string>();
			// A constraint counts as unchanged only when both its name and its full text match, so
			// a changed foreign key is dropped here and added again in the last statement.
			List<string> dropForeignKeys = from.Constraints.Where(c => c.Value.Contains("FOREIGN KEY") && !to.Constraints.Contains(c)).Select(c => "DROP FOREIGN KEY " + c.Key).ToList();
			if (dropForeignKeys.Count > 0)
				statements.Add(table + string.Join(", ", dropForeignKeys));
			List<string> clauses = new List<string>();
			foreach (KeyValuePair<string, string> constraint in from.Constraints.Where(c => !c.Value.Contains("FOREIGN KEY") && !to.Constraints.Contains(c)))
				clauses.Add("DROP CONSTRAINT " + constraint.Key);
			// Key lines with no name are stored under their whole text, so they can only match a
			// line with identical text.
			foreach (KeyValuePair<string, string> key in from.Keys.Where(k => !to.Keys.Contains(k)))
				clauses.Add(key.Key == "PRIMARY" ? "DROP PRIMARY KEY" : "DROP INDEX " + key.Key);
			foreach (KeyValuePair<string, string> column in from.Columns.Where(c => !to.Columns.ContainsKey(c.Key)))
				clauses.Add("DROP COLUMN " + column.Key);
			// A column of the table's character set takes the new one only when it is modified with the table.
			bool recode = string.Join(" ", Charset.Matches(to.Options).Cast<Match>().Select(m => m.Value)) != string.Join(" ", Charset.Matches(from.Options).Cast<Match>().Select(m => m.Value));
			// Follows the target's column order as the clauses are applied, so that each column's
			// position can be checked against the moves already made.
			List<string> targetOrder = from.Columns.Keys.Where(to.Columns.ContainsKey).ToList();
			string previous = null;
			foreach (KeyValuePair<string, string> column in to.Columns)
			{
				// Every ADD, MODIFY and CHANGE carries a position, so the columns end up in the
				// source's order.
				string position = previous == null ? " FIRST" : " AFTER " + previous;
				int targetIndex = targetOrder.IndexOf(column.Key);
				if (targetIndex < 0)
					clauses.Add("ADD COLUMN " + column.Value + position);
				else if (renamed.ContainsValue(column.Key) || from.Columns[column.Key] != column.Value || recode || (targetIndex == 0 ? null : targetOrder[targetIndex - 1]) != previous)
				{
					// When the source column came from a rename, CHANGE carries the target's old
					// name; otherwise MODIFY is used.
					string oldName = renamed.FirstOrDefault(r => r.Value == column.Key).Key;
					clauses.Add((oldName == null ? "MODIFY COLUMN " : "CHANGE COLUMN " + oldName + " ") + column.Value + position);
					targetOrder.Remove(column.Key);
					targetOrder.Insert(previous == null ? 0 : targetOrder.IndexOf(previous) + 1, column.Key);
				}
				previous = column.Key;
			}
			// Keys and constraints are added after the column clauses, so they can use columns
			// added in the same statement.
			foreach (KeyValuePair<string, string> key in to.Keys.Where(k => !from.Keys.Contains(k)))
				clauses.Add("ADD " + key.Value);
			foreach (KeyValuePair<string, string> constraint in to.Constraints.Where(c => !c.Value.Contains("FOREIGN KEY") && !from.Constraints.Contains(c)))
				clauses.Add("ADD " + constraint.Value);
			string options = AutoIncrement.Replace(to.Options, string.Empty).Trim();
			string fromOptions = AutoIncrement.Replace(from.Options, string.Empty).Trim();
			// An option the source no longer has is given back its default; leaving it out keeps the target's.
			foreach (string removed in OptionNames(fromOptions).Except(OptionNames(options)))
				clauses.Add(removed + (removed == "COMMENT" ? "=''" : ResetToZero.Contains(removed) ? "=0" : "=DEFAULT"));
			if (from.Options.Contains("WITH SYSTEM VERSIONING") && !options.Contains("WITH SYSTEM VERSIONING"))
				clauses.Add("DROP SYSTEM VERSIONING");
			// When the option text differs, the source's whole option text becomes one clause.
			// REMOVE PARTITIONING is added when the source has lost its partitioning.
			if (options != fromOptions && options.Length > 0)
				clauses.Add(options + (from.Options.Contains("PARTITION BY") && !options.Contains("PARTITION BY") ? " REMOVE PARTITIONING" : string.Empty));
			if (clauses.Count > 0)
				statements.Add(table + string.Join(", ", clauses));
			// Foreign keys are added last, after the columns and keys they use exist.
			List<string> addForeignKeys = to.Constraints.Where(c => c.Value.Contains("FOREIGN KEY") && !from.Constraints.Contains(c)).Select(c => "ADD " + c.Value).ToList();
			if (addForeignKeys.Count > 0)
				statements.Add(table + string.Join(", ", addForeignKeys));
			return statements;
		}

		private static IEnumerable<string> OptionNames(string options)
		{
			// For example, "ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='X=Y'" gives ENGINE,
			// CHARSET and COMMENT. The quoted value is consumed whole, so X is never counted.
			return TableOption.Matches(options).Cast<Match>().Select(m => m.Groups[1].Value);
		}

		/// <summary>
		/// The table's text with its columns' quoted names of renamed (quoted too) given the new names, in the column and
		/// key lines (a foreign key's referenced columns stay).
		/// </summary>
		private static string RenameColumns(string text, IDictionary<string, string> renamed)
		{
			if (renamed.Count == 0)
				return text;
			string[] lines = text.Split('\n');
			// Starts at the second line, so the CREATE TABLE line, which holds the table's name,
			// is never renamed. Names are replaced only on an exact, case-sensitive match of the
			// quoted text.
			for (int i = 1; i < lines.Length; i++)
			{
				int references = lines[i].IndexOf(" REFERENCES ", StringComparison.Ordinal);
				string head = references < 0 ? lines[i] : lines[i].Substring(0, references);
				lines[i] = QuotedName.Replace(head, m => renamed.TryGetValue(m.Value, out string name) ? name : m.Value) + (references < 0 ? string.Empty : lines[i].Substring(references));
			}
			return string.Join("\n", lines);
		}

		public string GetInsertStatement(string tableName, IList<string> columns, object[] values)
		{
			// Columns and values are paired by position. For example, table t with columns id,
			// name and values 1, O'Neil gives INSERT INTO `t` (`id`, `name`) VALUES (1,
			// 'O\'Neil').
			return "INSERT INTO " + QuoteIdentifier(tableName) + " (" + string.Join(", ", columns.Select(QuoteIdentifier)) + ") VALUES (" + string.Join(", ", values.Select(FormatLiteral)) + ")";
		}

		public string GetUpdateStatement(string tableName, IList<string> columns, object[] values, IList<int> changedColumns, IList<string> keyColumns, object[] keyValues)
		{
			// The changed column numbers index into both columns and values, and only those
			// columns are set.
			return "UPDATE " + QuoteIdentifier(tableName) + " SET " + string.Join(", ", changedColumns.Select(i => QuoteIdentifier(columns[i]) + " = " + FormatLiteral(values[i]))) + Where(keyColumns, keyValues);
		}

		public string GetDeleteStatement(string tableName, IList<string> keyColumns, object[] keyValues)
		{
			return "DELETE FROM " + QuoteIdentifier(tableName) + Where(keyColumns, keyValues);
		}

		private string Where(IList<string> keyColumns, object[] keyValues)
		{
			// A null key value is tested with IS NULL, because = NULL never matches a row. For
			// example, keys a=1 and b=null give WHERE `a` = 1 AND `b` IS NULL.
			return " WHERE " + string.Join(" AND ", keyColumns.Select((k, i) => QuoteIdentifier(k) + (keyValues[i] == null || keyValues[i] is DBNull ? " IS NULL" : " = " + FormatLiteral(keyValues[i]))));
		}

		public IList<string> GetScriptHeader(bool disableForeignKeys)
		{
			// Turning the checks off lets rows and keys be written in any order; the footer turns
			// them back on at the end of the script.
			return disableForeignKeys ? new[] { "SET FOREIGN_KEY_CHECKS = 0" } : new string[0];
		}

		public IList<string> GetScriptFooter(bool disableForeignKeys)
		{
			return disableForeignKeys ? new[] { "SET FOREIGN_KEY_CHECKS = 1" } : new string[0];
		}

		/// <summary>
		/// Routines, triggers and events hold semicolons of their own: they go between DELIMITER lines.
		/// </summary>
		public string FormatScript(IEnumerable<string> statements)
		{
			StringBuilder script = new StringBuilder();
			foreach (string statement in statements)
			{
				// A routine, trigger or event that has a semicolon inside it ends with $$ between
				// DELIMITER lines. Every other statement ends with a semicolon.
				if (CompoundStatement.IsMatch(statement) && statement.Contains(";"))
					script.Append("DELIMITER $$").AppendLine().Append(statement).Append(" $$").AppendLine().Append("DELIMITER ;").AppendLine();
				else
					script.Append(statement).Append(';').AppendLine();
			}
			return script.ToString();
		}

		/// <summary>
		/// A SHOW CREATE TABLE text split into its column lines (by name), its key lines (PRIMARY or
		/// by name), its constraint lines (by name) and the table options after the closing bracket.
		/// </summary>
		private class TableParts
		{
			/// <summary>
			/// Each dictionary maps a quoted name, PRIMARY or, for an unnamed key, the whole line,
			/// to the line's text without its trailing comma.
			/// </summary>
			public readonly Dictionary<string, string> Columns = new Dictionary<string, string>();
			public readonly Dictionary<string, string> Keys = new Dictionary<string, string>();
			public readonly Dictionary<string, string> Constraints = new Dictionary<string, string>();
			public string Options = string.Empty;

			private static readonly Regex Name = new Regex(@"^(`(?:[^`]|``)*`)");
			private static readonly Regex KeyName = new Regex(@"^(?:UNIQUE |FULLTEXT |SPATIAL )?(?:KEY|INDEX) (`(?:[^`]|``)*`)");

			public static TableParts Parse(string text)
			{
				TableParts parts = new TableParts();
				// The body lies between the first "(\n" and the last "\n)". Text with no such
				// brackets throws a FormatException that includes the text itself.
				int open = text.IndexOf("(\n", StringComparison.Ordinal);
				int close = text.LastIndexOf("\n)", StringComparison.Ordinal);
				if (open < 0 || close < open)
					throw new FormatException("The table's definition cannot be read: " + text);
				// For example, "CREATE TABLE `t` (\n  `id` int NOT NULL,\n  PRIMARY KEY (`id`)\n)
				// ENGINE=InnoDB" gives the column `id` with "`id` int NOT NULL", the key PRIMARY,
				// and the options "ENGINE=InnoDB".
				parts.Options = text.Substring(close + 2).Trim();
				foreach (string rawLine in text.Substring(open + 2, close - open - 2).Split('\n'))
				{
					string line = rawLine.Trim().TrimEnd(',');
					if (line.Length == 0)
						continue;
					Match name;
					if (line.StartsWith("`"))
						parts.Columns[Name.Match(line).Groups[1].Value] = line;
					else if (line.StartsWith("PRIMARY KEY"))
						parts.Keys["PRIMARY"] = line;
					else if ((name = KeyName.Match(line)).Success)
						parts.Keys[name.Groups[1].Value] = line;
					else if (line.StartsWith("CONSTRAINT "))
						parts.Constraints[Name.Match(line.Substring("CONSTRAINT ".Length)).Groups[1].Value] = line;
					else
						parts.Keys[line] = line;
				}
				return parts;
			}
		}
	}
}
