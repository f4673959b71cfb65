namespace Devart.SytaTor.UI.CommandLineSettingsEditor.Interfaces
{
	/// <summary>
	/// An attribute whose value is picked in a dialog: true and the value when the user picked one.
	/// </summary>
	public interface IAttributeDialogValueConverter : IAttributeValueConverter
	{
		bool GetDialogValue(out object newValue, CmdEditorBuilderModel model);
	}
}
