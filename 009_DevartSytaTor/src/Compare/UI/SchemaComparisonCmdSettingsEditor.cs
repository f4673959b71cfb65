/*
 * Adapts the command-line settings editor to schema comparison: the base is given
 * ComparisonType.Schema, and the form wraps a model from a builder that the IoC container resolves
 * under "SchemaCompare".
 */
using Devart.SytaTor.Compare.CommandLineSettingsEditor;
using Devart.SytaTor.UI.CommandLineSettingsEditor;
using Devart.SytaTor.UI.CommandLineSettingsEditor.Models;
using Devart.Shell;
using System.Windows.Forms;

namespace Devart.SytaTor.Compare.UI
{
  internal sealed class SchemaComparisonCmdSettingsEditor : ComparisonUI.CompareCommandLineEditorBase
  {
    public SchemaComparisonCmdSettingsEditor(IIocContainer container, IWin32Window parent)
      : base(container, parent, ComparisonType.Schema)
    {
    }

    protected override CmdSettingsEditorForm CreateEditorForm(Compare.ConsoleMode.CompareCommandLineParameters context)
    {
      // The form's model comes from CreateEditorModel below, built for the same parameters.
      return new CmdSettingsEditorForm(this.CreateEditorModel(context), 1830, Devart.SytaTor.UISR.SchemaComparison);
    }

    protected override CmdSettingsEditorModel CreateEditorModel(Compare.ConsoleMode.CompareCommandLineParameters context)
    {
      // The container and the parameters are passed to the builder as arguments, and only its
      // EditorModel is kept.
      return iocContainer.Resolve<ComparisonCmdEditorBuilder>("SchemaCompare", iocContainer, context).EditorModel;
    }
  }
}
