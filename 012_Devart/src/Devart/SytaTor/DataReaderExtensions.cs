using System;
using System.Data;

namespace Devart.SytaTor
{
	/// <summary>
	/// Reading of optional columns: the readers' queries differ by server version, so a column may be missing,
	/// NULL or of another type (a zero date).
	/// </summary>
	public static class DataReaderExtensions
	{
		public static bool HasColumn(this IDataRecord reader, string column)
		{
			for (int i = 0; i < reader.FieldCount; i++)
			{
				if (string.Equals(reader.GetName(i), column, StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The column's value; defaultValue when the column is missing, NULL or not a T.
		/// </summary>
		public static T GetDefaultOnError<T>(this IDataRecord reader, string column, T defaultValue)
		{
			if (!reader.HasColumn(column))
			{
				return defaultValue;
			}
			try
			{
				int ordinal = reader.GetOrdinal(column);
				return reader.IsDBNull(ordinal) ? defaultValue : (T)Convert.ChangeType(reader.GetValue(ordinal), typeof(T), System.Globalization.CultureInfo.InvariantCulture);
			}
			catch (Exception exception) when (exception is InvalidCastException || exception is FormatException || exception is OverflowException)
			{
				return defaultValue;
			}
		}
	}
}
