namespace Devart.SytaTor.SourceControl
{
	/// <summary>
	/// A table of the static-data list: its name, owner and primary key, and whether its rows go with the link. Only a
	/// table with a primary key can be linked (its rows are told apart by the key).
	/// </summary>
	public class StaticDataTableItem
	{
		public string Owner { get; set; }

		public string Name { get; set; }

		/// <summary>
		/// The primary key's name; null for a table without one.
		/// </summary>
		public string Key { get; set; }

		public bool Linked { get; set; }

		[System.ComponentModel.Browsable(false)]
		public bool LinkedEnabled
		{
			get { return !string.IsNullOrEmpty(Key); }
		}
	}
}
