using System;
using Devart.Shell;

namespace Devart.SytaTor.Core.Events.Shell.Events
{
	/// <summary>
	/// Published to have the studio shell create its default document (a new SQL document).
	/// </summary>
	public class NewDefaultDocumentEvent : CompositePresentationEvent<EventArgs>
	{
	}
}
