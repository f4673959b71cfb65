using System;
using System.Text;
using Devart.SytaTor.DbObjects;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// A column of a MySQL table, known by its line in the table's SHOW CREATE TABLE text (`name` type … COMMENT '…').
	/// A comment set on a column of a table rewrites that line in the table's definition, so the table's script carries it.
	/// </summary>
	public class MySqlDbColumn : DbColumn
	{
		private static readonly MySqlSchemaObjectNameConverter NameConverter = new MySqlSchemaObjectNameConverter();
		private readonly MySqlDbObject table;

		public MySqlDbColumn(MySqlDbObject table, string name, string definition)
		{
			this.table = table;
			Name = name;
			Definition = definition;
		}

		public override string Name { get; }

		/// <summary>
		/// The column's line of its table's definition, without the separating comma.
		/// </summary>
		public string Definition { get; private set; }

		public override string Owner
		{
			get { return table.Owner; }
		}

		public override string SchemaName
		{
			get { return string.Empty; }
		}

		public override string FullName
		{
			get { return NameConverter.Build(SchemaObjectNameFormat.Normal, Owner, table.Name, Name); }
		}

		public override DbObject OwnerObject
		{
			get { return table; }
		}

		public override IDatabase Database
		{
			get { return table.Database; }
			set { table.Database = value; }
		}

		public override IDataConnectionSupport ConnectionSupport
		{
			get { return table.ConnectionSupport; }
		}

		/// <summary>
		/// The text of the COMMENT clause; empty when the column has none.
		/// </summary>
		public override string Comment
		{
			get
			{
				int start, end;
				return FindComment(Definition, out start, out end) ? Unquote(Definition.Substring(start, end - start)) : string.Empty;
			}
			set
			{
				int start, end;
				string clause = string.IsNullOrEmpty(value) ? string.Empty : " COMMENT '" + NameConverter.DoubleStringQuote(value) + "'";
				string definition;
				if (FindComment(Definition, out start, out end))
				{
					int clauseStart = Definition.LastIndexOf(" COMMENT", start, StringComparison.OrdinalIgnoreCase);
					definition = Definition.Substring(0, clauseStart) + clause + Definition.Substring(end + 1);
				}
				else
				{
					// A column's CHECK comes last in its line.
					int check = FindKeyword(Definition, "CHECK");
					definition = check < 0 ? Definition + clause : Definition.Substring(0, check - 1) + clause + Definition.Substring(check - 1);
				}
				table.ReplaceColumnDefinition(this, Definition, definition);
				Definition = definition;
			}
		}

		public override string GetObjectId()
		{
			return ObjectType + ":" + FullName;
		}

		/// <summary>
		/// The column is read with its table.
		/// </summary>
		public override void Describe(bool force)
		{
		}

		public override string GetDdlText(object options)
		{
			return Definition;
		}

		/// <summary>
		/// A copy of the column on its table; a column of that table copied into takes this column's line.
		/// </summary>
		public override IDbObject CloneTo(IDbObject target)
		{
			if (target == null)
			{
				return new MySqlDbColumn(table, Name, Definition);
			}
			MySqlDbColumn column = target as MySqlDbColumn;
			if (column == null)
			{
				throw new ArgumentException("A MySQL column is copied into a MySQL column only.", nameof(target));
			}
			column.table.ReplaceColumnDefinition(column, column.Definition, Definition);
			column.Definition = Definition;
			return column;
		}

		/// <summary>
		/// Where the quoted text of the COMMENT clause lies (inside the quotes); quoted names, strings and brackets are
		/// skipped, so a default value holding the word is not taken for it.
		/// </summary>
		private static bool FindComment(string definition, out int start, out int end)
		{
			start = end = -1;
			int keyword = FindKeyword(definition, "COMMENT");
			if (keyword < 0)
			{
				return false;
			}
			int quote = keyword + "COMMENT".Length;
			while (quote < definition.Length && char.IsWhiteSpace(definition[quote]))
			{
				quote++;
			}
			if (quote >= definition.Length || definition[quote] != '\'')
			{
				return false;
			}
			start = quote + 1;
			end = SkipQuoted(definition, quote);
			return end < definition.Length;
		}

		/// <summary>
		/// The position of a keyword that stands outside quotes and brackets; -1 when there is none.
		/// </summary>
		private static int FindKeyword(string definition, string keyword)
		{
			int depth = 0;
			for (int i = 0; i < definition.Length; i++)
			{
				char c = definition[i];
				if (c == '\'' || c == '"' || c == '`')
				{
					i = SkipQuoted(definition, i);
				}
				else if (c == '(')
				{
					depth++;
				}
				else if (c == ')')
				{
					depth--;
				}
				else if (depth == 0 && i > 0 && char.IsWhiteSpace(definition[i - 1]) && string.Compare(definition, i, keyword, 0, keyword.Length, StringComparison.OrdinalIgnoreCase) == 0
					&& (i + keyword.Length == definition.Length || !char.IsLetterOrDigit(definition[i + keyword.Length])))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// The position of the quote that closes the one at start (a doubled quote or a backslash escape stays inside).
		/// </summary>
		private static int SkipQuoted(string text, int start)
		{
			char quote = text[start];
			for (int i = start + 1; i < text.Length; i++)
			{
				if (text[i] == '\\' && quote != '`')
				{
					i++;
				}
				else if (text[i] == quote)
				{
					if (i + 1 < text.Length && text[i + 1] == quote)
					{
						i++;
					}
					else
					{
						return i;
					}
				}
			}
			return text.Length;
		}

		/// <summary>
		/// The text of a string literal: a doubled quote made single, backslash escapes read as the server reads them.
		/// </summary>
		private static string Unquote(string text)
		{
			StringBuilder result = new StringBuilder(text.Length);
			for (int i = 0; i < text.Length; i++)
			{
				if ((text[i] == '\\' || text[i] == '\'') && i + 1 < text.Length)
				{
					i++;
					if (text[i - 1] == '\\')
					{
						int escape = "0nrtZ".IndexOf(text[i]);
						result.Append(escape < 0 ? text[i] : "\0\n\r\t\u001a"[escape]);
						continue;
					}
				}
				result.Append(text[i]);
			}
			return result.ToString();
		}
	}
}
