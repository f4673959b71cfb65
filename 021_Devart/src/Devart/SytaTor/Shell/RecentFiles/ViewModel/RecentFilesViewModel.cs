/*
 * Supplies the recent-files panel with its title, data source, filter text, tooltip provider and
 * display mode. The mode is loaded from the "Shell" option group and written back whenever it
 * changes. Opening an entry runs the standard command registered for that entry's index.
 */
using Devart.ComponentModel.Data;
using Devart.ComponentModel.MVVM;
using Devart.SytaTor.Shell.RecentFiles.Model;
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Windows.Forms.XtraGrid;
using ErrorList;

namespace Devart.SytaTor.Shell.RecentFiles.ViewModel
{
  public class RecentFilesViewModel : ViewModelBase
  {
    public void Open(RecentFile file)
    {
      // The command name is built from the entry index; for example, index 3 looks up
      // "RecentFile3" in the "Standard" category, and if no such command exists nothing happens.
      ICommand command = ServiceManager.Commands.FindCommand($"RecentFile{file.Index}", "Standard");

      if (command != null)
      {
        ICommandTarget target = ServiceManager.Commands;

        target.InvokeCommand(command, null);
      }
    }

    public RecentFilesViewModel(string title, RecentFilesDataModel data)
    {
      this.title = title;
      dataSource = data;
      // Falls back to Detailed when the "Shell" group holds no saved value.
      mode = SytaTorUtils.GetOptionValue(ServiceManager.Options.GetOptionGroup("Shell"), "RecentFilesView", RecentFilesViewMode.Detailed);
    }

    public string Title => title;

    public IDataSource Data => dataSource;

    public RecentFilesViewMode Mode
    {
      get => mode;
      private set
      {
        // Saves the option and raises the dependent notifications only when the value actually
        // changed.
        if (SetPropertyValue(ref mode, value))
        {
          ServiceManager.Options.StartEditGroup("Shell")
            .SetValue("RecentFilesView", value);

          ServiceManager.Options.FinishEditGroup("Shell", true);

          OnPropertyChanged(nameof(IsInBriefMode), nameof(IsInDetailedMode));
        }
      }
    }

    public bool IsInBriefMode
    {
      get => mode == RecentFilesViewMode.Brief;
      // Only assigning true switches the mode; assigning false never moves away from Brief, since
      // the target is always Brief.
      set { if (IsInBriefMode != value) Mode = RecentFilesViewMode.Brief; }
    }

    public bool IsInDetailedMode
    {
      get => mode == RecentFilesViewMode.Detailed;
      set { if (IsInDetailedMode != value) Mode = RecentFilesViewMode.Detailed; }
    }

    public string Filter
    {
      get => filter;
      set => SetPropertyValue(ref filter, value);
    }

    public IGridRowToolTipProvider ToolTipProvider => toolTipProvider;

    string filter;
    RecentFilesViewMode mode;
    readonly string title;
    readonly IDataSource dataSource;

    readonly IGridRowToolTipProvider toolTipProvider = new RecentFileToolTipProvider();
  }
}
