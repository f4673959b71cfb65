namespace Devart.SytaTor.UI.CommandLineSettingsEditor.Interfaces
{
	/// <summary>
	/// Reads an attribute's value from the builder's parameters and writes it back.
	/// </summary>
	public interface IAttributeValueConverter
	{
		object GetValueFromModel(CmdEditorBuilderModel model);

		void SetValueToModel(CmdEditorBuilderModel model, object value);
	}
}
