// Stand-in for DevExpress.XtraEditors.TimeEdit (DevExpress WinForms is not served): a DateTimePicker showing the time;
// EditValue is a DateTime (the day of a TimeSpan given).
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public class TimeEdit : BaseEdit
	{
		private readonly RepositoryItemTimeEdit properties = new RepositoryItemTimeEdit();
		private bool showing;

		public TimeEdit()
		{
			Picker.ValueChanged += (sender, e) =>
			{
				if (!showing)
					base.EditValue = Picker.Value;
			};
		}

		public DateTimePicker Picker => (DateTimePicker)InnerControl;

		protected override Control CreateInnerControl() => new DateTimePicker { Format = DateTimePickerFormat.Time, ShowUpDown = true };

		public new RepositoryItemTimeEdit Properties => properties;

		protected override RepositoryItem PropertiesCore => properties;

		/// <summary>
		/// In this stub Time is a read-only TimeSpan, unlike DevExpress, where it is a DateTime
		/// that can be set.
		/// </summary>
		public TimeSpan Time
		{
			get { return base.EditValue is DateTime value ? value.TimeOfDay : base.EditValue is TimeSpan span ? span : TimeSpan.Zero; }
		}

		public override object EditValue
		{
			get { return base.EditValue; }
			set
			{
				showing = true;
				try
				{
					if (value is TimeSpan span)
						Picker.Value = DateTime.Today + span;
					else if (value is DateTime date)
						Picker.Value = date;
				}
				finally
				{
					showing = false;
				}
				base.EditValue = value;
			}
		}
	}
}
