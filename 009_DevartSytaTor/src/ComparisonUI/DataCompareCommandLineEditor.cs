/*
 * Fixes the comparison type to data comparison and builds the editor model through a builder that
 * the container resolves by key. The form wraps a model created on each call, so the form and the
 * saved text never share one model.
 */
namespace ComparisonUI
{
  using Devart.SytaTor;
  using Devart.SytaTor.Compare;
  using Devart.SytaTor.Compare.CommandLineSettingsEditor;
  using Devart.SytaTor.UI.CommandLineSettingsEditor;
  using Devart.SytaTor.UI.CommandLineSettingsEditor.Models;
  using Devart.Shell;
  using Devart.SytaTor.Compare.ConsoleMode;
  using System.Windows.Forms;

  internal sealed class DataCompareCommandLineEditor : CompareCommandLineEditorBase
  {
    public DataCompareCommandLineEditor(IIocContainer container, IWin32Window owner)
      : base(container, owner, ComparisonType.DataComparison)
    {
    }

    protected override CmdSettingsEditorForm CreateEditorForm(CompareCommandLineParameters compareParameters)
    {
      // Each call builds a new model; the number and the UI string are passed to the form as they
      // stand.
      return new CmdSettingsEditorForm(this.CreateEditorModel(compareParameters), 1831, UISR.DataComparison);
    }

    protected override CmdSettingsEditorModel CreateEditorModel(CompareCommandLineParameters p)
    {
      // The builder is resolved by the "DataCompare" key, with the container and the parameters as
      // arguments, and only its EditorModel is kept.
      var builderFactory = iocContainer.Resolve<ComparisonCmdEditorBuilder>("DataCompare", iocContainer, p);
      return builderFactory.EditorModel;
    }
  }
}
