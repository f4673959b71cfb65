using System;
using System.Linq;
using Devart.Shell;
using Devart.Windows.Forms.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Devart.SytaTor.Controls
{
	/// <summary>
	/// Chooses one of the shell's connections of a provider (its IDataConnectionSupport is the value), listed by their
	/// display names.
	/// </summary>
	public class ConnectionComboBox : ImageComboBoxWithActiveItem
	{
		private string provider;

		/// <summary>
		/// Whether no connection may be chosen.
		/// </summary>
		public bool CanBeEmpty { get; set; } = true;

		/// <summary>
		/// Whether the list is read again each time it drops down.
		/// </summary>
		public bool ForceRefresh { get; set; }

		/// <summary>
		/// The provider whose connections are listed.
		/// </summary>
		public string Provider
		{
			get { return provider; }
			set
			{
				provider = value;
				RefreshConnections();
			}
		}

		public ConnectionComboBox()
		{
			ComboBox.DropDown += (sender, e) =>
			{
				if (ForceRefresh)
					RefreshConnections();
			};
		}

		/// <summary>
		/// The hint shown over the box.
		/// </summary>
		public string ToolTip { get; set; }

		/// <summary>
		/// Raised before another connection is chosen; a handler cancels to keep the one there is.
		/// </summary>
		public event ChangingEventHandler EditValueChanging;

		public override object EditValue
		{
			get { return base.EditValue; }
			set
			{
				if (Equals(base.EditValue, value))
					return;
				ChangingEventArgs e = new ChangingEventArgs(base.EditValue, value);
				EditValueChanging?.Invoke(this, e);
				if (!e.Cancel)
					base.EditValue = e.NewValue;
			}
		}

		/// <summary>
		/// Lists the connections the connection service holds now.
		/// </summary>
		public void InitializeConnections()
		{
			RefreshConnections();
		}

		/// <summary>
		/// Lists the connections the connection service has for the provider, keeping the one chosen.
		/// </summary>
		public void RefreshConnections()
		{
			IDataConnectionService service = ServiceManager.TryGetService<IDataConnectionService>();
			if (service == null || provider == null)
				return;
			object value = EditValue;
			Properties.Items.Clear();
			foreach (IDataConnection connection in service.GetConnections(provider).Where(c => c.ConnectionSupport != null))
				Properties.Items.Add(new ImageComboBoxItem(ConnectionNameUtils.GetDisplayName(connection.ConnectionSupport), connection.ConnectionSupport, -1));
			RefreshItems();
			if (value != null)
				SetValue(value);
		}
	}
}
