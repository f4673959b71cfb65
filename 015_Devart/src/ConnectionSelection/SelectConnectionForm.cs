/*
 * Shows the view model's connections in a grid where the user ticks the ones to include, and
 * enables Select through the view model's SelectButtonEnabled. The constructor registers the form
 * with the view model, builds the designer controls and then fills the grid. Each grid handler
 * turns a row handle back into a DataConnectionViewModel through GetConnection, which works only
 * while the grid's DataSource is the view model's Connections list. Connections marked
 * IsNotSupported get no checkbox and cannot be edited. Manage runs a shell command and then
 * reloads the connections.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DataConnectionSelection;
using DataGenerator;
using Devart.SytaTor;
using Devart.SytaTor.Documenter.ViewModel;
using Devart.SytaTor.Utils;
using Devart.Shell;
using Devart.Shell.Common.Utils;
using Devart.Shell.Controls;
using Devart.Shell.Core.Interfaces.Services.Command;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace ConnectionSelection
{
  internal partial class SelectConnectionForm : SizeableDialog
  {
    private ConnectionSelectionViewModel viewModel;
    private DataGeneratorDocument document;

    /// <summary>
    /// The document may be null; it is used only after Manage, to close the dialog if the document
    /// was disposed in the meantime.
    /// </summary>
    public SelectConnectionForm(ConnectionSelectionViewModel viewModel, DataGeneratorDocument document = null)
    {
      this.document = document;
      this.viewModel = viewModel;
      this.viewModel.SetButtonStateTracker(this);
      this.components = new System.ComponentModel.Container();
      InitializeComponent();
      // This runs after InitializeComponent so that the resource strings replace the designer's
      // literal texts.
      ApplyLocalization();
      SetupControls();
    }

    protected override string HelpKeyword
    {
      get { return DbHelpKeywords.AddConnectionDocumenterForm; }
    }

    internal void RefreshGrid()
    {
      // The empty BeginUpdate/EndUpdate pair makes the view redraw with the current values of the
      // rows.
      this.gridView.BeginUpdate();
      this.gridView.EndUpdate();
    }

    private void SetupControls()
    {
      // Each min and max width is set to the same scaled value, which pins these columns to one
      // width at any DPI.
      this.colIncluded.MaxWidth = WinUtils.Scale(24);
      this.colIncluded.MinWidth = WinUtils.Scale(24);
      this.colImage.MaxWidth = WinUtils.Scale(32);
      this.colImage.MinWidth = WinUtils.Scale(32);
      this.colStatusImage.MaxWidth = WinUtils.Scale(36);
      this.colStatusImage.MinWidth = WinUtils.Scale(36);
      LoadConnections();
      this.btnConnect.DataBindings.Add("Enabled", this.viewModel, "SelectButtonEnabled");
      // Mono's Windows Forms binding takes the value once and does not follow INotifyPropertyChanged.
      this.viewModel.PropertyChanged += (sender, e) => this.btnConnect.Enabled = this.viewModel.SelectButtonEnabled;
      // The Manage button is shown only when the shell has the ConnectionManager command
      // registered.
      this.btnManageConnections.Visible = ServiceManager.Commands.FindCommand("ConnectionManager", "SytaTor") != null;
    }

    private void LoadConnections()
    {
      this.gridView.BeginUpdate();
      try
      {
        foreach (DataConnectionViewModel connection in this.viewModel.Connections)
        {
          // Status is refreshed only for open connections, before the list is bound.
          if (connection.IsOpen)
            DataConnectionViewModel.UpdateStatus(connection);
        }
        // GetConnection casts this DataSource back to IList<DataConnectionViewModel>, so the list
        // bound here must be of that type.
        this.gridMain.DataSource = this.viewModel.Connections;
      }
      finally
      {
        this.gridView.EndUpdate();
      }
    }

    private DataConnectionViewModel GetConnection(int rowHandle)
    {
      IList<DataConnectionViewModel> connections = (IList<DataConnectionViewModel>)this.gridMain.DataSource;
      // A row handle is a view position; GetDataSourceRowIndex turns it into the index in the
      // bound list.
      return connections[this.gridView.GetDataSourceRowIndex(rowHandle)];
    }

    private void gridView_KeyPress(object sender, KeyPressEventArgs e)
    {
      if (e.KeyChar != ' ')
        return;

      GridView view = (GridView)sender;
      if (view.FocusedRowHandle == -1)
        return;

      DataConnectionViewModel connection = GetConnection(view.FocusedRowHandle);
      // Space flips Included directly on the view model, and Handled stops further processing of
      // the key.
      connection.Included = !connection.Included;
      e.Handled = true;
    }

    private void repositoryIncluded_EditValueChanged(object sender, System.EventArgs e)
    {
      // PostEditor writes the checkbox value to Included at once instead of waiting for the cell
      // to lose focus.
      this.gridView.PostEditor();
    }

    private void toolTipController_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
    {
      GridHitInfo hitInfo = this.gridView.CalcHitInfo(e.ControlMousePosition);
      if (!hitInfo.InRowCell)
        return;

      DataConnectionViewModel connection = GetConnection(hitInfo.RowHandle);
      // A status tooltip is shown only when the row has both a status image and non-empty status
      // text.
      if (hitInfo.Column == this.colStatusImage && connection.StatusImage != null && !string.IsNullOrEmpty(connection.Status))
      {
        e.Info = new ToolTipControlInfo(connection, connection.Status);
        return;
      }

      if (hitInfo.Column == this.colName || hitInfo.Column == this.colImage)
      {
        ToolTipControlInfo info = new ToolTipControlInfo();
        info.Text = ((INode)connection.Connection).ToolTip;
        info.Object = connection;
        info.ToolTipImage = connection.TooltipImage;
        e.Info = info;
      }
    }

    private void btnManageConnections_Click(object sender, System.EventArgs e)
    {
      ServiceManager.Commands.InvokeCommand("ConnectionManager", "SytaTor", this.viewModel.GetDataConnections().FirstOrDefault());
      // If the command disposed the document, the dialog closes without reloading.
      if (this.document != null && this.document.IsDisposed())
      {
        Close();
        return;
      }
      this.viewModel.RefreshConnections();
      LoadConnections();
    }

    private void gridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
    {
      // A status image cell with no value is marked handled, so nothing is drawn in it.
      if (e.CellValue == null && e.Column == this.colStatusImage)
      {
        e.Handled = true;
        return;
      }

      DataConnectionViewModel connection = GetConnection(e.RowHandle);
      // For unsupported connections the checkbox is not drawn, and gridView_ShowingEditor also
      // cancels editing of that cell.
      if (e.Column == this.colIncluded && connection.IsNotSupported)
        e.Handled = true;
    }

    private void gridView_ShowingEditor(object sender, CancelEventArgs e)
    {
      DataConnectionViewModel connection = GetConnection(this.gridView.FocusedRowHandle);
      if (this.gridView.FocusedColumn == this.colIncluded && connection.IsNotSupported)
        e.Cancel = true;
    }
  }
}
