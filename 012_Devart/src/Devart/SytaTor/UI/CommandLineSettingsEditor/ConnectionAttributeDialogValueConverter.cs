/*
 * Lets the user pick one of the program's data connections as a command-line parameter.
 * GetDialogValue shows a small modal form listing connection names and hands back the chosen
 * connection's support object. Reading from the model gives the parameters' connection string, and
 * writing stores a connection support object on them.
 */
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.SytaTor.UI.CommandLineSettingsEditor.Interfaces;

namespace Devart.SytaTor.UI.CommandLineSettingsEditor
{
	/// <summary>
	/// The /connection value of a verb that connects to a server, picked among the program's connections.
	/// </summary>
	public class ConnectionAttributeDialogValueConverter : IAttributeDialogValueConverter
	{
		public bool GetDialogValue(out object newValue, CmdEditorBuilderModel model)
		{
			newValue = null;
			IDataConnectionService service = ServiceManager.TryGetService<IDataConnectionService>();
			// Without the service the list is empty, so the only outcomes are Cancel or an OK with
			// nothing selected, and both return false.
			IDataConnection[] connections = service == null ? new IDataConnection[0] : service.GetConnections().ToArray();
			using (Form form = new Form { Text = "Connection", FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, ClientSize = new System.Drawing.Size(320, 64), MinimizeBox = false, MaximizeBox = false })
			{
				ComboBox list = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name", Left = 8, Top = 8, Width = 304 };
				list.Items.AddRange(connections);
				Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 156, Top = 36 };
				Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 237, Top = 36 };
				form.Controls.AddRange(new Control[] { list, ok, cancel });
				form.AcceptButton = ok;
				form.CancelButton = cancel;
				if (form.ShowDialog() != DialogResult.OK || list.SelectedItem == null)
					return false;
				// The value handed back is the connection's support object, which SetValueToModel
				// expects; it stores a value of any other type as null.
				newValue = ((IDataConnection)list.SelectedItem).ConnectionSupport;
				return true;
			}
		}

		public object GetValueFromModel(CmdEditorBuilderModel model)
		{
			return ((ConnectableCommandLineParameters)model.Parameters).ConnectionString;
		}

		public void SetValueToModel(CmdEditorBuilderModel model, object value)
		{
			((ConnectableCommandLineParameters)model.Parameters).Connection = value as IDataConnectionSupport;
		}
	}
}
