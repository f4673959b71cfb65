namespace Devart.SytaTor.Compare.Wizards
{
	/// <summary>
	/// An item of the comparison key list of the data mapping page: a key of the table by name, or "Columns" (the
	/// columns chosen by the user).
	/// </summary>
	public class KeyColumnSpecimen
	{
		public KeyColumnSpecimen(string key, bool isKey)
		{
			Key = key;
			IsKey = isKey;
		}

		public string Key { get; }

		/// <summary>
		/// Whether the item names a key rather than a column.
		/// </summary>
		public bool IsKey { get; }

		public override string ToString()
		{
			return Key;
		}

		public override bool Equals(object obj)
		{
			return obj is KeyColumnSpecimen other && other.Key == Key;
		}

		public override int GetHashCode()
		{
			return Key == null ? 0 : Key.GetHashCode();
		}
	}
}
