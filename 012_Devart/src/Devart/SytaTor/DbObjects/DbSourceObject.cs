namespace Devart.SytaTor.DbObjects
{
	/// <summary>
	/// An object whose definition is source text kept as written (a routine body).
	/// </summary>
	public interface DbSourceObject : IDbObject
	{
		/// <summary>
		/// The source text as written.
		/// </summary>
		string SourceTextInternal { get; set; }
	}
}
