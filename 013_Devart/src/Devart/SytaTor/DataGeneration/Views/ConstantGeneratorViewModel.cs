using System;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using DevExpress.XtraEditors;

namespace Devart.SytaTor.DataGeneration.Views
{
	/// <summary>
	/// The view model of the constant options page: the editor fitting the column's type, bound to the constant.
	/// </summary>
	public abstract class ConstantGeneratorViewModel : GeneratorOptionsViewModel
	{
		protected readonly ConstantGeneratorOptions options;

		protected ConstantGeneratorViewModel(IGeneratorOptions options)
			: base(options)
		{
			this.options = (ConstantGeneratorOptions)options;
		}

		public object UserDefinedConstant
		{
			get { return options.UserDefinedConstant; }
			set
			{
				options.UserDefinedConstant = value;
				OnPropertyChanged(nameof(UserDefinedConstant));
			}
		}

		/// <summary>
		/// A text editor; providers give the editors of their types.
		/// </summary>
		public virtual BaseEdit GetUserDefinedConstantControl()
		{
			return new TextEdit();
		}

		/// <summary>
		/// The step and range of a number type: its scale's smallest step, and the numbers its precision holds.
		/// </summary>
		protected void GetTypeProperties(DgColumnType columnType, out decimal increment, out decimal minValue, out decimal maxValue)
		{
			int scale = columnType.Scale.GetValueOrDefault();
			int precision = columnType.Precision.GetValueOrDefault();
			increment = 1m;
			for (int i = 0; i < scale && i < 28; i++)
				increment /= 10;
			if (precision <= 0 || precision - scale >= 28)
			{
				minValue = decimal.MinValue;
				maxValue = decimal.MaxValue;
				return;
			}
			decimal limit = 1m;
			for (int i = 0; i < precision - scale; i++)
				limit *= 10;
			maxValue = limit - increment;
			minValue = -maxValue;
		}
	}
}
