using Devart.Shell;
using Devart.SytaTor.Core.Events.Shell.Events;

namespace Devart.SytaTor.Events
{
	/// <summary>
	/// The studio shell's notifications, published through the shell's events.
	/// </summary>
	public static class Shell
	{
		/// <summary>
		/// Tells the subscribers of AfterFirstIdleEvent that the shell has run its startup action.
		/// </summary>
		public static void AfterFirstIdle (object shell)
		{
			ServiceManager.Events.GetEvent<AfterFirstIdleEvent>().Publish(shell);
		}
	}
}
