/*
 * Moves the Created value between the editor model and DocumenterCommandLineParameters, reading
 * and writing through a cast of model.Parameters.
 */
using Devart.SytaTor.Documenter.ConsoleMode;
using Devart.SytaTor.UI.CommandLineSettingsEditor;
using Devart.SytaTor.UI.CommandLineSettingsEditor.Interfaces;

namespace Devart.SytaTor.Documenter.CommadLineSettingsEditor
{
    public class CreatedAttributeValueConverter : IAttributeValueConverter
    {
        public object GetValueFromModel(CmdEditorBuilderModel model)
        {
            // Throws if Parameters is not DocumenterCommandLineParameters.
            return ((DocumenterCommandLineParameters) model.Parameters).Created;
        }

        /// <summary>
        /// Created is stored as a string here, so value must be a string or null.
        /// </summary>
        public void SetValueToModel(CmdEditorBuilderModel model, object value)
        {
            ((DocumenterCommandLineParameters) model.Parameters).Created = (string) value;
        }
    }
}
