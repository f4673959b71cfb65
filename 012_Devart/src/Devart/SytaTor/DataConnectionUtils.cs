using System.Windows.Forms;

namespace Devart.SytaTor
{
	/// <summary>
	/// The connection the user works with now.
	/// </summary>
	public static class DataConnectionUtils
	{
		/// <summary>
		/// The connection of the focused part of the active window: the nearest control around the focus that tells its
		/// connection (IConnectionProvider, as documents and the explorer do); null when none does.
		/// </summary>
		public static IDataConnection GetCurrentConnection()
		{
			Control control = Form.ActiveForm;
			while (control is ContainerControl container && container.ActiveControl != null)
				control = container.ActiveControl;
			for (; control != null; control = control.Parent)
			{
				if (control is IConnectionProvider provider && provider.ConnectionSupport != null)
					return provider.ConnectionSupport.DataConnection;
			}
			return null;
		}

		/// <summary>
		/// The connection of this run for the model a document names; null when there is none (no connection is
		/// proposed to the user here, so declining and having none are alike).
		/// </summary>
		public static IDataConnection CreateDocumentConnection(IDataConnectionModel model, string documentName, ConnectionCreationOptions options)
		{
			if (model == null || !Devart.Shell.ServiceManager.Container.IsRegistered<IDataConnectionService>())
				return null;
			return Devart.Shell.ServiceManager.GetService<IDataConnectionService>().FindConnection(model, null);
		}
	}
}
