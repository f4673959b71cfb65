using Devart.SytaTor.Compare.UI.Wizards.DatabaseSynchronization;
using Devart.Shell;
using System;

namespace Devart.SytaTor.Compare.UI.Wizards.DataSynchronization
{
  /// <summary>
  /// Displays warning messages generated in Data Comparison Wizard
  /// </summary>
  public class DataSynchronizationIssuesPage : DatabaseSynchronizationIssuesPage<DataComparisonObject>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="DataSynchronizationIssuesPage"/> class.
    /// </summary>
    /// <param name="wizard">The wizard.</param>
    public DataSynchronizationIssuesPage(IWizard wizard)
      : base(wizard)
    {
      // A fixed Name keeps the data issues page separate from the schema page, which shares the
      // same generic base.
      this.Name = "DataSynchronizationIssuesPage";
    }
  }
}
