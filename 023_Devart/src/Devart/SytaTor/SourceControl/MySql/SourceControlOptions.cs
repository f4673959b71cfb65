/*
 * Builds MySQL source control comparison options and layers source-control defaults over the
 * standard ones. The constructor and SetDefaults both apply SetCustomDefaults last, so the custom
 * values win in either path.
 */
using Devart.SytaTor.Compare;
using Devart.SytaTor.SourceControl;
using Devart.Shell;

namespace Devart.SytaTor.SourceControl.MySql
{
  internal class SourceControlOptions : SourceControlOptionsBase
  {
    public SourceControlOptions(IIocContainer container)
    {
      // Both option sets are resolved from the comparison service's own container, not from the
      // container passed in.
      SchemaComparisonOptions = container.Resolve<IComparisonService>().Container.Resolve<ISchemaComparisonOptions>();
      DataComparisonOptions = container.Resolve<IComparisonService>().Container.Resolve<IDataComparisonOptions>();
      // Standard defaults are applied first, so the custom values that follow overwrite them and
      // are not overwritten by them.
      SchemaComparisonOptions.SetDefaults();
      SetCustomDefaults();
    }

    /// <inheritdoc/>
    public override void SetDefaults()
    {
      base.SetDefaults();
      SetCustomDefaults();
    }

    private void SetCustomDefaults()
    {
      SchemaComparisonOptions.SetValue("SynchronizeType", SynchronizeType.Commit);
      SchemaComparisonOptions.SetValue("IgnoreComments", false);
      SchemaComparisonOptions.SetValue("QuoteObjectNames", true);

      SchemaComparisonOptions.SetValue("IgnorePrincipalTypeForGrantsInMaria", true);
      SchemaComparisonOptions.SetValue("IgnoreAppTimeColumns", false);
      SchemaComparisonOptions.SetValue("IgnoreAppTimePeriodsName", false);
      SchemaComparisonOptions.SetValue("IgnoreSystemVersionColumns", false);
      SchemaComparisonOptions.SetValue("IgnoreWhiteSpace", false);
      SchemaComparisonOptions.SetValue("IgnorePermissions", false);

      // A new permission option group with IncludePermissions on is created and registered on
      // every call, including every SetDefaults.
      var permOptionGroup = new global::Devart.Shell.Common.OptionGroup.SimpleOptionGroup();
      SchemaComparisonOptions.RegisterOptionGroup(permOptionGroup);
      permOptionGroup.AddOption("IncludePermissions", true);

      SchemaComparisonOptions.ScriptsFolderStructureOptions.SetDefaults();

      // Data comparison disables foreign keys and DML triggers by default.
      DataComparisonOptions.SetValue("DisableForeignKeys", true);
      DataComparisonOptions.SetValue("DisableDmlTriggers", true);
    }
  }
}
