namespace Devart.SytaTor
{
	/// <summary>
	/// A comparison's value provider: besides the focused value, the other side's value it is compared with.
	/// </summary>
	public interface IDiffLobDataProvider : ILobDataProvider
	{
		ILobData DiffLobData { get; }
	}
}
