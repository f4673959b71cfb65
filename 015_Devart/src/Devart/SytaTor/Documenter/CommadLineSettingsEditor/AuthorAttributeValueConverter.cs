/*
 * Reads and writes the Author field of the documenter's command-line parameters for the settings
 * editor, casting the model's parameters to DocumenterCommandLineParameters on each call.
 */
using Devart.SytaTor.UI.CommandLineSettingsEditor;
using Devart.SytaTor.UI.CommandLineSettingsEditor.Interfaces;

namespace Devart.SytaTor.Documenter.CommadLineSettingsEditor
{
    public class AuthorAttributeValueConverter : IAttributeValueConverter
    {
        public object GetValueFromModel(CmdEditorBuilderModel model)
        {
            // If Parameters holds another type, the cast throws InvalidCastException.
            return ((SytaTor.Documenter.ConsoleMode.DocumenterCommandLineParameters) model.Parameters).Author;
        }

        /// <summary>
        /// A null value is stored as null; a non-string value makes the cast throw.
        /// </summary>
        public void SetValueToModel(CmdEditorBuilderModel model, object value)
        {
            ((SytaTor.Documenter.ConsoleMode.DocumenterCommandLineParameters) model.Parameters).Author = (string) value;
        }
    }
}
