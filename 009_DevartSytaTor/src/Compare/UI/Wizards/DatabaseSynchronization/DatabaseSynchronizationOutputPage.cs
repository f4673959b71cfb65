/*
 * Lets the user choose what happens to the synchronization script: open it in the internal editor,
 * save it to a file, or execute it against the side being changed. LoadStateInternal fills the
 * controls from the wizard options and from a per-user registry value that holds the last script
 * folder. The CheckedChanged handlers enable only the controls that belong to the selected radio.
 * SaveState writes the choices back to the options, saves the folder to the registry and then asks
 * the wizard to rebuild its page sequence. The file box holds a path without extension, and the
 * first button of that box shows the suffix.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Devart.SytaTor;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Common.Utils;
using Devart.Shell.Wizards;
using SytaTorCommon = Devart.SytaTor;
using System.Globalization;
using Devart.SytaTor.Controls;
using System.Windows.Forms.Design;
using Microsoft.Win32;
using Devart.Windows.Forms.Drawing;

namespace Devart.SytaTor.Compare.UI.Wizards.DatabaseSynchronization
{
  /// <summary> Represents the wizard page for displaying and editing output options for synchronization script.</summary>
  public partial class DatabaseSynchronizationOutputPage<TComparisonObject> : WizardPage where TComparisonObject : class, IComparisonObject
  {
    #region [Data section]

    /// <summary>
    /// Fills the source/target panel. It is created after InitializeComponent because the panel it
    /// wraps is built there.
    /// </summary>
    private readonly SourceTargetPanelLargePresenter presenter;

    private SourceTargetPanelLarge sourceTargetPanel;
    protected CheckEdit chkOpenScriptInEditor;
    protected ButtonEdit edOutFile;

    /// <summary> Indicates whether the sinc script should be saved to file. </summary>
    protected CheckEdit rbSaveToFile;

    /// <summary> Indicates whether the sinc script should be executed against the target. </summary>
    protected CheckEdit rbExecuteToDatabase;

    /// <summary> Indicates whether the comparison results should be refreshed after the synchronization. </summary>
    protected CheckEdit chkRefreshAfter;

    /// <summary> Indicates whether the folder containing the output files should be opened. </summary>
    protected CheckEdit chkOpenFolder;

    /// <summary> Opens Script Folder Structure dialog. </summary>
    protected SimpleButton btScriptsFolderStructure;

    /// <summary>
    /// Set by an "as" cast in the constructor and used without null checks, so the wizard passed in
    /// must be a DatabaseSynchronizationWizard with the same TComparisonObject.
    /// </summary>
    protected DatabaseSynchronizationWizard<TComparisonObject> databaseSynchronizationWizard;

    /// <summary> Indicates whether the synchronization script should be opened in internal editor. </summary>
    protected CheckEdit rbOpenScriptInEditor;
    protected FlowLayoutPanel pnEditor;
    private TableLayoutPanel tlpLayout;
    private LabelControl lblWarningMessage;
    private bool extensionSetManually;
    private FlowLayoutPanel pnAppendTimestamp;
    private CheckEdit chkAppendTimestamp;
    /// <summary>
    /// Last folder used for scripts; empty when unknown. It is read from the registry, replaced by
    /// the directory of the current file name, and used as the save dialog's start folder and as
    /// the location for a generated default name.
    /// </summary>
    private string synchronizationScriptFolder;
    #endregion

    #region [Constructors]

    /// <summary> The class constructor. Creates new instance of the DatabaseSynchronizationOutputPage class. </summary>
    /// <param name="wizard"> The wizard in which this page belong. </param>
    public DatabaseSynchronizationOutputPage(IWizard wizard)
      : base(wizard)
    {
      Tracer.WriteInfoLine("SynchronizationOutputPage: Create.");
      databaseSynchronizationWizard = wizard as DatabaseSynchronizationWizard<TComparisonObject>;
      InitializeComponent();
      // Must follow InitializeComponent, because it overwrites captions on controls created there.
      InitializeLocale();

      lblWarningMessage.Appearance.Font = VisualStyleConstants.FontUIBold;
      Extension = ".sql";
      // The first button only displays the suffix through Extension. Disabling it leaves the
      // second button to open the save dialog.
      edOutFile.Properties.Buttons[0].Enabled = false;
      presenter = new SourceTargetPanelLargePresenter(sourceTargetPanel);
      // Uses presenter, so it must run after the presenter is created.
      InitializeSourceTargetPanel();
    }
    #endregion

    #region [Properties]

    /// <summary>
    /// Specifies whether synchronization direction is displayed on the wizard page.
    /// </summary>
    protected virtual bool ShowSynchronizationDirection => false;

    /// <summary>
    /// Specifies the offset of the page center related to the wizard window center.
    /// </summary>
    protected virtual int VerticalOffset => 0;

    /// <summary> Indicates whether the wizard must change a page to the next page. </summary>
    protected override bool CanContinue
    {
      // Continuing is blocked while no comparison item is selected; LoadStateInternal shows a
      // warning in the same case.
      get { return databaseSynchronizationWizard.HasSelectedItem; }
    }

    /// <summary>
    /// Gets the DatabaseSynchronizationWizard instance that contain this page.
    /// </summary>
    protected DatabaseSynchronizationWizard<TComparisonObject> DatabaseSynchronizationWizard
    {
      get { return databaseSynchronizationWizard; }
    }

    protected virtual bool CanChangeScriptsFolderStructure
    {
      get { return true; }
    }

    /// <summary>
    /// The suffix shown after the file name, stored as the first button's caption. SaveState does
    /// not read it: it appends ".sql" itself and stores the timestamp choice in a separate option.
    /// </summary>
    private string Extension
    {
      get { return edOutFile.Properties.Buttons[0].Caption; }
      set { edOutFile.Properties.Buttons[0].Caption = value; }
    }

    #endregion

    /// <summary> Load the page state from options. </summary>
    protected override void LoadStateInternal(bool reload)
    {
      Tracer.WriteInfoLine("SynchronizationOutputPage: Load state, reload = {0}.", reload);
      base.LoadStateInternal(reload);
      
      // The side that receives changes: the target when synchronizing source to target, otherwise
      // the source.
      IMetadataProvider provider = databaseSynchronizationWizard.SourceToTargetDirection ?
          databaseSynchronizationWizard.TargetProvider : databaseSynchronizationWizard.SourceProvider;

      // The execute radio's caption depends on that side's storage type: database, script folder,
      // or any other type.
      if (provider.Type == StorageTypes.Database)
      {
        rbExecuteToDatabase.Text = CompareSR.ExecuteToDatabaseText;
      }
      else if (provider.Type == StorageTypes.Folder)
      {
        rbExecuteToDatabase.Text = CompareSR.ExecuteToScriptFolder;
      }
      else
      {
        rbExecuteToDatabase.Text = CompareSR.ExecuteToProjectText;
      }

      // Without reload, only the caption, the warning and the buttons are refreshed, so the user's
      // current selections are kept.
      if (reload)
      {
        // Execution is offered for every storage type except History, PreStaging and
        // StatefulStaging.
        rbExecuteToDatabase.Visible = provider.Type != StorageTypes.History ? provider.Type != StorageTypes.PreStaging && provider.Type != StorageTypes.StatefulStaging : false;
        // Refresh is offered only when execution is offered and the side is not a script folder.
        chkRefreshAfter.Visible = rbExecuteToDatabase.Visible && provider.Type != StorageTypes.Folder;
        chkOpenFolder.Visible = provider.Type == StorageTypes.Folder;
        btScriptsFolderStructure.Visible = chkOpenFolder.Visible && CanChangeScriptsFolderStructure;

        // Checks at most one radio to match the stored synchronization type.
        SynchronizeType synchType = databaseSynchronizationWizard.Options.GetValue<SynchronizeType>("SynchronizeType");
        rbOpenScriptInEditor.Checked = synchType == SynchronizeType.OpenScriptInEditor;
        rbSaveToFile.Checked = synchType == SynchronizeType.SaveToFile;
        rbExecuteToDatabase.Checked = (synchType == SynchronizeType.ExecuteToDatabase);
        
        // If the stored type is execution but that radio is hidden, the editor radio is checked so
        // the selection never rests on a hidden option.
        if(!rbExecuteToDatabase.Visible && rbExecuteToDatabase.Checked)
        {
          rbOpenScriptInEditor.Checked = true;
        }

        chkOpenScriptInEditor.Checked = databaseSynchronizationWizard.Options.GetValue<bool>("OpenScriptInEditor");

        chkAppendTimestamp.Checked = databaseSynchronizationWizard.Options.GetValue<bool>("AppendTimestamp");
        LoadSynchronizationScriptFolder();

        string synchronizationFileName = (string)databaseSynchronizationWizard.Options.GetValue("SynchronizationFileName");
        // An empty name, or one with invalid path characters, is replaced by a generated name in
        // the remembered folder or in the wizard's default path. The generated name is also stored
        // as DefaultSynchronizationFilePath so SaveState can tell whether the user changed it.
        if (string.IsNullOrEmpty(synchronizationFileName) || synchronizationFileName.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
        {
          synchronizationFileName = databaseSynchronizationWizard.DatabaseSynchronization.DefaultSynchronizationFilePath =
            CompareUtils.GenerateSynchronizationFileName(databaseSynchronizationWizard.GetSynchronizationDefaultFileName(false),
            !string.IsNullOrEmpty(synchronizationScriptFolder) ? synchronizationScriptFolder : databaseSynchronizationWizard.DefaultFilePath);
        }

        // Passing null strips the extension, e.g. "C:\out\sync.sql" becomes "C:\out\sync".
        edOutFile.Text = Path.ChangeExtension(synchronizationFileName, null);

        chkRefreshAfter.Checked = databaseSynchronizationWizard.Options.GetValue<bool>("RefreshAfterSynchronization");

        if (databaseSynchronizationWizard.Options.IsOptionSupported("OpenScriptsFolder"))
        {
          chkOpenFolder.Checked = databaseSynchronizationWizard.Options.GetValue<bool>("OpenScriptsFolder");
        }

        // GetDirectoryName can reject the text; in that case the remembered folder is cleared and
        // the exception is traced.
        try
        {
          if (!string.IsNullOrEmpty(edOutFile.Text))
          {
            this.synchronizationScriptFolder = Path.GetDirectoryName(edOutFile.Text);
          }
        }
        catch (PathTooLongException ex)
        {
          this.synchronizationScriptFolder = string.Empty;
          Tracer.WriteException(ex);
        }
        catch (ArgumentException ex)
        {
          Tracer.WriteException(ex);
          this.synchronizationScriptFolder = string.Empty;
        }


      }

      if (!databaseSynchronizationWizard.HasSelectedItem)
      {
        ShowWarning(CompareSR.WarningNoSelectedObjects);
      }

      // Called on every load, whether or not reload is set.
      databaseSynchronizationWizard.UpdateFileNameOption();
      this.UpdateButtons();
    }

    /// <summary> Save the page state to options. </summary>
    public override void SaveState()
    {
      Tracer.WriteInfoLine("SynchronizationOutputPage: Save state");
      base.SaveState();
      // Cleared first; it is set again only when a file name is written to the options below.
      databaseSynchronizationWizard.CheckFileName = false;

      // If no radio is checked, the stored SynchronizeType keeps its previous value.
      if (rbOpenScriptInEditor.Checked)
      {
        databaseSynchronizationWizard.Options.SetValue("SynchronizeType", SynchronizeType.OpenScriptInEditor);
      }
      else if (rbSaveToFile.Checked)
      {
        databaseSynchronizationWizard.Options.SetValue("SynchronizeType", SynchronizeType.SaveToFile);
      }
      else if (rbExecuteToDatabase.Checked)
      {
        databaseSynchronizationWizard.Options.SetValue("SynchronizeType", SynchronizeType.ExecuteToDatabase);
      }

      databaseSynchronizationWizard.Options.SetValue("OpenScriptInEditor", chkOpenScriptInEditor.Checked);

      // Mirrors the visibility rule in LoadStateInternal: the refresh option is stored only when
      // the side being changed is not a script folder.
      if ((databaseSynchronizationWizard.SourceToTargetDirection && databaseSynchronizationWizard.TargetProvider.Type != StorageTypes.Folder) ||
        (!databaseSynchronizationWizard.SourceToTargetDirection && databaseSynchronizationWizard.SourceProvider.Type != StorageTypes.Folder))
      {
        databaseSynchronizationWizard.Options.SetValue("RefreshAfterSynchronization", chkRefreshAfter.Checked);
      }

      if (databaseSynchronizationWizard.Options.IsOptionSupported("OpenScriptsFolder"))
      {
        databaseSynchronizationWizard.Options.SetValue("OpenScriptsFolder", chkOpenFolder.Checked);
      }

      databaseSynchronizationWizard.Options.SetValue("AppendTimestamp", chkAppendTimestamp.Checked);

      string synchronizationFileName = edOutFile.Text.Trim();
      // Example: "C:\out\sync " becomes "C:\out\sync.sql"; empty or blank text stays empty.
      synchronizationFileName = !string.IsNullOrEmpty(synchronizationFileName) ? synchronizationFileName + ".sql" : string.Empty;
      // The name is stored only if it differs from the generated default or a timestamp is to be
      // appended.
      bool needUpdate = synchronizationFileName != databaseSynchronizationWizard.DatabaseSynchronization.DefaultSynchronizationFilePath ||
                        chkAppendTimestamp.Checked;

      // The folder is remembered only for a valid path. If the path is too long, the folder is
      // cleared and the name is still stored.
      if (FileUtils.IsFileOrFolderPathValid(synchronizationFileName))
      {
        try
        {
          this.synchronizationScriptFolder = Path.GetDirectoryName(synchronizationFileName);
        }
        catch (PathTooLongException ex)
        {
          this.synchronizationScriptFolder = string.Empty;
          needUpdate = true;
          Tracer.WriteException(ex);
        }
        // Writes the folder to the registry even when it is empty.
        SaveSynchronizationScriptFolder();
      }

      if (needUpdate)
      {
        databaseSynchronizationWizard.Options.SetValue("SynchronizationFileName", synchronizationFileName);
        databaseSynchronizationWizard.CheckFileName = true;
      }

      (base.Wizard as Wizard).ChangeSequence();
    }

    /// <summary>
    /// The three save-related controls start disabled in the designer and follow this radio.
    /// </summary>
    protected virtual void OnSaveToFileCheckedChanged(object sender, EventArgs e)
    {
      this.edOutFile.Enabled =
          this.chkOpenScriptInEditor.Enabled =
          this.chkAppendTimestamp.Enabled = this.rbSaveToFile.Checked;
    }

    /// <summary> Update synchronization options. </summary>
    /// <param name="targetProvider">The target data object.</param>
    protected virtual void UpdateSynchronizationOptions(IMetadataProvider targetProvider)
    {
      // Writes the type to the options at once, without waiting for SaveState.
      if (rbExecuteToDatabase.Checked)
      {
        databaseSynchronizationWizard.Options.SetValue("SynchronizeType", SynchronizeType.ExecuteToDatabase);
      }
    }

    protected void ShowWarning(string warningMessage)
    {
      // The label starts with zero height and grows vertically to fit the wrapped text and the
      // 32x32 image.
      lblWarningMessage.Appearance.Image = XamlImage.Load(Devart.Shell.Images.ShellImages.Warning, 32, 32);
      lblWarningMessage.Visible = true;
      lblWarningMessage.Text = warningMessage;
    }

    private void InitializeSourceTargetPanel()
    {
      // The base class returns false, so the panel is shown only by subclasses that override
      // ShowSynchronizationDirection.
      if (!ShowSynchronizationDirection)
      {
        this.sourceTargetPanel.Visible = false;
        return;
      }

      var providerSpecifics = databaseSynchronizationWizard.Container.Resolve<ComparisonProviderSpecifics>();
      presenter.Initialize(databaseSynchronizationWizard.DatabaseSynchronization, providerSpecifics);
    }

    private void LoadSynchronizationScriptFolder()
    {
      // Per-user key built from the shell's registry root, then "Dialogs", the wizard name and
      // this page's name. OpenSubKey returns null when the key does not exist, and the folder then
      // becomes empty.
      var wizardKey = Registry.CurrentUser.OpenSubKey(ServiceManager.Shell.GetRegistryRoot() + @"Dialogs\" +
          ((Devart.Shell.Wizards.Wizard)base.Wizard).Name + @"\" + this.Name);

      if (wizardKey != null)
      {
        this.synchronizationScriptFolder = (string)wizardKey.GetValue("SynchronizationScriptFolder", string.Empty);
        wizardKey.Close();
      }
      else
      {
        this.synchronizationScriptFolder = string.Empty;
      }
    }

    private void SaveSynchronizationScriptFolder()
    {
      // CreateSubKey opens the same key that LoadSynchronizationScriptFolder reads, creating it if
      // needed.
      var wizardKey = Registry.CurrentUser.CreateSubKey(ServiceManager.Shell.GetRegistryRoot() + @"Dialogs\" +
          ((Devart.Shell.Wizards.Wizard)base.Wizard).Name + @"\" + this.Name);

      if (wizardKey != null)
      {
        wizardKey.SetValue("SynchronizationScriptFolder", this.synchronizationScriptFolder);
        wizardKey.Close();
      }
    }

    #region [Handler]

    private void AppendTimestamp_CheckedChanged(object sender, EventArgs e)
    {
      // The suffix is an underscore, twelve digits for year, month, day, hour and minute, then
      // ".sql". The time is taken when the box is toggled, not when the script is saved.
      Extension = this.chkAppendTimestamp.Checked ? "_" + DateTime.Now.ToString("yyyyMMddHHmm", CultureInfo.InvariantCulture) + ".sql" : ".sql";
    }

    private void edOutFile_TextChanged(object sender, EventArgs e)
    {
      this.extensionSetManually = false;
    }

    private void edOutFile_ButtonClick(object sender, ButtonPressedEventArgs e)
    {
      FileDialog saveFileDialog = new SaveFileDialog();

      string path = string.Empty;
      string fileName = string.Empty;
      try
      {
        // Splits the text into folder and file name. On a MessageException an error is shown and
        // both parts stay empty.
        FileUtils.DecomposePath(edOutFile.Text, out path, out fileName);
      }
      catch (MessageException ex)
      {
        ServiceManager.Messages.ShowError(DatabaseSynchronizationWizard.Window, ex);
      }
      // Starts in the folder typed in the box if it exists and differs from the remembered one;
      // otherwise starts in the remembered folder.
      saveFileDialog.InitialDirectory = !synchronizationScriptFolder.Equals(path) && Directory.Exists(path) ? path : synchronizationScriptFolder;
      saveFileDialog.FileName = fileName;
      saveFileDialog.Filter = SytaTor.DbStringsRes.SqlFileFilter;
      saveFileDialog.FilterIndex = 0;

      if (saveFileDialog.ShowDialog() == DialogResult.OK)
      {
        // Drops the extension picked in the dialog, because the suffix is shown separately.
        edOutFile.Text = Path.ChangeExtension(saveFileDialog.FileName, null);
        this.extensionSetManually = true;
      }
    }

    private void btScriptsFolderStructure_Click(object sender, EventArgs e)
    {
      // Assumes the options container holds schema comparison options. The dialog edits the
      // ScriptsFolderStructure model taken from them.
      SchemaComparisonOptions options = (SchemaComparisonOptions)((ComparisonOptionsContainer)databaseSynchronizationWizard.Options).ComparisonOptions;
      using (ScriptsFolderStructureOptionsForm dialog = new ScriptsFolderStructureOptionsForm(
        databaseSynchronizationWizard.Container, options.ScriptsFolderStructureOptions.GetValue<ScriptFolderEntriesDataModel>("ScriptsFolderStructure")))
      {
        dialog.ShowDialog();
      }
    }

    private void SynchronizationType_CheckedChanged(object sender, EventArgs e)
    {
      // The refresh, open-folder and folder-structure controls are enabled only while execution is
      // selected.
      this.chkRefreshAfter.Enabled = rbExecuteToDatabase.Checked;
      this.chkOpenFolder.Enabled = rbExecuteToDatabase.Checked;
      this.btScriptsFolderStructure.Enabled = rbExecuteToDatabase.Checked;
      this.UpdateSynchronizationOptions(null);
    }

    #endregion
  }
}
