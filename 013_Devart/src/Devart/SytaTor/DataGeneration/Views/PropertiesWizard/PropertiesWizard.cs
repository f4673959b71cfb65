/*
 * A dialog that picks one of a provider's connections and a database on it; callers read the
 * choice back through ConnectionSupport and Database. Choosing a connection hands it to the
 * database list and preselects that connection's own database. OK is re-evaluated only when the
 * database text changes, so setting Database, as the connection handler does, is what can enable
 * it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Devart.Shell;
using Devart.SytaTor.Controls;
using Devart.SytaTor.UI.Interfaces;

namespace Devart.SytaTor.DataGeneration.Views.PropertiesWizard
{
	/// <summary>
	/// The properties of a new data generation project: one of the program's connections of the provider and one of its
	/// databases. OK is enabled once both are chosen.
	/// </summary>
	public class PropertiesWizard : Form
	{
		private readonly ConnectionComboBox connections;
		private readonly DatabaseComboBox databases;
		private readonly Button okButton;

		public PropertiesWizard(string providerId)
		{
			Text = DataGeneratorSR.PropertiesWizardCaption;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;
			ClientSize = new Size(400, 150);
			connections = new ConnectionComboBox { Name = "cbConnection", Location = new Point(100, 12), Width = 285, Provider = providerId };
			databases = new DatabaseComboBox { Name = "cbDatabase", Location = new Point(100, 48), Width = 285 };
			// The presenter comes from the provider's container and must be set before
			// AllowSystemDatabases, which is set through it.
			databases.Presenter = ServiceManager.GetContainer(providerId).Resolve<IDatabaseComboBoxPresenter>(new object[0]);
			databases.Presenter.AllowSystemDatabases = false;
			okButton = new Button { Name = "btOk", Text = "OK", Location = new Point(229, 112), DialogResult = DialogResult.OK, Enabled = false };
			Button cancelButton = new Button { Name = "btCancel", Text = DataGeneratorSR.CancelButton, Location = new Point(310, 112), DialogResult = DialogResult.Cancel };
			Controls.Add(new Label { Text = DataGeneratorSR.ConnectionLabel, Location = new Point(12, 15), AutoSize = true });
			Controls.Add(connections);
			Controls.Add(new Label { Text = DataGeneratorSR.DatabaseLabel, Location = new Point(12, 51), AutoSize = true });
			Controls.Add(databases);
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			AcceptButton = okButton;
			CancelButton = cancelButton;
			connections.EditValueChanged += (sender, e) => OnConnectionChanged();
			databases.TextChanged += (sender, e) => okButton.Enabled = ConnectionSupport != null && !string.IsNullOrEmpty(Database);
		}

		/// <summary>
		/// The connection chosen.
		/// </summary>
		public IDataConnectionSupport ConnectionSupport
		{
			get { return connections.EditValue as IDataConnectionSupport; }
			set { connections.EditValue = value; }
		}

		/// <summary>
		/// The database chosen.
		/// </summary>
		public string Database
		{
			get { return databases.Text; }
			set { databases.Text = value; }
		}

		/// <summary>
		/// Lists the chosen connection's databases (a kept connection is opened), its own database chosen.
		/// </summary>
		private void OnConnectionChanged()
		{
			// Only database and invalid-operation failures are caught; any other exception leaves
			// the EditValueChanged handler.
			try
			{
				databases.ConnectionSupport = ConnectionSupport;
				// Setting the text raises TextChanged when it differs, and that re-checks OK.
				Database = ConnectionSupport?.Database;
			}
			catch (Exception exception) when (exception is System.Data.Common.DbException || exception is InvalidOperationException)
			{
				// The list is detached from the failed connection before the message is shown.
				databases.ConnectionSupport = null;
				ServiceManager.Messages.ShowError(this, exception.Message);
			}
		}
	}
}
