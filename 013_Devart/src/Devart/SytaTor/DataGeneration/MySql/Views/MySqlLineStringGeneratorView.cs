/*
 * Lets the user edit X-axis, Y-axis and point-count ranges through six spin editors on a
 * designer-built table layout. The constructor builds the controls and then replaces the label
 * texts with resource strings. After a view model is assigned, OnReady must be called: it clears
 * old bindings, takes each editor's limits from the view model, and binds each editor to a view
 * model property.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Views;

namespace Devart.SytaTor.DataGeneration.MySql.Views
{
    public partial class MySqlLineStringGeneratorView : Devart.Shell.Controls.ScalableControl, IGeneratorOptionsView
    {
        private DataGeneration.Views.GeneratorOptionsViewModel viewModel;

        public MySqlLineStringGeneratorView()
        {
            // Must run before InitializeLocalization, which overwrites the label texts this call
            // sets.
            InitializeComponent();
            InitializeLocalization();
        }

        public DataGeneration.Views.GeneratorOptionsViewModel ViewModel
        {
            get { return viewModel; }
            set { viewModel = value; }
        }

        public void OnReady()
        {
            // Any other view model type throws InvalidCastException here, and a null ViewModel
            // fails at the first MinAllowed read below.
            MySqlLineStringGeneratorViewModel lineVM = (MySqlLineStringGeneratorViewModel)ViewModel;
            // Clearing first lets OnReady run again on the same view, because WinForms throws
            // ArgumentException on a second binding to the same "Value" property.
            RefreshBinding();
            
            // Each min/max pair shares one range read from the view model, replacing the designer
            // limits of -99..99 for axes and 2..10 for points.
            seMinX.Properties.MinValue = seMaxX.Properties.MinValue = (decimal)lineVM.MinAllowedX;
            seMinX.Properties.MaxValue = seMaxX.Properties.MaxValue = (decimal)lineVM.MaxAllowedX;
            seMinY.Properties.MinValue = seMaxY.Properties.MinValue = (decimal)lineVM.MinAllowedY;
            seMinY.Properties.MaxValue = seMaxY.Properties.MaxValue = (decimal)lineVM.MaxAllowedY;
            seMinPoint.Properties.MinValue = seMaxPoint.Properties.MinValue = (decimal)lineVM.MinAllowedPointCount;
            seMinPoint.Properties.MaxValue = seMaxPoint.Properties.MaxValue = (decimal)lineVM.MaxAllowedPointCount;

            // OnPropertyChanged writes every spin change to the view model at once, not only when
            // the editor is left.
            seMinX.DataBindings.Add("Value", lineVM, "MinX", false, DataSourceUpdateMode.OnPropertyChanged);
            seMaxX.DataBindings.Add("Value", lineVM, "MaxX", false, DataSourceUpdateMode.OnPropertyChanged);
            seMinY.DataBindings.Add("Value", lineVM, "MinY", false, DataSourceUpdateMode.OnPropertyChanged);
            seMaxY.DataBindings.Add("Value", lineVM, "MaxY", false, DataSourceUpdateMode.OnPropertyChanged);
            seMinPoint.DataBindings.Add("Value", lineVM, "MinPointCount", false, DataSourceUpdateMode.OnPropertyChanged);
            seMaxPoint.DataBindings.Add("Value", lineVM, "MaxPointCount", false, DataSourceUpdateMode.OnPropertyChanged);
        }

        private void RefreshBinding()
        {
            seMinX.DataBindings.Clear();
            seMaxX.DataBindings.Clear();
            seMinY.DataBindings.Clear();
            seMaxY.DataBindings.Clear();
            seMinPoint.DataBindings.Clear();
            seMaxPoint.DataBindings.Clear();
        }

        private void InitializeLocalization()
        {
            lbMin.Text = Devart.SytaTor.MySql.MySqlDataGeneratorRes.MySqlLineStringGeneratorView_lbMin_Text;
            lbMax.Text = Devart.SytaTor.MySql.MySqlDataGeneratorRes.MySqlLineStringGeneratorView_lbMax_Text;
            lbX.Text = Devart.SytaTor.MySql.MySqlDataGeneratorRes.MySqlLineStringGeneratorView_lbX_Text;
            lbY.Text = Devart.SytaTor.MySql.MySqlDataGeneratorRes.MySqlLineStringGeneratorView_lbY_Text;
            lbPoint.Text = Devart.SytaTor.MySql.MySqlDataGeneratorRes.MySqlLineStringGeneratorView_lbPoint_Text;
        }
    }
}
