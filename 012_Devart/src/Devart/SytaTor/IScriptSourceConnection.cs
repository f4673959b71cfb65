using Devart.SytaTor.Repository;
using Devart.SytaTor.Parser;

namespace Devart.SytaTor
{
	/// <summary>
	/// A script as a source of models.
	/// </summary>
	public interface IScriptSourceConnection : IDbObjectSourceConnection
	{
		string Text { get; }

		ScriptLocation Location { get; }

		ISqlScriptState ScriptState { get; set; }

		StartParseRule StartRule { get; set; }
	}
}
