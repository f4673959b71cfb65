namespace Devart.SytaTor.Interfaces.Data.Controls
{
	/// <summary>
	/// A grid editor of large values: whether its cells show the value-kind icon, the empty lob a new value starts from.
	/// </summary>
	public interface IRepositoryItemLobEdit
	{
		bool DisplayIcon { get; set; }

		/// <summary>
		/// The empty lob of the editor's kind (text or binary) a new value starts from.
		/// </summary>
		ILobData DefaultLobData { get; }
	}
}
