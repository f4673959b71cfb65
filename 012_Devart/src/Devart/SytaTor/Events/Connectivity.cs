using System;
using System.Windows.Forms;
using Devart.Shell;
using Devart.SytaTor.Core.Events.Connectivity;

namespace Devart.SytaTor.Events
{
	/// <summary>
	/// Requests to the shell's connection manager, published through the shell's events.
	/// </summary>
	public static class Connectivity
	{
		/// <summary>
		/// The connection the user creates in the category (Guid.Empty: none); null when none is created or nothing in the
		/// shell answers.
		/// </summary>
		public static IDataConnection CreateConnection (Guid categoryId, IWin32Window owner)
		{
			CreateConnectionEventArgs args = new CreateConnectionEventArgs(categoryId, owner);
			ServiceManager.Events.GetEvent<CreateConnectionEvent>().Publish(args);
			return args.Result;
		}
	}
}
