using System;
using System.Data;
using System.Text;

namespace Devart.SytaTor.Common.MySql
{
	public static class MySqlDbObjectUtils
	{
		/// <summary>
		/// A column of a row as text; SHOW statements may give names as bytes, read as UTF-8.
		/// </summary>
		public static string GetStringFromReader(IDataReader reader, int ordinal, IDataConnectionSupport connectionSupport)
		{
			object value = reader.GetValue(ordinal);
			if (value == null || value is DBNull)
			{
				return null;
			}
			return value is byte[] bytes ? Encoding.UTF8.GetString(bytes) : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
