/*
 * Gets and sets the Databases field of DocumenterCommandLineParameters for the settings editor by
 * casting model.Parameters on every access.
 */
using Devart.SytaTor.Documenter.ConsoleMode;
using Devart.SytaTor.UI.CommandLineSettingsEditor;
using Devart.SytaTor.UI.CommandLineSettingsEditor.Interfaces;

namespace Devart.SytaTor.Documenter.CommadLineSettingsEditor
{
    public class DatabaseAttributeValueConverter : IAttributeValueConverter
    {
        public object GetValueFromModel(CmdEditorBuilderModel model)
        {
            // Databases is returned as it stands; the cast fails if Parameters is another type.
            return ((DocumenterCommandLineParameters) model.Parameters).Databases;
        }

        /// <summary>
        /// All databases are written as a single string, so value must be a string or null.
        /// </summary>
        public void SetValueToModel(CmdEditorBuilderModel model, object value)
        {
            ((DocumenterCommandLineParameters) model.Parameters).Databases = (string) value;
        }
    }
}
