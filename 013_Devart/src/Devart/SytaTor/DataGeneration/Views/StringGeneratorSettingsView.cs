/*
 * Edits the length range and the word switch of a StringOptionsViewModel's options. OnReady limits
 * both length editors to 0..MaxAllowedLength and loads the three values while filling is set.
 * Apply then writes all three controls back on any edit and passes the edited property's name to
 * OnPropertyChanged. ViewModel must be a StringOptionsViewModel, or the Model cast throws.
 */
using System.Windows.Forms;
using Devart.SytaTor.DataGeneration.Interfaces;
using DevExpress.XtraEditors;

namespace Devart.SytaTor.DataGeneration.Views
{
	/// <summary>
	/// The options page of the string generator: the length range (up to the allowed length) and whether the text is made of words.
	/// </summary>
	public class StringGeneratorSettingsView : UserControl, IGeneratorOptionsView
	{
		private readonly SpinEdit seMinLength;
		private readonly SpinEdit seMaxLength;
		private readonly CheckBox cbUseWords;
		private bool filling;

		public StringGeneratorSettingsView()
		{
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			TableLayoutPanel layout = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, RowCount = 3 };
			seMinLength = new SpinEdit { Name = "seMinLength", Width = 100 };
			seMaxLength = new SpinEdit { Name = "seMaxLength", Width = 100 };
			cbUseWords = new CheckBox { Name = "cbUseWords", Text = "Words", AutoSize = true };
			layout.Controls.Add(new LabelControl { Text = "Min length:" }, 0, 0);
			layout.Controls.Add(seMinLength, 1, 0);
			layout.Controls.Add(new LabelControl { Text = "Max length:" }, 0, 1);
			layout.Controls.Add(seMaxLength, 1, 1);
			layout.Controls.Add(cbUseWords, 1, 2);
			seMinLength.ValueChanged += (sender, e) => Apply("MinLength");
			seMaxLength.ValueChanged += (sender, e) => Apply("MaxLength");
			cbUseWords.CheckedChanged += (sender, e) => Apply("UseWords");
			Controls.Add(layout);
		}

		public GeneratorOptionsViewModel ViewModel { get; set; }

		private StringOptionsViewModel Model
		{
			get { return (StringOptionsViewModel)ViewModel; }
		}

		public void OnReady()
		{
			filling = true;
			try
			{
				// Both editors get the same whole-number range, from 0 up to the allowed length.
				foreach (SpinEdit edit in new[] { seMinLength, seMaxLength })
				{
					edit.Properties.IsFloatValue = false;
					edit.Properties.MinValue = 0;
					edit.Properties.MaxValue = Model.Options.MaxAllowedLength;
				}
				// The limits come first, so the loaded lengths fall into the editors' final range.
				seMinLength.Value = Model.Options.MinLength;
				seMaxLength.Value = Model.Options.MaxLength;
				cbUseWords.Checked = Model.Options.UseWords;
			}
			finally
			{
				filling = false;
			}
		}

		private void Apply(string property)
		{
			// Events raised by OnReady's own assignments stop here.
			if (filling)
				return;
			// All three values are written back whichever control changed. The casts drop nothing,
			// since the editors hold integers only.
			Model.Options.MinLength = (int)seMinLength.Value;
			Model.Options.MaxLength = (int)seMaxLength.Value;
			Model.Options.UseWords = cbUseWords.Checked;
			// The name passed to OnPropertyChanged says which control raised the event.
			ViewModel.OnPropertyChanged(property);
		}
	}
}
