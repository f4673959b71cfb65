using System.Linq;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// MySQL names: quoted with backticks (a backtick inside is doubled), parts joined by dots.
	/// </summary>
	public class MySqlSchemaObjectNameConverter : ISchemaObjectNameConverter
	{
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
