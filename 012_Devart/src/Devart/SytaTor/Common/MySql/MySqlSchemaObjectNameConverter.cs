/*
 * Converts between raw and SQL-ready MySQL object names. It quotes with backticks, joins dotted
 * parts, strips backtick, bracket or double quotes, and escapes text for single-quoted literals.
 * The Build overloads drop null or empty parts before joining, and every quoting path goes through
 * QuoteName, so inner backticks are doubled in one place.
 */
using System.Collections.Generic;
using System.Linq;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// MySQL names: quoted with backticks (a backtick inside is doubled), parts joined by dots.
	/// </summary>
	public class MySqlSchemaObjectNameConverter : ISchemaObjectNameConverter
	{
		/// <summary>
		/// A quoted name stays; one of letters, digits, _ and $ (not digits alone) stays bare; any other is quoted.
		/// </summary>
		public string Validate(string name, IServerInformation serverInformation)
		{
			// Requiring a length over 1 keeps a lone backtick from counting as quoted; it falls
			// through and becomes ````.
			if (string.IsNullOrEmpty(name) || (name.Length > 1 && name[0] == '`' && name[name.Length - 1] == '`'))
				return name;
			// For example orders stays orders, 123 becomes `123`, and order items becomes `order
			// items`.
			return System.Text.RegularExpressions.Regex.IsMatch(name, @"^(?![0-9]+$)[A-Za-z0-9_$]+$") ? name : QuoteName(name);
		}

		public string Build(SchemaObjectNameFormat format, params string[] parts)
		{
			// Parts "db", null and "t" become [db, t], so Build(Normal, ...) gives `db`.`t`.
			string[] present = (parts ?? new string[0]).Where(p => !string.IsNullOrEmpty(p)).ToArray();
			switch (format)
			{
				case SchemaObjectNameFormat.WithoutQuotes:
					return string.Join(".", present);
				case SchemaObjectNameFormat.ShortName:
					// Only the last part is kept, so db and t give `t`; with no parts the result
					// is empty.
					return present.Length == 0 ? string.Empty : QuoteName(present[present.Length - 1]);
				default:
					return string.Join(".", present.Select(QuoteName));
			}
		}

		public string QuoteName(string name)
		{
			// Null becomes ``, and a`b becomes `a``b`.
			return "`" + (name ?? string.Empty).Replace("`", "``") + "`";
		}
	
		/// <summary>
		/// Quoted parts with WithBackQuotes or a quoting format (Normal); with ValidateSafe, quoted only where
		/// a part is no plain identifier; with RemoveQuotes or an unquoted format, bare parts.
		/// </summary>
		public string Build(SchemaObjectNameFormat format, ValidateOptions options, IEnumerable<string> parts)
		{
			string[] present = (parts ?? new string[0]).Where(p => !string.IsNullOrEmpty(p)).ToArray();
			// WithBackQuotes forces quoting; otherwise only Normal quotes, and RemoveQuotes turns
			// that off. Example: Normal with ValidateSafe on the parts db and my t gives db.`my
			// t`.
			bool quote = (options & ValidateOptions.WithBackQuotes) != 0 || ((options & ValidateOptions.RemoveQuotes) == 0 && format == SchemaObjectNameFormat.Normal);
			bool safe = (options & ValidateOptions.ValidateSafe) != 0;
			// Unquote runs first, so a part already written `t` or [t] ends as `t` rather than
			// being quoted twice; parts that are not quoted pass through with any quotes they had.
			return string.Join(".", present.Select(p => quote && (!safe || !PlainIdentifier.IsMatch(p)) ? QuoteName(Unquote(p)) : p));
		}

		public string Build(params string[] parts)
		{
			return Build(SchemaObjectNameFormat.Normal, parts);
		}

		public string Build(SchemaObjectNameFormat format, ValidateOptions options, params string[] parts)
		{
			return Build(format, options, (IEnumerable<string>)parts);
		}

		public string Validate(string name, ValidateOptions options)
		{
			if (name == null)
			{
				return null;
			}
			// The steps run in this order: trim, strip one layer of quotes, then quote again. With
			// RemoveQuotes and WithBackQuotes together, [a b] ends as `a b`.
			if ((options & ValidateOptions.Trim) != 0)
			{
				name = name.Trim();
			}
			if ((options & (ValidateOptions.RemoveQuotes | ValidateOptions.RemoveSquare)) != 0)
			{
				name = Unquote(name);
			}
			if ((options & ValidateOptions.WithBackQuotes) != 0)
			{
				name = QuoteName(Unquote(name));
			}
			return name;
		}

		public string DoubleStringQuote(string text)
		{
			// Doubles backslashes and single quotes for use inside a single-quoted literal: it's
			// becomes it''s, and a\b becomes a\\b.
			return (text ?? string.Empty).Replace("\\", "\\\\").Replace("'", "''");
		}

		private static readonly System.Text.RegularExpressions.Regex PlainIdentifier = new System.Text.RegularExpressions.Regex(@"^(?!\d+$)[A-Za-z0-9_$]+$");

		public string ClearStringQuotes(string text)
		{
			if (text != null && text.Length >= 2 && (text[0] == '\'' || text[0] == '"') && text[text.Length - 1] == text[0])
				return text.Substring(1, text.Length - 2).Replace(new string(text[0], 2), text[0].ToString());
			return text;
		}

		private static string Unquote(string name)
		{
			if (name.Length >= 2 && ((name[0] == '`' && name[name.Length - 1] == '`') || (name[0] == '[' && name[name.Length - 1] == ']') || (name[0] == '"' && name[name.Length - 1] == '"')))
			{
				string quote = name[0] == '[' ? "]" : name[0].ToString();
				// Bracketed names undouble ], so [a]]b] becomes a]b; backtick and double-quoted
				// names undouble their own quote.
				return name.Substring(1, name.Length - 2).Replace(quote + quote, quote);
			}
			return name;
		}
	}
}
