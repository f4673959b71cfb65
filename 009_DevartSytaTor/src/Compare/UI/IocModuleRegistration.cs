// using Devart.SytaTor.Comparison.Data;
using Devart.SytaTor.Compare.UI.DataComparison;
using Devart.Shell;
using ComparisonUI;

namespace Devart.SytaTor.Compare.UI
{
  [IocRegistration]
  internal class IocModuleRegistration : IIocModuleRegistration
  {
    /// <summary>
    /// Registers the results control in the global container directly, while the file-open factory
    /// and the text comparison service go through the builder.
    /// </summary>
    public void Register(IIocContainerBuilder builder)
    {
      ServiceManager.Container.Register<DataComparisonResultsControl, IDataComparisonResultsControl>();
      builder.Register<SynchronizationFileOpenFactory, ISynchronizationFileOpenFactory>();
      builder.Register<TextCompareService, ITextCompareService>();
    }
  }
}
