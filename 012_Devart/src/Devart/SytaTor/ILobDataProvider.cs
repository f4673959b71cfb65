using System;

namespace Devart.SytaTor
{
	/// <summary>
	/// A control whose focused cell holds a large value the data viewer shows: the value, and when it changes.
	/// </summary>
	public interface ILobDataProvider
	{
		ILobData CurrentLobData { get; }

		event EventHandler<LobDataChangedEventArgs> LobDataChanged;
	}
}
