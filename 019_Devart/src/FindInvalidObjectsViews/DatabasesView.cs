/*
 * Shows the selected databases in an accordion under a bold caption with a drop-down button. The
 * user changes the selection in a popup inside a flyout panel anchored to that button. The popup
 * and a DatabasesViewModel are both built from one Parameters object, and the caption and
 * accordion are bound to the view model. The flyout opens on a button click, on Enter, or when
 * Databases changes after the view has a parent.
 */
using System.Drawing;
using System.Windows.Forms;
using Devart.ComponentModel.Data;
using Devart.SytaTor;
using Devart.SytaTor.FindInvalidObjects;
using Devart.SytaTor.FindInvalidObjects.Model;
using Devart.SytaTor.FindInvalidObjects.ViewModel;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Windows.Forms;
using Devart.Windows.Forms.XtraEditors;
using DevExpress.Utils;
using DevExpress.Utils.MVVM;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors.Controls;
using FindInvalidObjectsViews;

namespace FindInvalidObjectsViews;

internal class DatabasesView : ScalableControl
{
	/// <summary>
	/// The popup holding the database selection; it sits inside the flyout and gets focus whenever
	/// the flyout opens.
	/// </summary>
	private readonly Devart.SytaTor.FindInvalidObjects.Views.SelectDatabasesPopupControl tableEditForm;

	private readonly SelectedObjectsAccordion databasesAccordionControl;

	private readonly BeakFlyoutPanel flyoutPanel;

	private readonly DButtonEdit btShowBeakForm;

	public DatabasesView(Devart.SytaTor.FindInvalidObjects.Model.Parameters parameters)
	{
		Name = "DatabasesView";
		DLabelControl dLabelControl = new DLabelControl
		{
			Name = "lbShowBeakForm",
			Text = FindInvalidObjectsRes.DatabasesView_lbShowBeakForm_Text
		};
		dLabelControl.Appearance.FontStyleDelta = FontStyle.Bold;
		// Works only as a drop-down button: its text editor is disabled and its border removed.
		btShowBeakForm = new DButtonEdit
		{
			Name = "btShowBeakForm",
			Size = new Size(25, 18)
		};
		btShowBeakForm.Properties.Appearance.BackColor = Color.Transparent;
		btShowBeakForm.Properties.Appearance.Options.UseBackColor = true;
		btShowBeakForm.Properties.BorderStyle = BorderStyles.NoBorder;
		btShowBeakForm.Properties.Buttons[0].ToolTip = FindInvalidObjectsSR.DatabasesView_btShowBeakFormToolTip;
		btShowBeakForm.Properties.Buttons[0].Kind = ButtonPredefines.DropDown;
		btShowBeakForm.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
		btShowBeakForm.Properties.CustomDrawButton += OnCustomDrawButton;
		btShowBeakForm.ButtonClick += OnButtonClick;
		btShowBeakForm.KeyDown += OnKeyDown;
		SelectedObjectsAccordion accordion = new SelectedObjectsAccordion();
		accordion.Dock = DockStyle.Fill;
		accordion.Margin = System.Windows.Forms.Padding.Empty;
		accordion.Name = "selectDatabasesAccordionControl";
		accordion.ScrollBarMode = ScrollBarMode.Default;
		accordion.ShowGroupExpandButtons = false;
		databasesAccordionControl = accordion;
		DTableLayoutPanel dTableLayoutPanel = new DTableLayoutPanel
		{
			Name = "tableLayoutPanel"
		};
		dTableLayoutPanel.SuspendLayout();
		// Two columns and two rows: the 100 percent column 0 gives the label the spare width
		// beside the button, and the 100 percent row 1 gives the accordion the spare height.
		dTableLayoutPanel.InitColumnStyles(2, (0, new ColumnStyle(SizeType.Percent, 100f)));
		dTableLayoutPanel.InitRowStyles(2, (1, new RowStyle(SizeType.Percent, 100f)));
		dTableLayoutPanel.Controls.Add(dLabelControl, 0, 0);
		dTableLayoutPanel.Controls.Add(btShowBeakForm, 1, 0);
		dTableLayoutPanel.Controls.Add(databasesAccordionControl, 0, 1);
		// Spanning both columns lets the accordion use the full width under the caption row.
		dTableLayoutPanel.SetColumnSpan(databasesAccordionControl, 2);
		dTableLayoutPanel.ResumeLayout();
		Devart.SytaTor.FindInvalidObjects.Views.SelectDatabasesPopupControl selectedDatabases = new Devart.SytaTor.FindInvalidObjects.Views.SelectDatabasesPopupControl(parameters);
		selectedDatabases.Dock = DockStyle.Fill;
		selectedDatabases.Margin = Paddings.DefaultMargin;
		selectedDatabases.Name = "selectedDatabases";
		tableEditForm = selectedDatabases;
		FlyoutPanelControl flyoutPanelControl = new FlyoutPanelControl
		{
			BorderStyle = BorderStyles.NoBorder,
			Dock = DockStyle.Fill,
			FlyoutPanel = flyoutPanel,
			Margin = System.Windows.Forms.Padding.Empty,
			Name = "flyoutPanelControl"
		};
		flyoutPanelControl.SuspendLayout();
		flyoutPanelControl.Controls.Add(tableEditForm);
		flyoutPanelControl.ResumeLayout();
		BeakFlyoutPanel databasesFlyoutPanel = new BeakFlyoutPanel();
		databasesFlyoutPanel.BeakPosition = 0;
		databasesFlyoutPanel.Margin = Paddings.DefaultMargin;
		databasesFlyoutPanel.Name = "flyoutPanel";
		databasesFlyoutPanel.OwnerControl = btShowBeakForm;
		databasesFlyoutPanel.MinimumSize = new Size(300, 250);
		flyoutPanel = databasesFlyoutPanel;
		flyoutPanel.SuspendLayout();
		flyoutPanel.Controls.Add(flyoutPanelControl);
		flyoutPanel.ResumeLayout();
		// Added first, the flyout sits in front of the table layout in z-order, so it covers the
		// list when shown.
		Controls.Add(flyoutPanel);
		Controls.Add(dTableLayoutPanel);
		// The MVVM context creates a DatabasesViewModel and passes the same Parameters object that
		// the popup received to its constructor.
		MVVMContextFluentAPI<DatabasesViewModel> fluent = new MVVMContext(Components)
		{
			ContainerControl = this,
			ViewModelType = typeof(DatabasesViewModel),
			ViewModelConstructorParameter = parameters
		}.OfType<DatabasesViewModel>();
		fluent.SetBinding(dLabelControl, (DLabelControl lb) => lb.Text, (DatabasesViewModel viewModel) => viewModel.DatabasesText);
		fluent.SetBinding(databasesAccordionControl, (SelectedObjectsAccordion ac) => ac.Data, (DatabasesViewModel viewModel) => viewModel.Databases);
		// Each change of the view model's Databases value calls Databases_OnDataSource.
		fluent.SetTrigger((DatabasesViewModel viewModel) => viewModel.Databases, Databases_OnDataSource);
	}

	protected override void OnVisualStyleChanged(IVisualStyleService visualStyleService)
	{
		base.OnVisualStyleChanged(visualStyleService);
		flyoutPanel.OptionsBeakPanel.BackColor = visualStyleService.GetColor(SkinColors.ControlBackground);
	}

	private void ShowBeakForm()
	{
		// The anchor point is at the parent's right edge and halfway down the grandparent: with
		// Right 200 and a grandparent 600 high, it is (200, 300) in the grandparent's client area,
		// converted to screen coordinates.
		Point location = Parent.Parent.PointToScreen(new Point(Parent.Right, (Parent.Parent.Bottom - Parent.Parent.Top) / 2));
		Point point = btShowBeakForm.PointToScreen(Point.Empty);
		// The beak points at the button's vertical centre: a button at screen Y 400 and 18 high
		// gives 409, which is then made relative to the parent.
		flyoutPanel.BeakPosition = Parent.PointToClient(new Point(0, point.Y + btShowBeakForm.Height / 2)).Y;
		flyoutPanel.Height = Parent.Height;
		flyoutPanel.Width = ScaleDPI.ScaleHorizontal(flyoutPanel.MinimumSize.Width);
		flyoutPanel.ShowBeakForm(location);
		// Focus moves into the popup so that keys go to it and not to the button.
		tableEditForm.Focus();
	}

	private void OnCustomDrawButton(object sender, CustomDrawButtonEventArgs e)
	{
		e.Info.DrawFocusRectangle = btShowBeakForm.Focused && e.Button.Enabled;
	}

	private void OnButtonClick(object sender, ButtonPressedEventArgs e)
	{
		ShowBeakForm();
	}

	private void OnKeyDown(object sender, KeyEventArgs e)
	{
		// KeyData includes modifier keys, so only a bare Enter opens the flyout; Shift+Enter does
		// not.
		if (e.KeyData == Keys.Return)
		{
			ShowBeakForm();
		}
	}

	private void Databases_OnDataSource(IDataSource dataSource)
	{
		// The trigger also fires once as it is bound, before the view is placed: only a list that arrives later opens the flyout.
		if (Parent == null)
			return;
		ShowBeakForm();
	}
}
