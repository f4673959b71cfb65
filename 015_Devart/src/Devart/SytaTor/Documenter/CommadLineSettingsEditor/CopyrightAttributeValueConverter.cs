using Devart.SytaTor.Documenter.ConsoleMode;
using Devart.SytaTor.UI.CommandLineSettingsEditor;
using Devart.SytaTor.UI.CommandLineSettingsEditor.Interfaces;

namespace Devart.SytaTor.Documenter.CommadLineSettingsEditor
{
    public class CopyrightAttributeValueConverter : IAttributeValueConverter
    {
        public object GetValueFromModel(CmdEditorBuilderModel model)
        {
            // The direct cast requires Parameters to be DocumenterCommandLineParameters and throws
            // otherwise.
            return ((DocumenterCommandLineParameters) model.Parameters).Copyright;
        }

        /// <summary>
        /// Only a string or null is accepted; any other value fails the cast.
        /// </summary>
        public void SetValueToModel(CmdEditorBuilderModel model, object value)
        {
            ((DocumenterCommandLineParameters) model.Parameters).Copyright = (string) value;
        }
    }
}
