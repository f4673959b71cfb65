using Devart.SytaTor.UI.CommandLineSettingsEditor.Interfaces;

namespace Devart.SytaTor.UI.CommandLineSettingsEditor
{
	/// <summary>
	/// The /password value of a verb that connects to a server.
	/// </summary>
	public class PasswordAttributeValueConverter : IAttributeValueConverter
	{
		public object GetValueFromModel(CmdEditorBuilderModel model)
		{
			return ((ConnectableCommandLineParameters)model.Parameters).Password;
		}

		public void SetValueToModel(CmdEditorBuilderModel model, object value)
		{
			((ConnectableCommandLineParameters)model.Parameters).Password = value as string;
		}
	}
}
