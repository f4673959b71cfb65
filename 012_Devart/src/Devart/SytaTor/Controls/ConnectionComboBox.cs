using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraEditors;
using Devart.Shell;

namespace Devart.SytaTor.Controls
{
	/// <summary>
	/// Picks one of the program's connections of a server type (Provider); its value is the connection's
	/// IDataConnectionSupport, shown by its name.
	/// </summary>
	public class ConnectionComboBox : LookUpEdit
	{
		public ConnectionComboBox()
		{
			Properties.DisplayMember = "Name";
			Properties.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown));
		}

		/// <summary>
		/// The server type's id (Constants.MySqlProviderId); null lists the connections of every type.
		/// </summary>
		public string Provider { get; set; }

		/// <summary>
		/// Lists the connections the connection service holds now.
		/// </summary>
		public void InitializeConnections()
		{
			IDataConnectionService service = ServiceManager.Container.IsRegistered<IDataConnectionService>() ? ServiceManager.GetService<IDataConnectionService>() : null;
			IEnumerable<IDataConnection> connections = service == null ? Enumerable.Empty<IDataConnection>() : string.IsNullOrEmpty(Provider) ? service.GetConnections() : service.GetConnections(Provider);
			Properties.DataSource = connections.Select(connection => connection.ConnectionSupport).ToList();
		}
	}
}
