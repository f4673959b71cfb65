/*
 * Configures the MySQL comparison source or target picker. It sets which storage kinds are offered
 * and turns a chosen destination into a metadata provider. For scripts folders,
 * UpdateMetadataProvider writes the provider's server version and collation back to the
 * destination, which is where CreateMetadataProvider later reads them.
 */
namespace Wizards {
  using System;

  using Devart.SytaTor;
  using static Devart.SytaTor.Common.MySql.Constants;
  using Devart.SytaTor.Common.MySql;
  using Devart.SytaTor.Compare;
  using Devart.SytaTor.Compare.MySql;
  using Devart.SytaTor.Compare.MetadataProviders;
  using Devart.SytaTor.Compare.Wizards;
  using Devart.SytaTor.Controls;
  using Devart.Shell;
  using Devart.SytaTor.Snapshot;

  public class MySqlDatabaseComparisonDestinationForm : DatabaseComparisonDestinationForm {
    public MySqlDatabaseComparisonDestinationForm(IIocContainer container, ComparisonType comparisonType, bool isForCommandLine) : base(container, comparisonType, isForCommandLine) { }

    protected override Guid ProviderId {
      get {
        // Uses the Guid of the first registered database provider, so at least one provider must
        // be registered.
        return ServiceManager.GetService<IDatabaseProviderService>()[0].Guid;
      }
    }

    protected override StorageTypes SupportedTypes {
      get {
        StorageTypes supportedTypes = base.SupportedTypes;

        if (ServiceManager.Features.IsAvailable("ComparerScriptsFolder")) {
          supportedTypes |= StorageTypes.MySqlScriptsFolder;
        }

        if (this.IsProjectsSupported) {
          supportedTypes |= StorageTypes.Project;
        }

        return supportedTypes;
      }
    }

    protected override IMetadataProvider CreateMetadataProvider(IDestination destination) {
      try {
        if (destination.Type == StorageTypes.Database) {
          IDataConnectionSupport connInfo = (IDataConnectionSupport)destination.GetProperty(DestinationProperty.AccessInfo);
          return MetadataProviderFactory.CreateDatabaseProvider(this.Container, connInfo, (string)destination.GetProperty(DestinationProperty.DatabaseName));
        } else if (destination.Type == StorageTypes.MySqlScriptsFolder) {
          // Missing file name, version or collation properties become null here instead of
          // throwing, because of the null-conditional and as operators.
          var provider = new MySqlScriptsFolderMetadataProvider(
            this.Container,
            destination.GetProperty(DestinationProperty.FileName)?.ToString(),
            destination.GetProperty(DestinationProperty.ServerVersion) as MySqlServerVersion,
            destination.GetProperty(DestinationProperty.Collation)?.ToString()) {
            SchemaName = destination.GetProperty(DestinationProperty.SchemaName)?.ToString()
          };

          return provider;
        } else if (destination.Type == StorageTypes.Project) {
          return new ProjectMetadataProvider((IDbProject)destination.GetProperty(DestinationProperty.Project));
        }

        return base.CreateMetadataProvider(destination);
      } catch (InvalidSnapshotException ex) {
        throw new Devart.Shell.MessageException(ex.Message, ex);
      }
    }

    protected override void UpdateMetadataProvider(StorageTypes type, IDestination destination, IMetadataProvider provider) {
      base.UpdateMetadataProvider(type, destination, provider);

      if (type == StorageTypes.MySqlScriptsFolder) {
        MySqlScriptsFolderMetadataProvider scriptProvider = (MySqlScriptsFolderMetadataProvider)provider;

        // new Version needs a dotted numeric string such as "1.2.3" and throws otherwise. The cast
        // above expects a scripts-folder provider whenever the type is MySqlScriptsFolder.
        destination.SetProperty(DestinationProperty.ServerVersion, new MySqlServerVersion(new Version(scriptProvider.ServerVersion), scriptProvider.ServerType));
        destination.SetProperty(DestinationProperty.Collation, scriptProvider.Collation);
      }
    }
  }
}
