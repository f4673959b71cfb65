/*
 * Builds a bindable list of connection rows from every connection the data connection service
 * returns, and derives whether the select and edit buttons are enabled. Create and
 * RefreshConnections fill the rows. List change events then recompute the button states. When an
 * Included value changes, they also ask the form stored through SetButtonStateTracker to refresh
 * its grid, so that form must be set before any row is toggled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ConnectionSelection;
using Devart.SytaTor;
using Devart.SytaTor.Documenter.ViewModel;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.ComponentModel.MVVM;

namespace DataConnectionSelection
{
  internal class ConnectionSelectionViewModel : ViewModelBase
  {
    readonly IIocContainer container;
    private bool selectButtonEnabled;
    private bool editButtonEnabled;
    /// <summary>
    /// Form whose grid is refreshed after an Included edit; it is read without a null check.
    /// </summary>
    private SelectConnectionForm context;

    public ConnectionSelectionViewModel(IIocContainer container)
    {
      this.container = container;
      this.Connections = new BindingList<DataConnectionViewModel>();
      this.Connections.ListChanged += Connections_ListChanged;
    }

    public bool SelectButtonEnabled
    {
      get { return this.selectButtonEnabled; }
      set
      {
        // Notifies only on a real change, so bound controls get no repeated events.
        if (this.selectButtonEnabled != value)
        {
          this.selectButtonEnabled = value;
          base.OnPropertyChanged("SelectButtonEnabled");
        }
      }
    }

    public bool EditButtonEnabled
    {
      get { return this.editButtonEnabled; }
      set
      {
        if (this.editButtonEnabled != value)
        {
          this.editButtonEnabled = value;
          this.OnPropertyChanged("EditButtonEnabled");
        }
      }
    }

    internal SelectConnectionForm GetButtonStateTracker()
    {
      return context;
    }

    internal void SetButtonStateTracker(SelectConnectionForm value)
    {
      context = value;
    }

    public BindingList<DataConnectionViewModel> Connections { get; private set; }
    
    public IEnumerable<IDataConnection> GetDataConnections()
    {
      // Deferred query: it reflects the rows at the time it is enumerated, not when it is called.
      return Connections.Where(c => c.Included).Select(c => c.Connection);
    }

    public static ConnectionSelectionViewModel Create(IIocContainer container, IDataConnection[] connections = null)
    {
      ConnectionSelectionViewModel model = new ConnectionSelectionViewModel(container);
      model.LoadConnections(connections);
      return model;
    }

    public void RefreshConnections()
    {
      // Included connections are captured before Clear so that reloading can restore their flags.
      IDataConnection[] connections = this.Connections.Where(c => c.Included).Select(c => c.Connection).ToArray();
      Connections.Clear();
      LoadConnections(connections);
    }

    private void LoadConnections(IDataConnection[] connections)
    {
      IDataConnectionService service = ServiceManager.GetService<IDataConnectionService>();
      foreach (IDataConnection connection in service.GetConnections())
      {
        DataConnectionViewModel item = DataConnectionViewModel.FromDataConnection(connection);
        // With a null array each row keeps the Included value that FromDataConnection gave it.
        if (connections != null)
        {
          item.Included = connections.Contains(connection);
        }

        Connections.Add(item);
      }
    }

    private void Connections_ListChanged(object sender, ListChangedEventArgs e)
    {
      if (e.ListChangedType == ListChangedType.ItemChanged)
      {
        if (e.PropertyDescriptor.DisplayName == "Included")
        {
          this.GetButtonStateTracker().RefreshGrid();
        }

        this.SelectButtonEnabled = this.Connections.Any(c => c.Included && c.IsOpen);
      }
      else
      {
        // For adds, deletes and resets only the row at NewIndex is checked. After Clear the list
        // is empty, so Any() stops the indexing.
        this.SelectButtonEnabled = this.Connections.Any()
          && this.Connections[e.NewIndex].Included
          && this.Connections[e.NewIndex].IsOpen;
      }

      // Edit is enabled whenever at least one row exists.
      this.EditButtonEnabled = this.Connections.Any();
    }
  }
}
