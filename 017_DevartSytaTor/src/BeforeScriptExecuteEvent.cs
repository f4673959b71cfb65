using Devart.Shell;

namespace Devart.SytaTor
{
	/// <summary>
	/// Published on the shell's event aggregator before a document runs a script.
	/// </summary>
	public class BeforeScriptExecuteEvent : CompositePresentationEvent<BeforeScriptExecuteEventArgs>
	{
	}
}
