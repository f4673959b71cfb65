using Devart.Shell;

namespace Devart.SytaTor.Core.Events.Shell.Events
{
	/// <summary>
	/// Published once the studio shell has run its startup action, after its message loop first went idle; the payload is
	/// the shell.
	/// </summary>
	public class AfterFirstIdleEvent : CompositePresentationEvent<object>
	{
	}
}
