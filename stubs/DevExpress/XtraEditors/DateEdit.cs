// Stand-in for DevExpress.XtraEditors.DateEdit (DevExpress WinForms is not served): a DateTimePicker; EditValue is its
// DateTime (date and time when Properties.CalendarTimeEditing is True).
using System;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public class DateEdit : BaseEdit
	{
		private readonly RepositoryItemDateEdit properties = new RepositoryItemDateEdit();
		private bool showing;

		public DateEdit()
		{
			Picker.ValueChanged += (sender, e) =>
			{
				if (!showing)
					base.EditValue = Picker.Value;
			};
		}

		public DateTimePicker Picker => (DateTimePicker)InnerControl;

		protected override Control CreateInnerControl() => new DateTimePicker { Format = DateTimePickerFormat.Short };

		public new RepositoryItemDateEdit Properties => properties;

		protected override RepositoryItem PropertiesCore => properties;

		public DateTime DateTime
		{
			get { return base.EditValue is DateTime value ? value : DateTime.MinValue; }
			set { EditValue = value; }
		}

		public override object EditValue
		{
			get { return base.EditValue; }
			set
			{
				showing = true;
				try
				{
					Picker.Format = properties.CalendarTimeEditing == DefaultBoolean.True ? DateTimePickerFormat.Custom : DateTimePickerFormat.Short;
					Picker.CustomFormat = "G";
					if (value is DateTime date && date >= Picker.MinDate && date <= Picker.MaxDate)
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
