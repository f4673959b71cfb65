using System;
using System.Windows.Forms;
using Devart.Shell;

namespace Devart.SytaTor.Core.Events.Connectivity
{
	/// <summary>
	/// Asks for a new connection in the category (Guid.Empty: none), with its dialog over the owner (null: the main
	/// window); Result is the connection created, null when none was.
	/// </summary>
	public class CreateConnectionEventArgs : ResultEventArgs<IDataConnection>
	{
		public CreateConnectionEventArgs (Guid categoryId, IWin32Window owner)
		{
			CategoryId = categoryId;
			Owner = owner;
		}

		public Guid CategoryId { get; }

		public IWin32Window Owner { get; }
	}
}
