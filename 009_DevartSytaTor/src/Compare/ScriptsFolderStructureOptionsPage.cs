/*
 * Places the folder-structure options control on an options dialog page and ties it to the
 * "ScriptsFolderSynchronization" option group. LoadToControls opens an edit session on the group,
 * keeps the group's data model and copies it into the grid. ApplyChanges writes the grid back into
 * that same object and commits the session, while DiscardChanges closes the session without
 * saving. LoadToControls must therefore run before ApplyChanges.
 */
using System.Collections.Generic;

namespace Devart.SytaTor.Compare
{
  using Devart.Shell;
  using Devart.Shell.UI.Forms.Options;

  [OptionPage(Id = "ScriptsFolderStructureOptions", 
    Name = "ScriptsFolderStructureOptionsPage", 
    Category = "GenerateScript", 
    Order = 10,
    Feature = "ComparerScriptsFolder",
    Resource = typeof(CompareSR))]
  [GenerateScriptOptionPageCategory]
  public class ScriptsFolderStructureOptionsPage : OptionPage
  {
    private ScriptFolderEntriesDataModel ssfsOptions;
    protected readonly ScriptsFolderStructureOptionsControl optionControl;
    private readonly IEnumerable<string> searchExclusions;
    private readonly IEnumerable<string> Options = new[] { "ScriptsFolderStructure" };

    public ScriptsFolderStructureOptionsPage(IIocContainer container)
    {
      var exclusions = new List<string>();
      // The control adds its description label's name to this list, which is then returned as
      // SearchExclusions.
      optionControl = new ScriptsFolderStructureOptionsControl(container, exclusions);
      searchExclusions = exclusions;
      this.Controls.Add(optionControl);
    }

    public override bool CanResetPageDefaults
    {
      get { return true; }
    }

    public override string OptionGroupId
    {
      get { return "ScriptsFolderSynchronization"; }
    }

    public override IEnumerable<string> PageOptions
    {
      get { return Options; }
    }

    public override IEnumerable<string> SearchExclusions
    {
      get 
      {
        return  searchExclusions;
      }
    }

    public override void LoadToControls()
    {
      base.LoadToControls();
      var group = ServiceManager.Options.StartEditGroup(this.OptionGroupId);
      ssfsOptions = (ScriptFolderEntriesDataModel) group.GetValue("ScriptsFolderStructure");
      optionControl.ViewModel.Entries.FillFrom(ssfsOptions);
      optionControl.UpdateCheckStates();
    }

    public override void ApplyChanges()
    {
      base.ApplyChanges();

      ssfsOptions.FillFrom(optionControl.ViewModel.Entries);
      ServiceManager.Options.FinishEditGroup(this.OptionGroupId, true);
    }

    public override void DiscardChanges()
    {
      base.DiscardChanges();
      ServiceManager.Options.FinishEditGroup(this.OptionGroupId, false);
    }

    /// <summary>
    /// Refills the grid from the given group's value without replacing the object kept for
    /// ApplyChanges.
    /// </summary>
    public override void UpdateFromGroup(IOptionGroup group)
    {
      base.UpdateFromGroup(group);
      optionControl.ViewModel.Entries.FillFrom(group.GetValue<ScriptFolderEntriesDataModel>("ScriptsFolderStructure"));
      optionControl.UpdateCheckStates();
    }
  }
}
