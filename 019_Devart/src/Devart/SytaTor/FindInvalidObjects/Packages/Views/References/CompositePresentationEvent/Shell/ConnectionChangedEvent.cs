/*
 * Shell event type whose payload, ConnectionChangedEventArgs, describes a changed connection.
 */
using Devart.SytaTor.FindInvalidObjects.Packages.Views.References.EventArgs.Shell;
using Devart.Shell;

namespace Devart.SytaTor.FindInvalidObjects.Packages.Views.References.CompositePresentationEvent.Shell
{
	class ConnectionChangedEvent : Devart.Shell.CompositePresentationEvent<ConnectionChangedEventArgs>
	{
	}
}
