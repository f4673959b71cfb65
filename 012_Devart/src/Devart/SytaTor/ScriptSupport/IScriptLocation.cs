using Devart.Shell;
using Devart.SytaTor.Repository;

namespace Devart.SytaTor.ScriptSupport
{
	/// <summary>
	/// Where in a script (a file of a scripts folder, by its moniker) a model or an error is: the span of text, what
	/// the text stands for, and the location that holds it.
	/// </summary>
	public interface IScriptLocation : ILocation
	{
		string Moniker { get; }

		TextSpan Span { get; }

		LocationType Type { get; }

		IScriptLocation Parent { get; }
	}
}
