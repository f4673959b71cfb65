// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit (DevExpress WinForms is not served): the range,
// step and kind of number a SpinEdit takes. MinValue and MaxValue both 0 mean no limits.
using System;

namespace DevExpress.XtraEditors.Repository
{
	public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
	{
		private decimal minValue;
		private decimal maxValue;
		private decimal increment = 1m;
		private bool isFloatValue = true;

		internal event EventHandler Changed;

		public decimal MinValue
		{
			get { return minValue; }
			set { minValue = value; OnChanged(); }
		}

		public decimal MaxValue
		{
			get { return maxValue; }
			set { maxValue = value; OnChanged(); }
		}

		public decimal Increment
		{
			get { return increment; }
			set { increment = value; OnChanged(); }
		}

		public bool IsFloatValue
		{
			get { return isFloatValue; }
			set { isFloatValue = value; OnChanged(); }
		}

		/// <summary>
		/// The value kept within the range (when it has one), whole unless IsFloatValue.
		/// </summary>
		public decimal Fit(decimal value)
		{
			if (!isFloatValue)
				value = Math.Round(value, MidpointRounding.AwayFromZero);
			if (minValue != 0 || maxValue != 0)
				value = Math.Max(minValue, Math.Min(maxValue, value));
			return value;
		}

		private void OnChanged()
		{
			Changed?.Invoke(this, EventArgs.Empty);
		}

		public override void EndInit()
		{
			base.EndInit();
			OnChanged();
		}
	}
}
