/*
 * Controls MySQL schema synchronization options, and no option gets a display text. When the
 * provider is a scripts folder being updated, only AffectedFileReadOnly keeps its stored value and
 * every other option reads false; in any other case AffectedFileReadOnly reads false.
 */
namespace Devart.SytaTor.Compare {
  using Devart.SytaTor.DbObjects.MySql;
  using Devart.SytaTor.MySql;
  using Devart.SytaTor;
  using Devart.Shell;

  internal class MySqlSchemaSynchronizationOptionGroupController : DatabaseSynchronizationOptionGroupController {
    public override string GetDisplayText(object context, IOptionGroup group, string name) {
      return null;
    }

    public override object GetValue(object context, IOptionGroup group, string name) {
      bool isUpdate = GetMetadataProvider(context).Type.Equals(StorageTypes.MySqlScriptsFolder)
        && group.GetValue<SynchronizeType>("SynchronizeType").Equals(SynchronizeType.Update);

      if (name == "AffectedFileReadOnly") {
        if (!isUpdate)
          return false;

        return group.GetValue(name);
      }

      if (isUpdate)
        return false;

      return group.GetValue(name);
    }
  }
}
