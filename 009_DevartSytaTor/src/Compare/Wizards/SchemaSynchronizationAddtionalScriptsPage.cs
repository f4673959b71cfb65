/*
 * Binds the generic synchronization additional-scripts wizard page to SchemaComparisonObject,
 * passing the wizard unchanged to the base constructor.
 */
using Devart.SytaTor.Compare.UI.Wizards.DatabaseSynchronization;
using Devart.Shell;

namespace Devart.SytaTor.Compare.Wizards
{
  public class SchemaSynchronizationAddtionalScriptsPage : DatabaseSynchronizationAdditionalScriptsPage<SchemaComparisonObject>
  {
    public SchemaSynchronizationAddtionalScriptsPage(IWizard wizard) : base(wizard)
    {
    }
  }
}
