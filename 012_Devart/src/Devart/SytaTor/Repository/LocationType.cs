namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// What a script location stands for: a document, a piece of a type, a module's file, text inside another object, or a
	/// statement that drops or acts on an object.
	/// </summary>
	public enum LocationType
	{
		Document,
		Type,
		ModuleFile,
		Inner,

		/// <summary>
		/// A DROP statement of a script.
		/// </summary>
		Drop,

		/// <summary>
		/// A statement that acts on an object (ALTER, GRANT...) rather than creating it.
		/// </summary>
		Action
	}
}
