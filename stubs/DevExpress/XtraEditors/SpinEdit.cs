// Stand-in for DevExpress.XtraEditors.SpinEdit (DevExpress WinForms is not served): a NumericUpDown; Value (and
// EditValue) is its decimal value, kept within Properties' range. ValueChanged lets a binding follow it.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public class SpinEdit : BaseEdit
	{
		private readonly RepositoryItemSpinEdit properties = new RepositoryItemSpinEdit();
		private bool applying;

		public SpinEdit()
		{
			properties.Changed += (sender, e) => ApplyProperties();
			UpDown.ValueChanged += (sender, e) =>
			{
				if (!applying)
					Value = UpDown.Value;
			};
			ApplyProperties();
		}

		public NumericUpDown UpDown => (NumericUpDown)InnerControl;

		protected override Control CreateInnerControl() => new SpinBox();

		public new RepositoryItemSpinEdit Properties => properties;

		protected override RepositoryItem PropertiesCore => properties;

		public event EventHandler ValueChanged;

		public decimal Value
		{
			get { return base.EditValue == null ? 0m : Convert.ToDecimal(base.EditValue); }
			set { EditValue = value; }
		}

		public override object EditValue
		{
			get { return base.EditValue; }
			set
			{
				decimal? number = value == null || value is DBNull ? (decimal?)null : properties.Fit(Convert.ToDecimal(value));
				object old = base.EditValue;
				base.EditValue = number;
				Show(number ?? 0m);
				if (!Equals(old, base.EditValue))
					ValueChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		private void ApplyProperties()
		{
			applying = true;
			try
			{
				bool limited = properties.MinValue != 0 || properties.MaxValue != 0;
				UpDown.Minimum = limited ? properties.MinValue : decimal.MinValue;
				UpDown.Maximum = limited ? properties.MaxValue : decimal.MaxValue;
				UpDown.Increment = properties.Increment;
				UpDown.DecimalPlaces = properties.IsFloatValue ? 2 : 0;
			}
			finally
			{
				applying = false;
			}
			if (base.EditValue != null)
				EditValue = base.EditValue;
		}

		private void Show(decimal value)
		{
			applying = true;
			try
			{
				UpDown.Value = Math.Max(UpDown.Minimum, Math.Min(UpDown.Maximum, value));
			}
			finally
			{
				applying = false;
			}
		}

		/// <summary>
		/// Mono's up-down box marks its text as being set by the program until the text changes: a text set unchanged (the
		/// number shown again as it stood) left the mark, so the user's next keystroke was taken for the program's and a
		/// one-digit edit was never read. The mark ends with each setting here.
		/// </summary>
		private sealed class SpinBox : NumericUpDown
		{
			protected override void UpdateEditText()
			{
				base.UpdateEditText();
				ChangingText = false;
			}
		}
	}
}
