/*
 * Reads and writes DocTitle on the editor model's parameters, which must be
 * DocumenterCommandLineParameters for either cast to succeed.
 */
using Devart.SytaTor.Documenter.ConsoleMode;
using Devart.SytaTor.UI.CommandLineSettingsEditor;
using Devart.SytaTor.UI.CommandLineSettingsEditor.Interfaces;

namespace Devart.SytaTor.Documenter.CommadLineSettingsEditor
{
    public class DocTitleAttributeValueConverter : IAttributeValueConverter
    {
        public object GetValueFromModel(CmdEditorBuilderModel model)
        {
            // The value is returned as the stored string, possibly null.
            return ((DocumenterCommandLineParameters) model.Parameters).DocTitle;
        }

        /// <summary>
        /// A non-string value throws on the cast; null is written unchanged.
        /// </summary>
        public void SetValueToModel(CmdEditorBuilderModel model, object value)
        {
            ((DocumenterCommandLineParameters) model.Parameters).DocTitle = (string) value;
        }
    }
}
