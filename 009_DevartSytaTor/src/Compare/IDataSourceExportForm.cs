using System;
using System.Windows.Forms;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The dialog that exports a database to a snapshot file or a scripts folder: it starts from a connection's database
	/// and the kind of destination, and gives the path it wrote.
	/// </summary>
	public interface IDataSourceExportForm : IDisposable
	{
		bool CloseAfterCreate { get; set; }

		string DestinationPath { get; }

		void InitFromDb(IDataConnection dataConnection, string dbName, StorageTypes defaultDestination = StorageTypes.Folder);

		DialogResult ShowDialog();
	}
}
