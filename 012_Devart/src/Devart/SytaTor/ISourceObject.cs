namespace Devart.SytaTor
{
	/// <summary>
	/// An object defined by its own SQL text.
	/// </summary>
	public interface ISourceObject : IDbObjectModel
	{
		string DefinitionText { get; }
	}
}
