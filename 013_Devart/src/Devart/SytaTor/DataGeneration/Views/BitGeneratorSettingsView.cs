using System.Windows.Forms;
using Devart.SytaTor.DataGeneration.Interfaces;
using DevExpress.XtraEditors;

namespace Devart.SytaTor.DataGeneration.Views
{
	/// <summary>
	/// The options page of two-valued columns: the share of true values, in percent.
	/// </summary>
	public class BitGeneratorSettingsView : UserControl, IGeneratorOptionsView
	{
		private readonly SpinEdit seTrueProbability;
		private bool filling;

		public BitGeneratorSettingsView()
		{
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			TableLayoutPanel layout = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, RowCount = 1 };
			seTrueProbability = new SpinEdit { Name = "seTrueProbability", Width = 100 };
			seTrueProbability.Properties.IsFloatValue = false;
			seTrueProbability.Properties.MinValue = 0;
			seTrueProbability.Properties.MaxValue = 100;
			layout.Controls.Add(new LabelControl { Text = "True values, %:" }, 0, 0);
			layout.Controls.Add(seTrueProbability, 1, 0);
			seTrueProbability.ValueChanged += (sender, e) =>
			{
				if (filling)
					return;
				Model.Options.TrueProbability = (double)seTrueProbability.Value / 100;
				ViewModel.OnPropertyChanged("TrueProbability");
			};
			Controls.Add(layout);
		}

		public GeneratorOptionsViewModel ViewModel { get; set; }

		private BitGeneratorOptionsViewModel Model
		{
			get { return (BitGeneratorOptionsViewModel)ViewModel; }
		}

		public void OnReady()
		{
			filling = true;
			try
			{
				seTrueProbability.Value = (decimal)(Model.Options.TrueProbability * 100);
			}
			finally
			{
				filling = false;
			}
		}
	}
}
