namespace Devart.SytaTor
{
	/// <summary>
	/// How a name's parts are written.
	/// </summary>
	public enum SchemaObjectNameFormat
	{
		/// <summary>
		/// Every part quoted, joined by dots: `db`.`table`.
		/// </summary>
		Normal,
		WithoutQuotes,
		/// <summary>
		/// The last part alone, quoted.
		/// </summary>
		ShortName,
		ShowFullName = Normal,
		Dot = Normal,
		SingleSchema = ShortName,
		UnqoutedRelativeStandart = WithoutQuotes
	}
}
