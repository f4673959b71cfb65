/*
 * Options panel that edits the X range, the Y range and the vertex-count range for generated
 * polygons through six spin editors. The constructor builds the controls and then replaces the
 * designer label texts with resource strings. Whoever hosts the view assigns ViewModel, which must
 * be a MySqlPolygonGeneratorViewModel, before calling OnReady. OnReady then takes the allowed
 * limits from that view model and binds each editor two-way to its matching property.
 */
using System.Windows.Forms;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Generators;
using Devart.SytaTor.DataGeneration.Views;
using Devart.SytaTor.MySql;
using Devart.Shell.Controls;

namespace Devart.SytaTor.DataGeneration.MySql.Views
{
  public partial class MySqlPolygonGeneratorView : ScalableControl, IGeneratorOptionsView
  {
    private GeneratorOptionsViewModel viewModel;

    public MySqlPolygonGeneratorView()
    {
      this.InitializeComponent();
      this.InitLocalization();
    }

    #region IGeneratorOptionsView Members

    public GeneratorOptionsViewModel ViewModel
    {
      get { return this.viewModel; }
      set { this.viewModel = value; }
    }

    public void OnReady()
    {
      // The cast throws InvalidCastException for any other view-model type. A null ViewModel fails
      // at the first property read below.
      MySqlPolygonGeneratorViewModel viewModel = (MySqlPolygonGeneratorViewModel)this.ViewModel;
      // Adding a second binding to the same "Value" property throws, so a repeated OnReady call
      // has to remove the old bindings first.
      this.ClearDataBindings();

      // Both editors of a pair get the same range. Setting the limits before the bindings are
      // added replaces the designer defaults (-99 to 99 for the axes, 3 to 10 for vertices) before
      // any view-model value is pushed into an editor.
      this.seMinX.Properties.MinValue = this.seMaxX.Properties.MinValue = (decimal)viewModel.MinAllowedX;
      this.seMinX.Properties.MaxValue = this.seMaxX.Properties.MaxValue = (decimal)viewModel.MaxAllowedX;
      this.seMinY.Properties.MinValue = this.seMaxY.Properties.MinValue = (decimal)viewModel.MinAllowedY;
      this.seMinY.Properties.MaxValue = this.seMaxY.Properties.MaxValue = (decimal)viewModel.MaxAllowedY;
      this.seMinVertex.Properties.MinValue = this.seMaxVertex.Properties.MinValue = (decimal)viewModel.MinAllowedVertexCount;
      this.seMinVertex.Properties.MaxValue = this.seMaxVertex.Properties.MaxValue = (decimal)viewModel.MaxAllowedVertexCount;

      // With OnPropertyChanged, every change to an editor's value is written straight back to the
      // view model instead of waiting for validation.
      this.seMinX.DataBindings.Add("Value", viewModel, "MinX", false, DataSourceUpdateMode.OnPropertyChanged);
      this.seMaxX.DataBindings.Add("Value", viewModel, "MaxX", false, DataSourceUpdateMode.OnPropertyChanged);
      this.seMinY.DataBindings.Add("Value", viewModel, "MinY", false, DataSourceUpdateMode.OnPropertyChanged);
      this.seMaxY.DataBindings.Add("Value", viewModel, "MaxY", false, DataSourceUpdateMode.OnPropertyChanged);
      this.seMinVertex.DataBindings.Add("Value", viewModel, "MinVertexCount", false, DataSourceUpdateMode.OnPropertyChanged);
      this.seMaxVertex.DataBindings.Add("Value", viewModel, "MaxVertexCount", false, DataSourceUpdateMode.OnPropertyChanged);
    }

    private void ClearDataBindings()
    {
      this.seMinX.DataBindings.Clear();
      this.seMaxX.DataBindings.Clear();
      this.seMinY.DataBindings.Clear();
      this.seMaxY.DataBindings.Clear();
      this.seMinVertex.DataBindings.Clear();
      this.seMaxVertex.DataBindings.Clear();
    }
    #endregion

    /// <summary>
    /// Overrides the Text values set in InitializeComponent, so this has to run after it.
    /// </summary>
    private void InitLocalization()
    {
      this.lbMin.Text = MySqlDataGeneratorRes.MySqlPolygonGeneratorView_lbMin_Text;
      this.lbMax.Text = MySqlDataGeneratorRes.MySqlPolygonGeneratorView_lbMax_Text;
      this.lbX.Text = MySqlDataGeneratorRes.MySqlPolygonGeneratorView_lbX_Text;
      this.lbY.Text = MySqlDataGeneratorRes.MySqlPolygonGeneratorView_lbY_Text;
      this.lbVertex.Text = MySqlDataGeneratorRes.MySqlPolygonGeneratorView_lbVertex_Text;
    }
  }
}
