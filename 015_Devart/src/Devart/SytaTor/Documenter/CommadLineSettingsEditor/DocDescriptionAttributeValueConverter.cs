/*
 * Links the DocDescription field of DocumenterCommandLineParameters to the editor model, casting
 * model.Parameters in both the getter and the setter.
 */
using Devart.SytaTor.Documenter.ConsoleMode;
using Devart.SytaTor.UI.CommandLineSettingsEditor;
using Devart.SytaTor.UI.CommandLineSettingsEditor.Interfaces;

namespace Devart.SytaTor.Documenter.CommadLineSettingsEditor
{
    public class DocDescriptionAttributeValueConverter : IAttributeValueConverter
    {
        public object GetValueFromModel(CmdEditorBuilderModel model)
        {
            // Throws InvalidCastException when Parameters is not DocumenterCommandLineParameters.
            return ((DocumenterCommandLineParameters)model.Parameters).DocDescription;
        }

        /// <summary>
        /// Null is kept as null; a value that is not a string fails the cast.
        /// </summary>
        public void SetValueToModel(CmdEditorBuilderModel model, object value)
        {
            ((DocumenterCommandLineParameters)model.Parameters).DocDescription = (string)value;
        }
    }
}
