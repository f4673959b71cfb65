/*
 * Edits the Seed and IsUnique of ViewModel.Options with a spin editor and a check box. OnReady
 * copies both values into the controls while filling is set, so the change events it causes are
 * ignored. Each later edit calls Apply, which writes both controls back and raises
 * OnPropertyChanged with the edited property's name.
 */
using System.Windows.Forms;
using Devart.SytaTor.DataGeneration.Interfaces;
using DevExpress.XtraEditors;

namespace Devart.SytaTor.DataGeneration.Views
{
	/// <summary>
	/// The options page of the IPv4 address generator: the seed of its sequence and whether each address differs.
	/// </summary>
	public class IP4AddressGeneratorView : UserControl, IGeneratorOptionsView
	{
		private readonly SpinEdit seSeed;
		private readonly CheckBox cbUnique;
		private bool filling;

		public IP4AddressGeneratorView()
		{
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			TableLayoutPanel layout = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, RowCount = 2 };
			seSeed = new SpinEdit { Name = "seSeed", Width = 100 };
			seSeed.Properties.IsFloatValue = false;
			// The editor spans the whole int range and holds integers only, so the cast in Apply
			// always fits.
			seSeed.Properties.MinValue = int.MinValue;
			seSeed.Properties.MaxValue = int.MaxValue;
			cbUnique = new CheckBox { Name = "cbUnique", Text = "Unique", AutoSize = true };
			layout.Controls.Add(new LabelControl { Text = "Seed:" }, 0, 0);
			layout.Controls.Add(seSeed, 1, 0);
			layout.Controls.Add(cbUnique, 1, 1);
			seSeed.ValueChanged += (sender, e) => Apply("Seed");
			cbUnique.CheckedChanged += (sender, e) => Apply("IsUnique");
			Controls.Add(layout);
		}

		public GeneratorOptionsViewModel ViewModel { get; set; }

		public void OnReady()
		{
			filling = true;
			try
			{
				seSeed.Value = ViewModel.Options.Seed;
				cbUnique.Checked = ViewModel.Options.IsUnique;
			}
			finally
			{
				filling = false;
			}
		}

		private void Apply(string property)
		{
			if (filling)
				return;
			// Both values are written back whichever control changed; only the property name
			// passed to OnPropertyChanged differs.
			ViewModel.Options.Seed = (int)seSeed.Value;
			ViewModel.Options.IsUnique = cbUnique.Checked;
			ViewModel.OnPropertyChanged(property);
		}
	}
}
