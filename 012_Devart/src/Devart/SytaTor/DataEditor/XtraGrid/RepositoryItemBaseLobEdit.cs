using DevExpress.XtraEditors.Repository;
using Devart.SytaTor.Interfaces.Data.Controls;

namespace Devart.SytaTor.DataEditor.XtraGrid
{
	/// <summary>
	/// The grid editor of large-value cells: the kind of lob it holds (text or binary) and whether the cell shows its icon.
	/// </summary>
	public class RepositoryItemBaseLobEdit : RepositoryItem, IRepositoryItemLobEdit
	{
		public RepositoryItemBaseLobEdit(bool binary)
		{
			DefaultLobData = new Lob(binary);
		}

		public ILobData DefaultLobData { get; }

		public bool DisplayIcon { get; set; } = true;
	}
}
