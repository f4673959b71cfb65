namespace Devart.SytaTor.Interfaces.Data.Controls
{
	/// <summary>
	/// A grid editor of large values: whether its cells show the value-kind icon.
	/// </summary>
	public interface IRepositoryItemLobEdit
	{
		bool DisplayIcon { get; set; }
	}
}
