/*
 * Builds a settings panel that stacks a bold connection label, a connection combo box and a
 * databases view in a one-column table, with the databases view taking the leftover height. A
 * DevExpress MVVM context creates a ParametersViewModel from the same Parameters object given to
 * the databases view. The connection is synced both ways: changes to the view model's Connection
 * are pushed into the combo through SetConnection, and each EditValueChanged of the combo is read
 * back through GetConnection. Hovering the combo shows a tooltip with the selected connection's
 * string, display name and, when available, an image.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Devart.SytaTor;
using Devart.SytaTor.Controls;
using Devart.SytaTor.FindInvalidObjects.Model;
using Devart.SytaTor.FindInvalidObjects.ViewModel;
using Devart.SytaTor.Utils;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Windows.Forms;
using Devart.Windows.Forms.Utils;
using Devart.Windows.Forms.XtraEditors;
using DevExpress.Utils;
using DevExpress.Utils.MVVM;
using DevExpress.XtraEditors;

namespace FindInvalidObjectsViews
{
  internal class InvalidObjectParametersView : ScalableControl
  {
    /// <summary>
    /// Kept as a field so the tooltip handler and both binding callbacks can reach the same combo
    /// instance.
    /// </summary>
    private readonly ConnectionComboBox cbConnection;
    public InvalidObjectParametersView(Parameters parameters)
    {
      this.Name = "InvalidObjectParametersView";
      this.Padding = Paddings.DefaultPadding;
      DLabelControl lbConnection = new DLabelControl();
      lbConnection.Name = "lbConnection";
      lbConnection.Text = FindInvalidObjectsRes.InvalidObjectParametersView_lbConnection_Text;
      lbConnection.Appearance.FontStyleDelta = FontStyle.Bold;
      DToolTipController toolTipController = new DToolTipController(base.Components);
      toolTipController.GetActiveObjectInfo += new ToolTipControllerGetActiveObjectInfoEventHandler(this.OnGetActiveObjectInfo);
      ConnectionComboBox connectionComboBox = new ConnectionComboBox();
      connectionComboBox.CanBeEmpty = false;
      connectionComboBox.ForceRefresh = true;
      connectionComboBox.Margin = Paddings.DefaultMargin;
      connectionComboBox.Name = "cbConnection";
      connectionComboBox.Size = new Size(192, 20);
      // Scopes the combo's connection list to the container that owns these parameters.
      connectionComboBox.Provider = parameters.Container.Id;
      connectionComboBox.ToolTipController = toolTipController;
      this.cbConnection = connectionComboBox;
      DatabasesView databasesView = new DatabasesView(parameters);
      databasesView.Dock = DockStyle.Fill;
      databasesView.Margin = Padding.Empty;
      databasesView.Name = "databasesView";
      DTableLayoutPanel tableLayoutPanel = new DTableLayoutPanel();
      tableLayoutPanel.Name = "tableLayoutPanel";
      tableLayoutPanel.Padding = Paddings.DefaultPadding;
      // Layout is suspended while the three rows are added, so it is computed once at
      // ResumeLayout.
      tableLayoutPanel.SuspendLayout();
      tableLayoutPanel.InitColumnStyles(1, (0, new ColumnStyle(SizeType.Percent, 100f)));
      // Row 2, which holds databasesView, gets a 100 percent style so it fills the height left
      // after the label and combo rows.
      tableLayoutPanel.InitRowStyles(3, (2, new RowStyle(SizeType.Percent, 100f)));
      tableLayoutPanel.Controls.Add(lbConnection, 0, 0);
      tableLayoutPanel.Controls.Add(this.cbConnection, 0, 1);
      tableLayoutPanel.Controls.Add(databasesView, 0, 2);
      tableLayoutPanel.ResumeLayout();
      this.Controls.Add(tableLayoutPanel);
      MVVMContextFluentAPI<ParametersViewModel> mvvmContextFluentApi = new MVVMContext(base.Components)
      {
        ContainerControl = this,
        ViewModelType = typeof (ParametersViewModel),
        ViewModelConstructorParameter = parameters
      }.OfType<ParametersViewModel>();
      // When the view model's Connection changes, the new value is written into the combo.
      mvvmContextFluentApi.SetTrigger<IDataConnectionSupport>(vm => vm.Connection, this.SetConnection);
      // Each EditValueChanged event on the combo passes GetConnection's result into the view
      // model's Connection.
      mvvmContextFluentApi.WithEvent<EventArgs>(this.cbConnection, "EditValueChanged").SetBinding<IDataConnectionSupport>(vm => vm.Connection, this.GetConnection);
    }

    private void OnGetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
    {
      if (e.SelectedControl != this.cbConnection)
        return;
      // A null selection means there is nothing to describe, so no tooltip is set.
      IDataConnectionSupport item = (IDataConnectionSupport) this.cbConnection.SelectedItem;
      if (item == null)
        return;
      e.Info = new ToolTipControlInfo(item, item.ConnectionString)
      {
        Title = ConnectionNameUtils.GetDisplayName(item)
      };
      // A null presenter leaves a text-only tooltip; the image also needs a non-null
      // DataConnection.
      INodePresenter nodePresenter = ServiceManager.GetContainer(item.Provider).Resolve<INodePresenter>("DataConnectionSupport", Array.Empty<object>());
      if (nodePresenter == null)
        return;
      if (item.DataConnection != null)
        e.Info.ToolTipImage = nodePresenter.GetImage(item.DataConnection);
    }

    private void SetConnection(IDataConnectionSupport connection)
    {
      this.cbConnection.SetValue(connection);
    }

    private IDataConnectionSupport GetConnection(EventArgs e)
    {
      // The as-cast yields null when EditValue is empty or not a connection, and that null is what
      // the view model receives.
      return this.cbConnection.EditValue as IDataConnectionSupport;
    }
  }
}
