/*
 * Lets the user pick a live database as one comparison side: a connection from cbConnection, given
 * the presenter's provider, and a database name from cbDatabase. Picking a connection refills the
 * database list and raises BindablePropertyChanged for Database; picking a database raises it for
 * SchemaName. Callers read and write the pair through DestinationProperty keys, several of which
 * are aliases for the same two values.
 */
using System;
using System.Windows.Forms;
using Devart.SytaTor.Compare;
using Devart.Windows.Forms.XtraEditors;
using DevExpress.XtraEditors;

namespace Devart.SytaTor.Controls
{
	/// <summary>
	/// A live database as a comparison side: one of the shell's connections of the presenter's provider and one of its
	/// databases.
	/// </summary>
	public class DestinationDatabaseControl : DestinationControl
	{
		private readonly DLabelControl lbConnection;
		private readonly ConnectionComboBox cbConnection;
		private readonly DLabelControl lbDatabase;
		private readonly ComboBoxEdit cbDatabase;
		private IDatabaseDestinationPresenter destinationPresenter;

		public DestinationDatabaseControl()
		{
			Name = nameof(DestinationDatabaseControl);
			Dock = DockStyle.Fill;
			// One column and four rows, stacked top to bottom: connection label, connection box,
			// database label, database box.
			TableLayoutPanel layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 4 };
			lbConnection = new DLabelControl { Name = "lbConnection", Text = "Connection:" };
			cbConnection = new ConnectionComboBox { Name = "cbConnection", Dock = DockStyle.Fill };
			lbDatabase = new DLabelControl { Name = "lbDatabase", Text = "Database:" };
			cbDatabase = new ComboBoxEdit { Name = "cbDatabase", Dock = DockStyle.Fill };
			layout.Controls.Add(lbConnection, 0, 0);
			layout.Controls.Add(cbConnection, 0, 1);
			layout.Controls.Add(lbDatabase, 0, 2);
			layout.Controls.Add(cbDatabase, 0, 3);
			Controls.Add(layout);
			cbConnection.EditValueChanged += (sender, e) =>
			{
				// The list is refilled before the event is raised, so a listener already sees the
				// new connection's databases. Database here means the connection, as GetProperty
				// maps it.
				FillDatabases();
				RaiseBindablePropertyChanged(DestinationProperty.Database);
			};
			cbDatabase.EditValueChanged += (sender, e) => RaiseBindablePropertyChanged(DestinationProperty.SchemaName);
		}

		public IDatabaseDestinationPresenter DestinationPresenter
		{
			get { return destinationPresenter; }
			set
			{
				destinationPresenter = value;
				// A null presenter hands the connection box a null provider.
				cbConnection.Provider = value?.Provider;
			}
		}

		public bool AllowChangeDatabase { get; set; }

		public bool AllowEditConnections { get; set; }

		public bool AllowCreateDatabase { get; set; }

		public IDataConnectionSupport ConnectionSupport
		{
			// "as" yields null when nothing is chosen or the value is not an
			// IDataConnectionSupport.
			get { return cbConnection.EditValue as IDataConnectionSupport; }
			set { cbConnection.EditValue = value; }
		}

		public string SchemaName
		{
			get { return cbDatabase.EditValue as string; }
			set { cbDatabase.EditValue = value; }
		}

		public override StorageTypes Type => StorageTypes.Database;

		public override bool IsBusy => false;

		/// <summary>
		/// Both halves are needed: a connection with a blank database name is not valid.
		/// </summary>
		public override bool IsValid => ConnectionSupport != null && !string.IsNullOrEmpty(SchemaName);

		public override bool CanCopy => true;

		public override bool IsPropertySupported(DestinationProperty property)
		{
			switch (property)
			{
				case DestinationProperty.Database:
				case DestinationProperty.ConnectionSupport:
				case DestinationProperty.DatabaseConnection:
				case DestinationProperty.AccessInfo:
				case DestinationProperty.SchemaName:
				case DestinationProperty.DatabaseName:
				case DestinationProperty.DbName:
				case DestinationProperty.Schema:
				case DestinationProperty.ServerVersion:
				// These are the same ten keys GetProperty answers. SetProperty takes only seven of
				// them, so AccessInfo, ServerVersion and Server stay read-only.
				case DestinationProperty.Server:
					return true;
				default:
					return false;
			}
		}

		public override object GetProperty(DestinationProperty property)
		{
			switch (property)
			{
				case DestinationProperty.Database:
				case DestinationProperty.ConnectionSupport:
				case DestinationProperty.DatabaseConnection:
				case DestinationProperty.AccessInfo:
					return ConnectionSupport;
				case DestinationProperty.SchemaName:
				case DestinationProperty.DatabaseName:
				case DestinationProperty.DbName:
				case DestinationProperty.Schema:
					return SchemaName;
				case DestinationProperty.ServerVersion:
					// Null when no connection is chosen or it has no server information.
					return ConnectionSupport?.ServerInformation?.ServerVersion;
				case DestinationProperty.Server:
					return ConnectionSupport?.Name;
				default:
					throw new NotSupportedException();
			}
		}

		public override void SetProperty(DestinationProperty property, object value)
		{
			switch (property)
			{
				case DestinationProperty.Database:
				case DestinationProperty.ConnectionSupport:
				case DestinationProperty.DatabaseConnection:
					// A value of another type throws InvalidCastException, while null passes the
					// cast and sets the box to null. Setting the connection refills the database
					// list through the EditValueChanged handler.
					ConnectionSupport = (IDataConnectionSupport)value;
					break;
				case DestinationProperty.SchemaName:
				case DestinationProperty.DatabaseName:
				case DestinationProperty.DbName:
				case DestinationProperty.Schema:
					SchemaName = (string)value;
					break;
				default:
					throw new NotSupportedException();
			}
		}

		public override void UpdateProperty(DestinationProperty property)
		{
			// Only these two keys refresh the connection list; other keys do nothing.
			if (property == DestinationProperty.Database || property == DestinationProperty.Provider)
				cbConnection.RefreshConnections();
		}

		/// <summary>
		/// The provider is made again when the side names another connection or database than the provider reads.
		/// </summary>
		public override bool NeedChangeProvider(IMetadataProvider provider)
		{
			IDatabaseMetadataProvider database = provider as IDatabaseMetadataProvider;
			// ConnectionSupport is compared by reference and the name ordinally. So "Sales"
			// against "sales" asks for a new provider, as does any provider that isn't an
			// IDatabaseMetadataProvider.
			return database == null || database.ConnectionSupport != ConnectionSupport || !string.Equals(database.SchemaName, SchemaName, StringComparison.Ordinal);
		}

		public override void CopyFrom(IDestination source)
		{
			// A source of another storage type is ignored without error; a null source throws on
			// source.Type.
			if (source.Type != Type)
				return;
			ConnectionSupport = (IDataConnectionSupport)source.GetProperty(DestinationProperty.ConnectionSupport);
			// The name is set after the connection, so it replaces whatever name FillDatabases
			// picked when the connection changed.
			SchemaName = (string)source.GetProperty(DestinationProperty.SchemaName);
		}

		public override bool Equals(IDestination target)
		{
			// ConnectionSupport is compared by reference, since GetProperty returns object. This
			// overload leaves object.Equals unchanged.
			return target != null && target.Type == Type
				&& target.GetProperty(DestinationProperty.ConnectionSupport) == ConnectionSupport
				&& string.Equals((string)target.GetProperty(DestinationProperty.SchemaName), SchemaName, StringComparison.Ordinal);
		}

		private void FillDatabases()
		{
			// The chosen name is read before the list is cleared and written back at the end, so a
			// refill keeps it even if the new connection lists no such database.
			string current = SchemaName;
			cbDatabase.Properties.Items.Clear();
			IDataConnectionSupport connection = ConnectionSupport;
			if (connection == null)
				return;
			foreach (string name in connection.GetDatabaseNames(false))
				cbDatabase.Properties.Items.Add(name);
			// Falls back to the connection's own Database only when nothing was chosen: with
			// current null and Database "main", the box shows "main".
			SchemaName = current ?? connection.Database;
		}
	}
}
