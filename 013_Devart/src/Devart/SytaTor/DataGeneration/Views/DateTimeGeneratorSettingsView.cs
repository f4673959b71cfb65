/*
 * Builds an editor of four label-and-control rows and keeps it in step with a
 * DateTimeOptionsViewModel. ViewModel must hold that type before OnReady is called. OnReady shows
 * the date rows or the time rows, depending on which options exist, and copies the option values
 * into the controls. Every later edit goes through ApplyDates or ApplyTimes. They write the
 * controls' values back into the options and then call OnPropertyChanged with the name of the
 * edited property.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Devart.SytaTor.DataGeneration.Interfaces;
using DevExpress.XtraEditors;

namespace Devart.SytaTor.DataGeneration.Views
{
	/// <summary>
	/// The options page of date and time columns: the date range (within the allowed dates) of date options, and the
	/// time-of-day range (hh:mm:ss) of time options.
	/// </summary>
	public class DateTimeGeneratorSettingsView : UserControl, IGeneratorOptionsView
	{
		private readonly TableLayoutPanel layout;
		private readonly DateTimePicker dtMinDate;
		private readonly DateTimePicker dtMaxDate;
		private readonly TextBox tbMinTime;
		private readonly TextBox tbMaxTime;
		/// <summary>
		/// True only while OnReady fills the controls. The handlers return at once while it is set,
		/// so loading values neither writes them back nor raises change notifications.
		/// </summary>
		private bool filling;

		public DateTimeGeneratorSettingsView()
		{
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			// Rows 0 and 1 hold the dates and rows 2 and 3 the times. OnReady shows or hides each
			// row by its index, so this order must stay.
			layout = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, RowCount = 4 };
			dtMinDate = new DateTimePicker { Name = "dtMinDate", Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd", Width = 120 };
			dtMaxDate = new DateTimePicker { Name = "dtMaxDate", Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd", Width = 120 };
			tbMinTime = new TextBox { Name = "tbMinTime", Width = 120 };
			tbMaxTime = new TextBox { Name = "tbMaxTime", Width = 120 };
			layout.Controls.Add(new LabelControl { Text = "Min date:" }, 0, 0);
			layout.Controls.Add(dtMinDate, 1, 0);
			layout.Controls.Add(new LabelControl { Text = "Max date:" }, 0, 1);
			layout.Controls.Add(dtMaxDate, 1, 1);
			layout.Controls.Add(new LabelControl { Text = "Min time:" }, 0, 2);
			layout.Controls.Add(tbMinTime, 1, 2);
			layout.Controls.Add(new LabelControl { Text = "Max time:" }, 0, 3);
			layout.Controls.Add(tbMaxTime, 1, 3);
			dtMinDate.ValueChanged += (sender, e) => ApplyDates("MinDate");
			dtMaxDate.ValueChanged += (sender, e) => ApplyDates("MaxDate");
			// TextChanged applies each keystroke but leaves the text alone. Validated passes true,
			// so when the box is left its text is rewritten from the options.
			tbMinTime.TextChanged += (sender, e) => ApplyTimes("MinTime", false);
			tbMaxTime.TextChanged += (sender, e) => ApplyTimes("MaxTime", false);
			tbMinTime.Validated += (sender, e) => ApplyTimes("MinTime", true);
			tbMaxTime.Validated += (sender, e) => ApplyTimes("MaxTime", true);
			Controls.Add(layout);
		}

		public GeneratorOptionsViewModel ViewModel { get; set; }

		private DateTimeOptionsViewModel Model
		{
			// The cast throws InvalidCastException when ViewModel holds another view model type.
			get { return (DateTimeOptionsViewModel)ViewModel; }
		}

		public void OnReady()
		{
			filling = true;
			try
			{
				bool dates = Model.DateOptions != null;
				bool times = Model.TimeOptions != null;
				for (int row = 0; row < 4; row++)
				{
					// Both the label and the editor of a row follow the same flag. For example,
					// with only TimeOptions set, rows 0 and 1 are hidden and rows 2 and 3 are
					// shown.
					layout.GetControlFromPosition(0, row).Visible = row < 2 ? dates : times;
					layout.GetControlFromPosition(1, row).Visible = row < 2 ? dates : times;
				}
				if (dates)
				{
					// The limits are set before Value is assigned, because a DateTimePicker
					// refuses a Value outside its MinDate..MaxDate.
					foreach (DateTimePicker picker in new[] { dtMinDate, dtMaxDate })
					{
						// The picker takes dates from 1753 to 9998 only.
						picker.MinDate = Model.DateOptions.MinAllowedDate > DateTimePicker.MinimumDateTime ? Model.DateOptions.MinAllowedDate : DateTimePicker.MinimumDateTime;
						// Each limit takes the narrower of the allowed date and the picker's own
						// bound.
						picker.MaxDate = Model.DateOptions.MaxAllowedDate < DateTimePicker.MaximumDateTime ? Model.DateOptions.MaxAllowedDate : DateTimePicker.MaximumDateTime;
					}
					dtMinDate.Value = Model.DateOptions.MinDate;
					dtMaxDate.Value = Model.DateOptions.MaxDate;
				}
				if (times)
				{
					// The invariant "c" format writes [-][d.]hh:mm:ss[.fffffff]; nine and a half
					// hours become "09:30:00".
					tbMinTime.Text = Model.TimeOptions.MinTime.ToString("c", CultureInfo.InvariantCulture);
					tbMaxTime.Text = Model.TimeOptions.MaxTime.ToString("c", CultureInfo.InvariantCulture);
				}
			}
			finally
			{
				filling = false;
			}
		}

		private void ApplyDates(string property)
		{
			if (filling)
				return;
			// Both dates are written whichever picker changed, and .Date drops any time of day.
			Model.DateOptions.MinDate = dtMinDate.Value.Date;
			Model.DateOptions.MaxDate = dtMaxDate.Value.Date;
			ViewModel.OnPropertyChanged(property);
		}

		/// <summary>
		/// A typed time goes to the options as it is typed (a Save from the menu leaves the box focused); one that is no time
		/// of the form hh:mm:ss is put back to the options' value when the box is left.
		/// </summary>
		private void ApplyTimes(string property, bool left)
		{
			if (filling)
				return;
			TimeSpan time;
			// Both boxes are parsed on every call. A text that does not parse, such as "ab",
			// leaves the option's previous value in place.
			if (TimeSpan.TryParse(tbMinTime.Text, CultureInfo.InvariantCulture, out time))
				Model.TimeOptions.MinTime = time;
			if (TimeSpan.TryParse(tbMaxTime.Text, CultureInfo.InvariantCulture, out time))
				Model.TimeOptions.MaxTime = time;
			// Rewriting the texts raises TextChanged, which calls this method again with left
			// false. That call parses the same values and notifies a second time.
			if (left)
			{
				tbMinTime.Text = Model.TimeOptions.MinTime.ToString("c", CultureInfo.InvariantCulture);
				tbMaxTime.Text = Model.TimeOptions.MaxTime.ToString("c", CultureInfo.InvariantCulture);
			}
			// The property named is the box that raised the event, even though both times were
			// written.
			ViewModel.OnPropertyChanged(property);
		}
	}
}
