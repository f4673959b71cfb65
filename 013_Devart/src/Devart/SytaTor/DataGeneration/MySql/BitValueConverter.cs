namespace Devart.SytaTor.DataGeneration.MySql
{
	/// <summary>
	/// Reads the bytes of a BIT(n) value (most significant byte first) as the number they hold.
	/// </summary>
	public static class BitValueConverter
	{
		public static ulong ToUInt64(byte[] value)
		{
			ulong result = 0;
			if (value == null)
				return result;
			foreach (byte b in value)
				result = (result << 8) | b;
			return result;
		}
	}
}
