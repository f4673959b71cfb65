/*
 * Turns script text into object models. Load checks that the options carry an
 * IScriptSourceConnection and dispatches on its start rule: the three data type rules go to
 * ParseDataType, a whole script goes to MySqlDefinitionParser. ParseDataType works on the tokens
 * from Tokenize. It reads a type name of one or two words, an optional argument list and a run of
 * modifiers, then rebuilds a normalised Definition from what it kept. Text it cannot read as a
 * type yields null, which Load turns into an empty list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Repository;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// The MySQL provider's "Script" mapper: turns script text into models. It parses the data type rules (a
	/// column's type as information_schema or a declaration writes it) into a MySqlDataTypeModel, and a script's
	/// CREATE statement of a view, routine, trigger or event through MySqlDefinitionParser.
	/// </summary>
	public class MySqlScriptObjectMapper : IObjectMapper
	{
		private static readonly HashSet<string> IntegerTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "tinyint", "smallint", "mediumint", "int", "integer", "bigint" };

		/// <summary>
		/// Types listed here take (precision, scale), and TimeTypes take a fractional-seconds
		/// precision. Every other type, integers and strings alike, takes its first argument as
		/// Length.
		/// </summary>
		private static readonly HashSet<string> FractionalTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "decimal", "dec", "numeric", "fixed", "float", "double", "real" };

		private static readonly HashSet<string> TimeTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "datetime", "time", "timestamp" };

		public IList<IDbObjectModel> Load(IDbObjectModel parent, RepositoryOptions options, IProgress progress = null)
		{
			IScriptSourceConnection connection = options?.Connection as IScriptSourceConnection;
			// Options with no connection, or with a connection of another kind, throw
			// ArgumentException.
			if (connection == null)
				throw new ArgumentException("The script mapper loads from script text only.", nameof(options));
			switch (connection.StartRule)
			{
				case StartParseRule.DataType:
				case StartParseRule.StartColumnDataType:
				case StartParseRule.DomainName:
					MySqlDataTypeModel model = ParseDataType(connection.Text, connection.Location);
					// A type that cannot be parsed yields an empty list rather than an error.
					return model == null ? new List<IDbObjectModel>() : new List<IDbObjectModel> { model };
				case StartParseRule.Script:
					return new ScriptSupport.MySql.MySqlDefinitionParser(connection).Parse();
				default:
					throw new NotSupportedException(string.Format("Script text is parsed here from the data type rules only, not from {0}.", connection.StartRule));
			}
		}

		/// <summary>
		/// The data type of the text; null when the text is not one: a name of letters, (arguments), then
		/// UNSIGNED, SIGNED, ZEROFILL, BINARY, CHARACTER SET x / CHARSET x and COLLATE y in any order.
		/// </summary>
		public static MySqlDataTypeModel ParseDataType(string text, ILocation location)
		{
			List<string> tokens = Tokenize(text ?? string.Empty);
			// Rejects empty text, an unclosed quote (Tokenize returns null), and text that starts
			// with a digit, a symbol or a quote.
			if (tokens == null || tokens.Count == 0 || !char.IsLetter(tokens[0][0]))
				return null;
			int position = 0;
			// Names are compared in lower case from here on, and Definition uses the lower-case
			// form.
			string name = tokens[position++].ToLowerInvariant();
			// Two-word names: DOUBLE PRECISION, CHAR VARYING, NATIONAL CHAR/VARCHAR, LONG VARCHAR/VARBINARY.
			if (position < tokens.Count)
			{
				string next = tokens[position];
				// double precision keeps the name double, and char varying becomes varchar;
				// national or long take the next word, as in national char or long varbinary.
				if (name == "double" && Is(next, "precision"))
					position++;
				else if (name == "char" && Is(next, "varying"))
				{
					name = "varchar";
					position++;
				}
				else if ((name == "national" || name == "long") && char.IsLetter(next[0]))
				{
					name = name + " " + next.ToLowerInvariant();
					position++;
				}
			}
			MySqlDataTypeModel model = new MySqlDataTypeModel(new ObjectModelName(null, name), location);
			List<string> arguments = new List<string>();
			// Commas are dropped and every other token up to ) is an argument, quoted strings
			// included; a list with no closing ) makes the whole text invalid.
			if (position < tokens.Count && tokens[position] == "(")
			{
				position++;
				while (position < tokens.Count && tokens[position] != ")")
				{
					if (tokens[position] != ",")
						arguments.Add(tokens[position]);
					position++;
				}
				if (position >= tokens.Count)
					return null;
				position++;
			}
			if (Is(name, "enum") || Is(name, "set"))
			{
				foreach (string argument in arguments)
					model.Values.Add(Unquote(argument));
			}
			else if (arguments.Count > 0)
			{
				int first, second = 0;
				// NumberStyles.None accepts digits only, so any other first or second argument,
				// such as M in char(M), returns null. Arguments after the second are kept in
				// Definition but not parsed.
				if (!int.TryParse(arguments[0], NumberStyles.None, CultureInfo.InvariantCulture, out first) || arguments.Count > 1 && !int.TryParse(arguments[1], NumberStyles.None, CultureInfo.InvariantCulture, out second))
					return null;
				if (FractionalTypes.Contains(name))
				{
					// decimal(10,2) gives Precision 10 and Scale 2; float(7) gives Precision 7 and
					// Scale 0.
					model.Precision = first;
					model.Scale = arguments.Count > 1 ? second : 0;
				}
				else if (TimeTypes.Contains(name))
					model.Precision = first;
				else
					model.Length = first;
			}
			// Modifiers may come in any order and signed is skipped. The first other word, such as
			// NOT in varchar(20) NOT NULL, ends the loop and the rest is left unread.
			while (position < tokens.Count)
			{
				string word = tokens[position++];
				// ZEROFILL implies UNSIGNED, so it sets both flags.
				if (Is(word, "unsigned"))
					model.IsUnsigned = true;
				else if (Is(word, "zerofill"))
					model.IsZerofill = model.IsUnsigned = true;
				else if (Is(word, "binary"))
					model.IsBinary = true;
				else if ((Is(word, "character") && position < tokens.Count && Is(tokens[position], "set") || Is(word, "charset")) && position < tokens.Count)
				{
					// CHARACTER counts only when SET follows, and CHARSET only when a name
					// follows; otherwise the word ends the loop. For character set utf8mb4 the SET
					// token is skipped and utf8mb4 becomes CharSet.
					if (Is(word, "character"))
						position++;
					if (position < tokens.Count)
						model.CharSet = Unquote(tokens[position++]);
				}
				else if (Is(word, "collate") && position < tokens.Count)
					model.Collate = Unquote(tokens[position++]);
				else if (!Is(word, "signed"))
					break;
			}
			// A collation ending in _bin marks the type binary, just as the BINARY attribute does.
			if (!string.IsNullOrEmpty(model.Collate) && model.Collate.EndsWith("_bin", StringComparison.OrdinalIgnoreCase))
				model.IsBinary = true;
			// Definition keeps the lower-case name, then the arguments joined by commas without
			// spaces, then unsigned and zerofill; charset, collation and BINARY are not written.
			// Example: DECIMAL( 10 , 2 ) ZEROFILL gives decimal(10,2) unsigned zerofill.
			StringBuilder definition = new StringBuilder(name);
			if (arguments.Count > 0)
				definition.Append('(').Append(string.Join(",", arguments)).Append(')');
			if (model.IsUnsigned)
				definition.Append(" unsigned");
			if (model.IsZerofill)
				definition.Append(" zerofill");
			model.Definition = definition.ToString();
			return model;
		}

		private static bool Is(string token, string word)
		{
			return string.Equals(token, word, StringComparison.OrdinalIgnoreCase);
		}

		private static string Unquote(string token)
		{
			if (token.Length >= 2 && (token[0] == '\'' || token[0] == '"' || token[0] == '`') && token[token.Length - 1] == token[0])
			{
				string quote = token[0].ToString();
				// Undoubles the quote, then turns backslash-quote into the quote, so 'it''s' and
				// 'it\'s' both give it's.
				return token.Substring(1, token.Length - 2).Replace(quote + quote, quote).Replace("\\" + quote, quote);
			}
			return token;
		}

		/// <summary>
		/// Words, numbers, quoted strings and the characters ( ) , as tokens; null for a string that is not closed.
		/// </summary>
		private static List<string> Tokenize(string text)
		{
			List<string> tokens = new List<string>();
			int i = 0;
			while (i < text.Length)
			{
				char c = text[i];
				if (char.IsWhiteSpace(c))
				{
					i++;
				}
				else if (c == '\'' || c == '"' || c == '`')
				{
					int start = i++;
					while (true)
					{
						// Running off the end inside quotes means the string was not closed; this
						// includes a trailing backslash that jumps past the end.
						if (i >= text.Length)
							return null;
						// A backslash escapes the next character in quoted strings but not in
						// backtick identifiers; a doubled quote is an escaped quote in all three.
						if (text[i] == '\\' && c != '`')
							i += 2;
						else if (text[i] == c && i + 1 < text.Length && text[i + 1] == c)
							i += 2;
						else if (text[i] == c)
							break;
						else
							i++;
					}
					// The token keeps its quotes, and Unquote removes them later.
					tokens.Add(text.Substring(start, ++i - start));
				}
				else if (char.IsLetterOrDigit(c) || c == '_' || c == '$')
				{
					int start = i;
					// Numbers are read by the same rule, so 10 is one token while 1.5 splits into
					// 1, . and 5.
					while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_' || text[i] == '$'))
						i++;
					tokens.Add(text.Substring(start, i - start));
				}
				else
				{
					// Any other character, such as (, ) or a comma, becomes a token of one
					// character.
					tokens.Add(c.ToString());
					i++;
				}
			}
			return tokens;
		}
	}
}
