using Devart.Shell;

namespace Devart.SytaTor.Core.Events.Connectivity
{
	/// <summary>
	/// Published to have the shell's connection manager let the user create a connection.
	/// </summary>
	public class CreateConnectionEvent : CompositePresentationEvent<CreateConnectionEventArgs>
	{
	}
}
