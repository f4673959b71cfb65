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
			if (string.IsNullOrEmpty(name) || (name.Length > 1 && name[0] == '`' && name[name.Length - 1] == '`'))
				return name;
			return System.Text.RegularExpressions.Regex.IsMatch(name, @"^(?![0-9]+$)[A-Za-z0-9_$]+$") ? name : QuoteName(name);
		}

		public string Build(SchemaObjectNameFormat format, params string[] parts)
		{
			string[] present = (parts ?? new string[0]).Where(p => !string.IsNullOrEmpty(p)).ToArray();
			switch (format)
			{
				case SchemaObjectNameFormat.WithoutQuotes:
					return string.Join(".", present);
				case SchemaObjectNameFormat.ShortName:
					return present.Length == 0 ? string.Empty : QuoteName(present[present.Length - 1]);
				default:
					return string.Join(".", present.Select(QuoteName));
			}
		}

		public string QuoteName(string name)
		{
			return "`" + (name ?? string.Empty).Replace("`", "``") + "`";
		}
	}
}
