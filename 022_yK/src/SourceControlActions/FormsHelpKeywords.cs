/*
 * Holds the help keyword strings for the source-control dialogs, wizard pages and documents, and
 * registers a web help topic name for each of them once, when the static class is first used. It
 * also defines the data and contracts for link operations. A dependency-check item wraps one
 * DatabaseObjectToSync and can mirror its checked state to a linked item. A link operation runs
 * commit, undo, dependency lookup, refresh and get-latest, and reports task progress to an
 * ILinkHandler.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Devart.SytaTor.Compare;
using Devart.SytaTor.VersionControl;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.SytaTor.SourceControl;

namespace SourceControlActions
{
  internal static class FormsHelpKeywords
  {
    public static readonly string CreateFolderForm;
    public static readonly string CheckDependencyForm;
    public static readonly string ChangesHistory;
    public static readonly string SourceControlDocumentOptions;
    public static readonly string DatabaseScriptsFolderForm;
    public static readonly string RepositoryManagerForm;
    public static readonly string RepositoryEditorForm;
    public static readonly string CreatePerfoceWorkspaceForm;
    public static readonly string LinkWizardLinkPage;
    public static readonly string LinkWizardProgressPage;
    public static readonly string LinkWizardFinishPage;

    /// <summary>
    /// The runtime runs this once, before the first access to any field of the class.
    /// </summary>
    static FormsHelpKeywords()
    {
      CreateFolderForm = "Devart.SytaTor.VersionControl.CreateFolderForm";
      CheckDependencyForm = "Devart.SytaTor.VersionControl.CheckDependencyForm";
      SourceControlDocumentOptions = "Devart.SytaTor.VersionControl.SourceControlDocumentOptions";
      DatabaseScriptsFolderForm = "Devart.SytaTor.VersionControl.DatabaseScriptsFolderForm";
      RepositoryManagerForm = "Devart.SytaTor.VersionControl.RepositoryManagerForm";
      RepositoryEditorForm = "Devart.SytaTor.VersionControl.RepositoryEditorForm";
      CreatePerfoceWorkspaceForm = "Devart.SytaTor.VersionControl.CreatePerfoceWorkspaceForm";
      LinkWizardLinkPage = "Devart.SytaTor.VersionControl.LinkWizardLinkPage";
      LinkWizardProgressPage = "Devart.SytaTor.VersionControl.LinkWizardProgressPage";
      LinkWizardFinishPage = "Devart.SytaTor.VersionControl.LinkWizardFinishPage";
      ChangesHistory = "Devart.SytaTor.VersionControl.ChangesHistory";
      // This call must follow the assignments above. The dictionary keys are these fields, and a
      // null key would make Dictionary.Add throw ArgumentNullException.
      RegisterWebKeywords();
    }

    private static void RegisterWebKeywords()
    {
      // The collection initializer calls Add for each pair, so two fields holding the same string
      // would throw ArgumentException here.
      CommonHelpKeywords.AddWebKeywordTable(new Dictionary<string, string>
      {
        { CreateFolderForm, "Create_Folder_Dialog_Box" },
        { CheckDependencyForm, "Dependencies_Dialog_Box" },
        { DatabaseScriptsFolderForm, "Select_Database_Scripts_Folder_Dialog_Box" },
        { RepositoryManagerForm, "Repository_Manager_Dialog_Box" },
        { ChangesHistory, "Changes_History_Document" },
        { RepositoryEditorForm, "Source_Control_Repository_Properties_Dialog_Box" },
        { CreatePerfoceWorkspaceForm, "New_Workspace_Dialog_Box" },
        { LinkWizardLinkPage, "Link_Link_Database_To_Source_Control_Wizard" },
        { LinkWizardProgressPage, "Progress_Link_Database_To_Source_Control_Wizard" },
        { LinkWizardFinishPage, "Finish_Link_Database_To_Source_Control_Wizard" },
        { SourceControlDocumentOptions, "Source_Control_Options_Dialog_Box" }
      });
    }
  }

  internal interface ICheckDependencyItem
  {
    bool Checked { get; set; }

    string Type { get; }

    string ObjectName { get; }

    string Owner { get; }

    string ChangeType { get; }

    DatabaseObjectToSync SyncObject { get; }

    ICheckDependencyItem LinkedItem { get; set; }
  }

  /// <summary>
  /// A row in the dependency check list. Its display values are computed once in the constructor
  /// from the sync object, and only Checked and LinkedItem change afterwards.
  /// </summary>
  internal class CheckLinkOperationItem : ICheckDependencyItem
  {
    private bool isChecked;

    public CheckLinkOperationItem(DatabaseObjectToSync item)
    {
      {
        SyncObject = item;
        ObjectName = SyncObjectHelper.GetDatabaseObject(item).Name;
        // For data comparisons the object name gets a suffix, so a table named Orders is shown as
        // "Orders (" + GlossaryRes.Data + ")".
        if (item.GetComparisonObjectType() == Devart.SytaTor.SourceControl.ComparisonObjectType.Data)
        {
          ObjectName = ObjectName + " (" + GlossaryRes.Data + ")";
        }
        // The cast assumes every database object here implements ISchemaNameProvider; any other
        // type would throw InvalidCastException.
        Owner = ((Devart.SytaTor.ISchemaNameProvider)SyncObjectHelper.GetDatabaseObject(item)).SchemaName;
        ChangeType = ChangeTypeHelper.GetChangeType(item);
        // Only ComparisonObject entries show the database object's type; every other kind,
        // including Data, is shown as "StaticData".
        Type = item.GetComparisonObjectType() == Devart.SytaTor.SourceControl.ComparisonObjectType.ComparisonObject ? SyncObjectHelper.GetDatabaseObject(item).ObjectType : "StaticData";
      }
    }

    public bool Checked
    {
      get
      {
        return isChecked;
      }
      set
      {
        // The field is set before the linked item is touched, so a reverse call from that item
        // already sees the new value.
        isChecked = value;
        // The inequality test ends mutual mirroring. When A and B link to each other, setting A to
        // true sets B; B then finds A already true and stops.
        if (LinkedItem != null && LinkedItem.Checked != value)
        {
          LinkedItem.Checked = value;
        }
      }
    }

    public string Type { get; private set; }

    public string ObjectName { get; private set; }

    public string ChangeType { get; private set; }

    public string Owner { get; private set; }

    public DatabaseObjectToSync SyncObject { get; private set; }

    /// <summary>
    /// Null means there is no mirroring. Setting this does not copy the current checked state to
    /// the item.
    /// </summary>
    public ICheckDependencyItem LinkedItem { get; set; }
  }

  internal enum LinkOperationJobType
  {
    RefreshRepository,
    Compare,
    BuildDependencies,
    GetAdditionalDependencies,
    Synchronize,
    SynchronizeData,
    Checkout,
    Checkin,
    Revert,
    Dummy,
    OtherOperations,
    OneWayCompare,
    OneWayCompareStaticData,
    ThreeWayCompare,
    ThreeWayCompareStaticData,
    None,
  }

  internal interface IRefreshableView
  {
    void DoRefresh();

    void OnDefaultStyleChanged(IVisualStyleService style);
  }

  internal interface ILinkOperation
  {
    /// <summary>
    /// This is the receiver of the task preparation and progress callbacks.
    /// </summary>
    ILinkHandler Handler { get; set; }

    Task CommitAsync(IEnumerable<DatabaseObjectToSync> items, string comment);

    Task UndoAsync(IEnumerable<DatabaseObjectToSync> items);

    /// <summary>
    /// Returns the comparison objects that the given items depend on, for the given action type.
    /// </summary>
    Task<ICollection<ISchemaComparisonObject>> GetDependenciesAsync(IEnumerable<DatabaseObjectToSync> items, SourceControlObjectType type);

    Task RefreshAsync();

    Task GetLatestAsync(IEnumerable<DatabaseObjectToSync> items);

    void Cancel();
  }

  internal interface ILinkHandler
  {
    /// <summary>
    /// Passes the task progress entries prepared for one action type; OnTaskProgress then passes
    /// one entry at a time.
    /// </summary>
    void OnPrepareTasks(SourceControlObjectType type, IEnumerable<LinkOperationTaskProgress> progresses);

    void OnTaskProgress(LinkOperationTaskProgress progress);
  }
}
