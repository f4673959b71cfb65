/*
 * Builds a command-line parameter set from an open comparison, then either writes its text to a
 * file or shows it in a modal editor dialog. Both public methods go through GetCompareParameters,
 * which gathers the options, schema mapping, synchronization file and report settings. Subclasses
 * supply the editor form and model for their comparison kind, and the builder model inside that
 * editor model produces the text. Parts splits each option group into comparison and
 * synchronization options.
 */
namespace ComparisonUI
{
  using System.Windows.Forms;
  using System.Collections.Generic;
  using Devart.SytaTor;
  using Devart.SytaTor.Compare;
  using Devart.SytaTor.Compare.CommandLineSettingsEditor;
  using System.IO;
  using System.Text;
  using Devart.SytaTor.Compare.ConsoleMode;
  using Devart.SytaTor.Compare.Report;
  using Devart.SytaTor.UI.CommandLineSettingsEditor;
  using Devart.SytaTor.UI.CommandLineSettingsEditor.Models;
  using Devart.Shell;
  using DevExpress.XtraEditors;

  internal abstract class CompareCommandLineEditorBase
  {
    /// <summary>
    /// Protected so subclasses can resolve their editor builder from it; it is also used here to
    /// resolve the default report format helper.
    /// </summary>
    protected readonly IIocContainer iocContainer;
    private readonly IWin32Window owner;
    private readonly ComparisonType comparisonType;

    protected abstract CmdSettingsEditorForm CreateEditorForm(CompareCommandLineParameters p);

    protected abstract CmdSettingsEditorModel CreateEditorModel(CompareCommandLineParameters p);

    public CompareCommandLineEditorBase(IIocContainer container, IWin32Window owner, ComparisonType comparisonType)
    {
      iocContainer = container;
      this.owner = owner;
      this.comparisonType = comparisonType;
    }

    public void SaveCommandLine<T>(string fileName, ComparisonDocument<T> document, IStorageComparison comparison, 
      IMetadataProvider sourceProvider, IMetadataProvider targetProvider)
      where T : class, IComparisonObject
    {
      // No report group is passed, so GetCompareParameters resolves the default group for this
      // comparison type.
      CompareCommandLineParameters compareParameters = GetCompareParameters(document, comparison, sourceProvider, targetProvider, null);
      var builderModule = (ComparisonCmdEditorModel)this.CreateEditorModel((CompareCommandLineParameters) compareParameters).BuilderModel;
      // The text comes from the builder model that the subclass creates, and WriteAllText replaces
      // any existing file with it.
      File.WriteAllText(fileName, builderModule.GetParametersText(), Encoding.UTF8);
    }

    public void ShowEditor<T>(ComparisonDocument<T> document, IStorageComparison comparison, IMetadataProvider sourceProvider, 
      IMetadataProvider targetProvider, IOptionGroup reportOptionGroup = null)
      where T : class, IComparisonObject
    {
      // The explicit cast means a non-null group of any other type throws InvalidCastException.
      CompareCommandLineParameters compareParameters = this.GetCompareParameters<T>(document, comparison, sourceProvider, targetProvider, (ComparisonReportOptionGroup) reportOptionGroup);
      // The using block disposes the form once the modal dialog closes.
      using (CmdSettingsEditorForm cmdForm = this.CreateEditorForm(compareParameters))
        cmdForm.ShowDialog(this.owner);
    }

    private 
      CompareCommandLineParameters GetCompareParameters<T>(
      ComparisonDocument<T> document, IStorageComparison comparison, 
      IMetadataProvider sourceProvider, IMetadataProvider targetProvider, 
      ComparisonReportOptionGroup reportOptionGroup)
      where T : class, IComparisonObject
    {
      // Defaults and the comparison file name are taken only from a document that was already
      // saved; a null or new document leaves them null.
      var flag = document != null && !document.IsNew;
      IDictionary<string, IList<SchemaMappingObject>> schemasMap;
      // A comparison without schema mapping gives a null map, and so does any null link in the
      // SchemaMapping.MappingData chain.
      if (!(comparison is ISchemaMappingProvider schemaMappingProvider))
        schemasMap = null;
      else
        schemasMap = schemaMappingProvider.SchemaMapping?.MappingData?.SchemasMap;
      // Without a caller-supplied group, the helper is initialized for this comparison type and
      // its option group is used, so ReportFile below is never read from null.
      if (reportOptionGroup == null)
      {
        ComparisonReportFormatHelper reportFormatHelper = this.iocContainer.Resolve<ComparisonReportFormatHelper>();
        reportFormatHelper.Initialize(comparisonType);
        reportOptionGroup = reportFormatHelper.OptionGroup;
      }
      // The comparison must also be an IStorageRoutine, or this cast throws.
      var synchronizeType = ((IStorageRoutine) comparison).Options.GetValue<SynchronizeType>("SynchronizeType");
      var synchronizationFileName = ((IStorageRoutine) comparison).Options.GetValue<string>("SynchronizationFileName");
      // When the options hold no path, the document's default synchronization file path is used
      // instead.
      if (string.IsNullOrEmpty(synchronizationFileName) && document?.Synchronization != null)
        synchronizationFileName = document.Synchronization.DefaultSynchronizationFilePath;
      return new CompareCommandLineParameters()
      {
        ComparisonType = this.comparisonType,
        DefaultComparisonOptions = flag ? Parts(document.Comparison.Options).ComparisonOptions : null,
        DefaultSynchronizationOptions = flag ? Parts(document.Comparison.Options).SynchronizationOptions : null,
        ComparisonOptions = Parts(((IStorageRoutine) comparison).Options).ComparisonOptions,
        SynchronizationOptions = Parts(((IStorageRoutine) comparison).Options).SynchronizationOptions,
        SyncFile = synchronizeType == SynchronizeType.NoSynchronization ? null : synchronizationFileName,
        SynchronizeType = synchronizeType,
        CompFile = flag ? document.FileName : null,
        ReportOptionGroup = reportOptionGroup,
        TargetProvider = targetProvider,
        SourceProvider = sourceProvider,
        SchemasMap = schemasMap,
        ReportFile = reportOptionGroup.FilePath
      };
    }

    /// <summary>
    /// A comparison's options as their comparison and synchronization parts; one group (a data comparison's) is both.
    /// </summary>
    private static ComparisonOptionsContainer Parts(IOptionGroup options)
    {
      // A group that is not already a container is used for both parts, so the comparison and
      // synchronization options are the same object.
      return options as ComparisonOptionsContainer ?? new ComparisonOptionsContainer(options, options);
    }
  }
}
