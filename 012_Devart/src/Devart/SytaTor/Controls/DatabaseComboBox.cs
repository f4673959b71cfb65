using System;
using Devart.SytaTor.UI.Interfaces;
using Devart.Windows.Forms.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Devart.SytaTor.Controls
{
	/// <summary>
	/// Chooses or types a database of a connection: its list is what the presenter gives for the connection, its Text
	/// the name.
	/// </summary>
	public class DatabaseComboBox : ImageComboBoxWithActiveItem
	{
		private IDataConnectionSupport connectionSupport;

		public DatabaseComboBox()
		{
			ComboBox.TextChanged += (sender, e) => OnTextChanged(e);
		}

		public IDatabaseComboBoxPresenter Presenter { get; set; }

		public IDataConnectionSupport ConnectionSupport
		{
			get { return connectionSupport; }
			set
			{
				connectionSupport = value;
				RefreshDatabases();
			}
		}

		public override string Text
		{
			get { return ComboBox.Text; }
			set
			{
				if (!string.Equals(ComboBox.Text, value, StringComparison.Ordinal))
					EditValue = value;
			}
		}

		private void RefreshDatabases()
		{
			Properties.Items.Clear();
			if (connectionSupport != null && Presenter != null)
			{
				foreach (string name in Presenter.GetDatabaseNames(connectionSupport))
					Properties.Items.Add(new ImageComboBoxItem(name, name, -1));
			}
			RefreshItems();
		}
	}
}
