using System;

namespace Devart.SytaTor
{
	/// <summary>
	/// The value a provider offers changed; ForceUpdate: the viewer shows it again even if it looks the same.
	/// </summary>
	public class LobDataChangedEventArgs : EventArgs
	{
		public LobDataChangedEventArgs(bool forceUpdate)
		{
			ForceUpdate = forceUpdate;
		}

		public bool ForceUpdate { get; }
	}
}
