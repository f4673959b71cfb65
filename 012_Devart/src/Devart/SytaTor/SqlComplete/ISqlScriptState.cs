namespace Devart.SytaTor.SqlComplete
{
	/// <summary>
	/// The state of a script at a position (current database, delimiter) as an editor knows it.
	/// </summary>
	public interface ISqlScriptState
	{
		string Database { get; }
	}
}
