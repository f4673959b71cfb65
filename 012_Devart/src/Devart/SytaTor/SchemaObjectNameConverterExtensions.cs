using System;
using System.Collections.Generic;
using System.Linq;

namespace Devart.SytaTor
{
	/// <summary>
	/// Name comparison and splitting over a converter: quotes are taken off before names are compared.
	/// </summary>
	public static class SchemaObjectNameConverterExtensions
	{
		/// <summary>
		/// Compares the names with their quotes off; case counts only with MatchCase.
		/// </summary>
		public static int Compare(this ISchemaObjectNameConverter converter, string x, string y, ValidateOptions options)
		{
			return Compare(converter, x, y, (options & ValidateOptions.MatchCase) != 0);
		}

		public static int Compare(this ISchemaObjectNameConverter converter, string x, string y, bool matchCase)
		{
			return string.Compare(Unquote(converter, x), Unquote(converter, y), matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// The parts of a qualified name, quotes off ("`db`.`a.b`" gives db and a.b).
		/// </summary>
		public static string[] Split(this ISchemaObjectNameConverter converter, string name)
		{
			var parts = new List<string>();
			if (string.IsNullOrEmpty(name))
				return parts.ToArray();
			var current = new System.Text.StringBuilder();
			char quote = '\0';
			for (int i = 0; i < name.Length; i++)
			{
				char ch = name[i];
				if (quote != '\0')
				{
					if (ch == quote && i + 1 < name.Length && name[i + 1] == quote)
					{
						current.Append(ch);
						i++;
					}
					else if (ch == quote)
						quote = '\0';
					else
						current.Append(ch);
				}
				else if (ch == '`' || ch == '"')
					quote = ch;
				else if (ch == '.')
				{
					parts.Add(current.ToString());
					current.Clear();
				}
				else
					current.Append(ch);
			}
			parts.Add(current.ToString());
			return parts.ToArray();
		}

		/// <summary>
		/// The quoted full name of an object: its own qualified name where it has owners, else the owners given and the name.
		/// </summary>
		public static string GetDbObjectFullName(this ISchemaObjectNameConverter converter, string name, string[] owners, bool validateSafe)
		{
			string[] parts = Split(converter, name);
			IEnumerable<string> full = parts.Length > 1 ? parts : owners.Concat(parts);
			return converter.Build(SchemaObjectNameFormat.Normal, validateSafe ? ValidateOptions.Quote | ValidateOptions.ValidateSafe : ValidateOptions.Quote, full);
		}

		/// <summary>
		/// The name validated as options ask; the converter's own server information serves.
		/// </summary>
		public static string Validate(this ISchemaObjectNameConverter converter, string name, ValidateOptions options, IServerInformation serverInformation)
		{
			return converter.Validate(name, options);
		}

		/// <summary>
		/// Whether the name is in identifier quotes (`name` or "name").
		/// </summary>
		public static bool IsQuoted(this ISchemaObjectNameConverter converter, string name)
		{
			return name != null && name.Length >= 2 && (name[0] == '`' || name[0] == '"') && name[name.Length - 1] == name[0];
		}

		/// <summary>
		/// The name without its identifier quotes (a doubled quote inside stands for one).
		/// </summary>
		public static string ClearQuotes(this ISchemaObjectNameConverter converter, string name)
		{
			return IsQuoted(converter, name) ? name.Substring(1, name.Length - 2).Replace(new string(name[0], 2), name.Substring(0, 1)) : name;
		}

		/// <summary>
		/// The text without its string quotes ('text'; a doubled quote inside stands for one).
		/// </summary>
		public static string ClearStringQuotes(this ISchemaObjectNameConverter converter, string text)
		{
			return text != null && text.Length >= 2 && text[0] == '\'' && text[text.Length - 1] == '\'' ? text.Substring(1, text.Length - 2).Replace("''", "'") : text;
		}

		private static string Unquote(ISchemaObjectNameConverter converter, string name)
		{
			string[] parts = Split(converter, name);
			return parts.Length == 0 ? string.Empty : string.Join(".", parts);
		}
	}
}
