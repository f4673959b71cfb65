/*
 * A modal WinForms dialog collects MySQL host, port, user, password and database, and asks the
 * data connection service for a connection that must open before the dialog closes. Each
 * connection opened this way is appended to a list serialized as XML in the settings directory.
 * Start reads that list back and hooks the dialog to CreateConnectionEvent. ChooseConnection shows
 * a second dialog over the service's connections, running this one first when there are none, and
 * passes the chosen connection and database name to a callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Devart.SytaTor;
using Devart.SytaTor.Core.Events.Connectivity;

namespace Devart.Shell.Studio
{
	/// <summary>
	/// The host's connection dialog: host, port, user, password and database. OK makes the connection through the program's
	/// connection service and opens it; the connections made here are kept (their passwords protected, as saved work keeps
	/// them) in the settings folder and made again at the next start.
	/// </summary>
	internal sealed class ConnectionDialog : Form
	{
		/// <summary>
		/// Name of the kept-connections file, combined with the shell's settings directory by OnOk
		/// and Read.
		/// </summary>
		private const string FileName = "Connections.xml";

		private readonly TextBox host = new TextBox { Name = "host", Text = "localhost" };
		private readonly TextBox port = new TextBox { Name = "port", Text = "3306" };
		private readonly TextBox user = new TextBox { Name = "user", Text = "root" };
		private readonly TextBox password = new TextBox { Name = "password", UseSystemPasswordChar = true };
		private readonly TextBox database = new TextBox { Name = "database" };

		private ConnectionDialog ()
		{
			Text = "New Connection";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;
			ClientSize = new System.Drawing.Size(360, 215);
			string[] labels = { "&Host:", "&Port:", "&User:", "Pass&word:", "&Database:" };
			TextBox[] boxes = { host, port, user, password, database };
			// Rows are 32 pixels apart, and each label sits 3 pixels below its box so the texts
			// line up: for the fifth row (i = 4), the label is at y 143 and the box at y 140.
			for (int i = 0; i < boxes.Length; i++)
			{
				Controls.Add(new Label { Text = labels[i], Location = new System.Drawing.Point(12, 15 + i * 32), AutoSize = true });
				boxes[i].Location = new System.Drawing.Point(100, 12 + i * 32);
				boxes[i].Width = 245;
				Controls.Add(boxes[i]);
			}
			// OK has no DialogResult of its own. OnOk sets it only after the connection opens, so
			// a bad port or a failed open leaves the dialog up.
			Button ok = new Button { Name = "ok", Text = "OK", Location = new System.Drawing.Point(189, 178) };
			Button cancel = new Button { Name = "cancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(270, 178) };
			ok.Click += OnOk;
			Controls.Add(ok);
			Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;
		}

		/// <summary>
		/// The connection made, or null when the user cancelled.
		/// </summary>
		public IDataConnection Connection { get; private set; }

		/// <summary>
		/// Asks for a connection and makes it; null when the user cancelled.
		/// </summary>
		public static IDataConnection CreateConnection (IWin32Window owner)
		{
			using (ConnectionDialog dialog = new ConnectionDialog())
			{
				dialog.ShowDialog(owner);
				return dialog.Connection;
			}
		}

		/// <summary>
		/// Hands on one of the program's connections and a database of its server, as the user chooses them (with none yet,
		/// the user makes one first): to a SQL document, or to a command that works on a database; false when the user
		/// cancelled.
		/// </summary>
		public static bool ChooseConnection (IWin32Window owner, Action<IDataConnectionSupport, string> choose)
		{
			IDataConnectionService service = ServiceManager.GetService<IDataConnectionService>();
			// Without any connection the user must make one first, and cancelling that returns
			// false. So the list below is never empty and SelectedIndex 0 is valid.
			if (!service.GetConnections().Any() && CreateConnection(owner) == null)
				return false;
			using (Form dialog = new Form { Text = "Choose Connection", FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false, ClientSize = new System.Drawing.Size(360, 120) })
			{
				ComboBox connections = new ComboBox { Name = "connection", DropDownStyle = ComboBoxStyle.DropDownList, FormattingEnabled = true, Location = new System.Drawing.Point(100, 12), Width = 245 };
				// Uses the default DropDown style, so the user may type a database name the server
				// did not list; databases.Text is what gets passed on.
				ComboBox databases = new ComboBox { Name = "database", Location = new System.Drawing.Point(100, 44), Width = 245 };
				// Subscribed before the items are added, so setting SelectedIndex to 0 below
				// already fills the database list for the first connection.
				connections.SelectedIndexChanged += (sender, e) =>
				{
					IDataConnection connection = (IDataConnection)connections.SelectedItem;
					databases.Items.Clear();
					try
					{
						databases.Items.AddRange(connection.ConnectionSupport.GetDatabaseNames(false).ToArray<object>());
					}
					catch (Exception exception) when (exception is System.Data.Common.DbException || exception is InvalidOperationException)
					{
						ServiceManager.Messages.ShowError(dialog, exception.Message);
					}
					// Runs whether or not the lookup failed, so the connection's own database is
					// preselected even when the list is empty.
					databases.Text = connection.Database;
				};
				// Shows "Name (Database)", or just Name when the connection has no database; a
				// connection Local with database shop shows "Local (shop)".
				connections.Format += (sender, e) => e.Value = ((IDataConnection)e.ListItem).Name + (string.IsNullOrEmpty(((IDataConnection)e.ListItem).Database) ? string.Empty : " (" + ((IDataConnection)e.ListItem).Database + ")");
				connections.Items.AddRange(service.GetConnections().ToArray<object>());
				connections.SelectedIndex = 0;
				Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(189, 84) };
				Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(270, 84) };
				dialog.Controls.AddRange(new Control[] { new Label { Text = "&Connection:", Location = new System.Drawing.Point(12, 15), AutoSize = true }, connections, new Label { Text = "&Database:", Location = new System.Drawing.Point(12, 47), AutoSize = true }, databases, ok, cancel });
				dialog.AcceptButton = ok;
				dialog.CancelButton = cancel;
				if (dialog.ShowDialog(owner) != DialogResult.OK)
					return false;
				choose(((IDataConnection)connections.SelectedItem).ConnectionSupport, databases.Text);
				return true;
			}
		}

		/// <summary>
		/// Makes the connections kept at earlier starts, and answers the modules' requests for a new connection.
		/// </summary>
		public static void Start ()
		{
			foreach (DataConnectionModelSerializer kept in Read())
			{
				// The property is read only for its getter's effect; the value is discarded.
				_ = kept.DataConnectionModel;
			}
			// A raiser of CreateConnectionEvent finds the new connection, or null on cancel, in
			// args.Result. Without an owner in the args, the window service's dialog owner is
			// used, or none when that service is absent.
			ServiceManager.Events.GetEvent<CreateConnectionEvent>().Subscribe(args => args.Result = CreateConnection(args.Owner ?? ServiceManager.Windows?.DialogOwner));
		}

		private void OnOk (object sender, EventArgs e)
		{
			int portNumber;
			// A non-numeric port such as "33o6" shows an error and returns without a DialogResult,
			// which keeps the dialog open.
			if (!int.TryParse(port.Text, out portNumber))
			{
				ServiceManager.Messages.ShowError(this, "The port must be a number.");
				return;
			}
			string connectionString = new Devart.Data.MySql.MySqlConnectionStringBuilder { Host = host.Text, Port = portNumber, UserId = user.Text, Password = password.Text, Database = database.Text }.ConnectionString;
			IDataConnectionService service = ServiceManager.GetService<IDataConnectionService>();
			// The snapshot is taken before CreateConnection so that a failed open can tell whether
			// the service added a new connection or returned one it already held.
			IDataConnection[] before = service.GetConnections().ToArray();
			IDataConnection connection = service.CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, connectionString);
			try
			{
				connection.ConnectionSupport.Open();
			}
			catch (Exception exception) when (exception is System.Data.Common.DbException || exception is InvalidOperationException)
			{
				// Only a connection that was not there before is removed, so a failed open never
				// drops one the service held earlier.
				if (!before.Contains(connection))
					service.RemoveConnection(connection);
				ServiceManager.Messages.ShowError(this, exception.Message);
				return;
			}
			// The whole list is read, extended and rewritten, because XmlSerializer writes the
			// file as one document instead of appending to it.
			List<DataConnectionModelSerializer> kept = Read();
			kept.Add(new DataConnectionModelSerializer(connection));
			using (StreamWriter writer = new StreamWriter(Path.Combine(ServiceManager.Shell.GetDirectory(ShellDirectoryType.Settings), FileName)))
				new XmlSerializer(typeof(List<DataConnectionModelSerializer>)).Serialize(writer, kept);
			Connection = connection;
			DialogResult = DialogResult.OK;
		}

		private static List<DataConnectionModelSerializer> Read ()
		{
			string path = Path.Combine(ServiceManager.Shell.GetDirectory(ShellDirectoryType.Settings), FileName);
			if (!File.Exists(path))
				return new List<DataConnectionModelSerializer>();
			using (StreamReader reader = new StreamReader(path))
				return (List<DataConnectionModelSerializer>)new XmlSerializer(typeof(List<DataConnectionModelSerializer>)).Deserialize(reader);
		}
	}
}
