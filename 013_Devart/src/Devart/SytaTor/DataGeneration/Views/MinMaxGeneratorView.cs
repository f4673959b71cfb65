/*
 * Edits the minimum and maximum of options that implement IMinMaxValueOptions with two integer
 * spin editors. OnReady first limits both editors to the options' allowed range and then loads the
 * current values, with filling set so the change events are ignored. OnValueChanged writes back
 * only the edited bound and names it in OnPropertyChanged.
 */
using System;
using System.Windows.Forms;
using Devart.SytaTor.DataGeneration.Interfaces;
using DevExpress.XtraEditors;

namespace Devart.SytaTor.DataGeneration.Views
{
	/// <summary>
	/// The options page of range generators: the minimum and maximum of the options (IMinMaxValueOptions), within the
	/// values the column's type allows.
	/// </summary>
	public class MinMaxGeneratorView : UserControl, IGeneratorOptionsView
	{
		private readonly SpinEdit seMinValue;
		private readonly SpinEdit seMaxValue;
		private bool filling;

		public MinMaxGeneratorView()
		{
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			TableLayoutPanel layout = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, RowCount = 2 };
			seMinValue = new SpinEdit { Name = "seMinValue", Width = 160 };
			seMaxValue = new SpinEdit { Name = "seMaxValue", Width = 160 };
			layout.Controls.Add(new LabelControl { Text = "Min value:" }, 0, 0);
			layout.Controls.Add(seMinValue, 1, 0);
			layout.Controls.Add(new LabelControl { Text = "Max value:" }, 0, 1);
			layout.Controls.Add(seMaxValue, 1, 1);
			seMinValue.ValueChanged += (sender, e) => OnValueChanged(seMinValue, "MinValue");
			seMaxValue.ValueChanged += (sender, e) => OnValueChanged(seMaxValue, "MaxValue");
			Controls.Add(layout);
		}

		public GeneratorOptionsViewModel ViewModel { get; set; }

		/// <summary>
		/// Cast on every access, so ViewModel.Options must implement IMinMaxValueOptions whenever
		/// the page is used.
		/// </summary>
		private IMinMaxValueOptions Options
		{
			get { return (IMinMaxValueOptions)ViewModel.Options; }
		}

		public void OnReady()
		{
			filling = true;
			try
			{
				foreach (SpinEdit edit in new[] { seMinValue, seMaxValue })
				{
					// Both editors share one range, so each bound can take any allowed value; the
					// values are converted to decimal because SpinEdit works in decimals.
					edit.Properties.MinValue = Convert.ToDecimal(Options.MinAllowedValue);
					edit.Properties.MaxValue = Convert.ToDecimal(Options.MaxAllowedValue);
					edit.Properties.IsFloatValue = false;
				}
				// The values are loaded only after the limits are set, so each editor already has
				// the column type's range.
				seMinValue.Value = Convert.ToDecimal(Options.MinValue);
				seMaxValue.Value = Convert.ToDecimal(Options.MaxValue);
			}
			finally
			{
				filling = false;
			}
		}

		private void OnValueChanged(SpinEdit edit, string property)
		{
			if (filling)
				return;
			// The control that changed is matched by reference; only that bound is written, as the
			// editor's decimal value.
			if (edit == seMinValue)
				Options.MinValue = edit.Value;
			else
				Options.MaxValue = edit.Value;
			ViewModel.OnPropertyChanged(property);
		}
	}
}
