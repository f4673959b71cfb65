using Devart.SytaTor.Compare.UI.Wizards.DatabaseSynchronization;
using Devart.Shell;
using System;

namespace Devart.SytaTor.Compare.UI.Wizards.SchemaSynchronization
{
  /// <summary>
  /// Displays warning messages generated in Schema Comparison Wizard
  /// </summary>
  public class SchemaSynchronizationIssuesPage : DatabaseSynchronizationIssuesPage<SchemaComparisonObject>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="SchemaSynchronizationIssuesPage"/> class.
    /// </summary>
    /// <param name="wizard">The wizard.</param>
    public SchemaSynchronizationIssuesPage(IWizard wizard)
      : base(wizard)
    {
      // A fixed Name keeps the schema issues page separate from the data page, which shares the
      // same generic base.
      this.Name = "SchemaSynchronizationIssuesPage";
    }
  }
}
