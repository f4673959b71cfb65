// Stand-in for Devart.Data.MySql.MySqlDecimal (the maker's MySQL provider is not served): a MySQL
// DECIMAL kept as its text, since DECIMAL(65) does not fit System.Decimal.
using System.Globalization;

namespace Devart.Data.MySql
{
	public struct MySqlDecimal
	{
		private readonly string text;

		public MySqlDecimal(string text)
		{
			this.text = text;
		}

		public MySqlDecimal(decimal value)
		{
			text = value.ToString(CultureInfo.InvariantCulture);
		}

		public decimal Value
		{
			get { return decimal.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture); }
		}

		public override string ToString()
		{
			return text ?? "0";
		}
	}
}
