namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// What a script location stands for: a document, a piece of a type, a module's file, or text inside another object.
	/// </summary>
	public enum LocationType
	{
		Document,
		Type,
		ModuleFile,
		Inner
	}
}
