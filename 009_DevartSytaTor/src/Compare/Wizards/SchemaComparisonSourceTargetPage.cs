/*
 * Lets the user pick the source and target of a schema comparison, turns each chosen destination
 * into a metadata provider, and puts stored providers back into the control. SupportedTypes
 * decides which storage types the embedded SourceTargetControl offers. CreateMetadataProvider
 * builds providers from destinations, and UpdateMetadataProvider copies a provider's settings back
 * into a destination when a comparison is reloaded. The fCanChange flag is cleared while
 * LoadStateInternal restores state, so the control's property changes then neither mark the wizard
 * modified nor rebuild its page sequence. Before the page is left, BeforeLeavePageAsync opens both
 * providers on a background task.
 */
using Devart.SytaTor.Compare.MetadataProviders;
using Devart.SytaTor.Controls;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Wizards;
using Devart.ComponentModel.Runtime;
using System.Threading;
using System.Threading.Tasks;
using IMetadataProvider = Devart.SytaTor.Compare.IMetadataProvider;
using ComponentModelResult = Devart.ComponentModel.Runtime.IResult;
using IContainer = System.ComponentModel.IContainer;
using ShellWizard = Devart.Shell.Wizards.Wizard;

namespace Devart.SytaTor.Compare.Wizards
{
  /// <summary>
  /// Represents the wizard page to define source and target of schema comparison.
  /// </summary>
  /// <include file="DocTags.xml" path="DocTags/class[@name='SchemaComparisonSourceTargetPage']/doc/*" />
  public class SchemaComparisonSourceTargetPage : ComparisonConnectionsPage
  {
    /// <summary>
    /// Container handed to Dispose; InitializeComponent fills it.
    /// </summary>
    private IContainer components;
    /// <summary>
    /// Gate for OnPropertyChanged. It is false only inside LoadStateInternal, so restoring a stored
    /// comparison does not count as a user edit.
    /// </summary>
    private bool fCanChange = true;

    /// <summary>
    /// Gets validation result of a source/target control.
    /// </summary>
    public virtual ComponentModelResult Validity
    {
      get
      {
        return SourceTargetControl.Validity;
      }
    }

    /// <summary>
    /// Supported storage types: <see cref="StorageTypes.DatabaseConnection"/>, <see cref="StorageTypes.ScriptFolder"/>, <see cref="StorageTypes.Project"/>, snapshot.
    /// </summary>
    protected override StorageTypes SupportedTypes
    {
      get
      {
        // Each optional type is OR-ed onto the base flags. With no project service and neither
        // feature on, the result is just the base set.
        var result = base.SupportedTypes;
        if (ServiceManager.IsServiceRegistered<IProjectService>())
        {
          // IsProjectsSupported is true on this page, so only the service check decides whether
          // Project is added.
          if (IsProjectsSupported)
            result = result | StorageTypes.Project;
        }
        if (ServiceManager.Features.IsAvailable("SchemaComparerSnapshot"))
          result = result | StorageTypes.DbSchema;
        if (ServiceManager.Features.IsAvailable("VersionedSnapshot"))
          result = result | StorageTypes.VersionedSnapshot;

        return result;
      }
    }

    /// <include file="DocTags.xml" path="DocTags/property[@name='IsProjectsSupported']/doc/*" />
    protected override bool IsProjectsSupported
    {
      get
      {
        return true;
      }
    }


    /// <include file="DocTags.xml" path="DocTags/property[@name='Comparison']/doc/*" />
    protected override DatabaseComparison Comparison
    {
      get
      {
        return ((SchemaComparisonWizard)Wizard).SchemaComparison;
      }
    }

    /// <include file="DocTags.xml" path="DocTags/constructor[@name='SchemaComparisonSourceTargetPage(System.Windows.Forms.Control,System.Windows.Forms.Control)']/*" />
    public SchemaComparisonSourceTargetPage(IWizard wizard)
      : base(wizard)
    {
      Tracer.WriteInfoLine("Create SchemaComparisonSourceTargetPage");

      // SupportedTypes is read before InitializeComponent, which sets the control to 477x184. The
      // count is then used to raise the height to 265 when more than one storage type is offered.
      var types = SupportedTypes;
      InitializeComponent();

      if (StorageTypeItem.Count(types) > 1)
      {
        SourceTargetControl.Size = new System.Drawing.Size(477, 265);
      }

      // Registers this page on the wizard under a property name, so other code can reach it
      // through the wizard.
      Wizard.SetProperty("PageSchemaComparisonSourceTarget", this);
    }

    /// <include file="DocTags.xml" path="DocTags/method[@name='GetProvider(Devart.SytaTor.Controls.Destination)']/*" />
    public IMetadataProvider GetProvider(IDestination destination)
    {
      // A provider is built only once the target side has a destination, even when the destination
      // passed in is the source. Otherwise the result is null.
      if (SourceTargetControl.TargetDestination != null)
        return CreateMetadataProvider(destination);
      return null;
    }

    /// <include file="DocTags.xml" path="DocTags/method[@name='SaveState()']/*" />
    public override void SaveState()
    {
      Tracer.WriteInfoLine("SaveState SchemaComparisonSourceTargetPage");

      base.SaveState();

      // Runs after the base save and records the target provider's schema name in the comparison
      // options. Without a target provider it stores null.
      Comparison.Options.SetValue("TargetSchemaName", Comparison.TargetProvider?.SchemaName);
    }

    /// <include file="DocTags.xml" path="DocTags/method[@name='UpdateButtons()']/*" />
    protected override void UpdateButtons()
    {
      base.UpdateButtons();

      // A source control destination on either side, or a side the page finds invalid, disables
      // Next and Finish, after the base has set them.
      var sourceIsSourceControl = SourceTargetControl.SourceStorageType == StorageTypes.SourceControl;
      var targetIsSourceControl = SourceTargetControl.TargetStorageType == StorageTypes.SourceControl;

      var sourceControlIsSelected = sourceIsSourceControl || targetIsSourceControl;
      Wizard.SetButtonsState(WizardButtons.Next, !sourceControlIsSelected && Validity.Severity.IsOK());
      Wizard.SetButtonsState(WizardButtons.Finish, !sourceControlIsSelected && Validity.Severity.IsOK());
    }
    #region IMetadataProviderFactory

    /// <summary>
    /// Creates metadata provider according to selected type.
    /// </summary>
    /// <param name="destination"/>
    /// <returns/>
    protected override IMetadataProvider CreateMetadataProvider(IDestination destination)
    {
      // Database connections, projects and versioned snapshots are built here; every other type yields null.
      if (destination.Type == StorageTypes.DatabaseConnection)
      {
        // The connection and the schema name both come from destination properties that
        // UpdateMetadataProvider writes when a comparison is reloaded.
        var connectionSupport = (IDataConnectionSupport)destination.GetProperty(DestinationProperty.ConnectionSupport);
        return MetadataProviderFactory.CreateDatabaseProvider(Comparison.Container, connectionSupport, (string)destination.GetProperty(DestinationProperty.SchemaName));
      }

      if (destination.Type == StorageTypes.Project)
        return new ProjectMetadataProvider((IDbProject)destination.GetProperty(DestinationProperty.Project));

      if (destination.Type == StorageTypes.VersionedSnapshot)
        return new VersionedSnapshotMetadataProvider
        {
          RepositoryInfo = (VersionControl.IRepositoryInfo)destination.GetProperty(DestinationProperty.RepositoryInfo),
          RevisionId = (string)destination.GetProperty(DestinationProperty.SnapshotName),
          FileInVersionControlPath = (string)destination.GetProperty(DestinationProperty.FileInVersionControl)
        };

      return null;
    }

    /// <summary>
    /// Creates source target control.
    /// </summary>
    /// <returns/>
    protected override SourceTargetControl CreateSourceTargetControl()
    {
      // The control gets the same SupportedTypes flags that the constructor counted, plus the
      // wizard's container.
      return new SourceTargetControl(SupportedTypes, ((SchemaComparisonWizard)Wizard).Container, true, true, false);
    }

    /// <summary>
    /// Does necessary actions to create stored provider of selected type. Could be overloaded.
    /// </summary>
    /// <param name="type"/>
    /// <param name="destination"/>
    /// <param name="provider"/>
    protected virtual void UpdateMetadataProvider(StorageTypes type, IDestination destination, IMetadataProvider provider)
    {
      // Works in the opposite direction to CreateMetadataProvider: the provider's settings are
      // written into the destination, so the control shows a stored comparison. Each branch casts
      // the provider to the interface for its type, so a provider of another kind throws. Types
      // with no branch, such as DbSchema, leave the destination unchanged.
      if (type == StorageTypes.DatabaseConnection)
      {
        var databaseProvider = (IDatabaseMetadataProvider)provider;
        // The name goes first: a connection given to a side without one fills in its own database, which the other
        // side on that connection then gives up.
        destination.SetProperty(DestinationProperty.SchemaName, databaseProvider.SchemaName);
        destination.SetProperty(DestinationProperty.ConnectionSupport, databaseProvider.ConnectionSupport);
      }
      else
        if (type == StorageTypes.ScriptFolder)
        {
          // Script folders and source control are restored here, although CreateMetadataProvider
          // builds neither of them.
          var scriptFolderProvider = (ScriptFolderMetadataProvider)provider;
          destination.SetProperty(DestinationProperty.FolderPath, scriptFolderProvider.FolderPath);
          destination.SetProperty(DestinationProperty.ServerVersion, scriptFolderProvider.ServerVersion);
          destination.SetProperty(DestinationProperty.Collation, scriptFolderProvider.Collation);
        }
        else
          if (type == StorageTypes.SourceControl)
          {
            var sourceControlProvider = (ISourceControlMetadataProvider)provider;
            destination.SetProperty(DestinationProperty.RepositoryInfo, sourceControlProvider.RepositoryInfo);
            destination.SetProperty(DestinationProperty.RevisionId, sourceControlProvider.RevisionId);
          }
          else
            if (type == StorageTypes.Project)
            {
              destination.SetProperty(DestinationProperty.Project, ((ProjectMetadataProvider)provider).Project);
            }
            else
              if (type == StorageTypes.VersionedSnapshot)
              {
                var versionedProvider = (IVersionedSnapshotMetadataProvider)provider;
                destination.SetProperty(DestinationProperty.RepositoryInfo, versionedProvider.RepositoryInfo);
                destination.SetProperty(DestinationProperty.SnapshotName, versionedProvider.RevisionId);
                destination.SetProperty(DestinationProperty.FileInVersionControl, versionedProvider.FileInVersionControlPath);
              }
    }

    #endregion

    /// <inheritdoc/>
    protected override void LoadStateInternal(bool reload)
    {
      Tracer.WriteInfoLine("SchemaComparisonSourceTargetPage LoadState reload = {0}", reload);

      // Suppresses OnPropertyChanged while the types and destinations below are set. Without this,
      // a reload would mark the wizard modified and change its sequence.
      fCanChange = false;

      // Only a reload copies the stored providers into the control. A side whose provider is null
      // keeps its current settings.
      if (reload)
      {
        var comparison = ((SchemaComparisonWizard)Wizard).SchemaComparison;

        if (comparison.SourceProvider != null)
        {
          SourceTargetControl.SourceStorageType = comparison.SourceProvider.Type;
          // The SourceDestination argument is read after the storage type has been assigned.
          UpdateMetadataProvider(SourceTargetControl.SourceStorageType, SourceTargetControl.SourceDestination, comparison.SourceProvider);
        }

        if (comparison.TargetProvider != null)
        {
          SourceTargetControl.TargetStorageType = comparison.TargetProvider.Type;
          UpdateMetadataProvider(SourceTargetControl.TargetStorageType, SourceTargetControl.TargetDestination, comparison.TargetProvider);
        }
      }

      fCanChange = true;
      // The change events were skipped during restoring, so the buttons are refreshed once here,
      // before the base load runs.
      UpdateButtons();

      base.LoadStateInternal(reload);
    }

    /// <inheritdoc/>
    public override Task BeforeLeavePageAsync(CancellationToken cancellationToken)
    {
      // Providers are opened on a thread-pool task, and an exception from Open faults the returned
      // task. The token is not passed to StartNew. It is checked only between the two opens, so a
      // cancel cannot stop the source from opening, only the target. Both providers must already
      // be set.
      return Task.Factory.StartNew(() =>
      {
        var comparison = ((SchemaComparisonWizard)Wizard).SchemaComparison;

        // Backup providers are not opened here.
        if (comparison.SourceProvider.Type != StorageTypes.Backup)
          comparison.SourceProvider.Open();
        cancellationToken.ThrowIfCancellationRequested();
        if (comparison.TargetProvider.Type != StorageTypes.Backup)
          comparison.TargetProvider.Open();
      });
    }

    #region Designer Support Code

    /// <summary>
    /// Designer layout: the control docks to fill the page, and its PropertyChanged event is wired
    /// to OnPropertyChanged.
    /// </summary>
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      SourceTargetControl.SuspendLayout();
      SuspendLayout();
      // 
      // sourceTargetControl
      // 
      SourceTargetControl.TabIndex = 0;
      SourceTargetControl.Location = new System.Drawing.Point(6, 5);
      SourceTargetControl.Size = new System.Drawing.Size(477, 184);
      SourceTargetControl.Name = "sourceTargetControl";
      SourceTargetControl.PropertyChanged += OnPropertyChanged;
      SourceTargetControl.Dock = System.Windows.Forms.DockStyle.Fill;
      Controls.Add(SourceTargetControl);
      // 
      // SchemaComparisonSourceTargetPage
      // 
      Name = "SchemaComparisonSourceTargetPage";
      SourceTargetControl.ResumeLayout(false);
      SourceTargetControl.PerformLayout();
      ResumeLayout(false);
      PerformLayout();
    }

    /// <summary>
    /// On each destination property change outside a reload, this re-evaluates Next and Finish,
    /// flags the wizard as modified and asks it to rebuild its page sequence.
    /// </summary>
    private void OnPropertyChanged(object sender, PropertyChangedEventArgs<DestinationProperty> e)
    {
      if (fCanChange)
      {
        UpdateButtons();
        ((ShellWizard)Wizard).SetModified();
        ((ShellWizard)Wizard).ChangeSequence();
      }
    }

    /// <inheritdoc />
    protected override void Dispose(bool disposing)
    {
      // Disposes the designer container only on an explicit dispose, then hands off to the base.
      if (disposing)
      {
        if (components != null) components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion
  }
}
