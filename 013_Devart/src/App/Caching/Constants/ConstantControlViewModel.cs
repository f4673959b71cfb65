/*
 * Builds the editor control in which a user enters a fixed constant, chosen by the column's type
 * name so that the editor only accepts values that type can hold. Integer kinds share
 * CreateIntegerSpinEdit. Decimal, date and time kinds take their mask and display format from
 * GetFormatString. Both paths resolve the column type helper from the options' container, so the
 * options must be GeneratorOptions.
 */
using System;
using System.Collections;
using System.Text;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Views;
using Devart.Shell;

namespace App.Caching.Constants
{
	internal class ConstantControlViewModel : ConstantGeneratorViewModel
	{
		public ConstantControlViewModel(IGeneratorOptions generatorOptions) : base(generatorOptions)
		{
		}

		public override BaseEdit GetUserDefinedConstantControl()
		{
			// Resolved once at the start of the method. For each numeric case this flag moves the
			// lower bound to zero, and for integers it also moves the upper bound to the unsigned
			// maximum.
			bool unsigned = IocContainerExtentions.Resolve<IDgColumnTypeHelper>(((GeneratorOptions)options).Container, new object[0]).IsUnsigned(options.ColumnType);
			switch (options.ColumnType.Name)
			{
			case "BOOL":
			{
				ComboBoxEdit comboBoxEdit = new ComboBoxEdit();
				// Only the two boolean values are offered, and the text box is hidden, so the user
				// picks a value but cannot type one.
				comboBoxEdit.Properties.Items.AddRange((ICollection)new bool[] { true, false });
				comboBoxEdit.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
				comboBoxEdit.Properties.ValidateOnEnterKey = true;
				return comboBoxEdit;
			}
			case "TINYINT":
				// For example, TINYINT gives -128..127, or 0..255 when the column is unsigned.
				return CreateIntegerSpinEdit(unsigned ? 0 : -128, unsigned ? 255 : 127);
			case "SMALLINT":
				return CreateIntegerSpinEdit(unsigned ? 0 : -32768, unsigned ? 65535 : 32767);
			case "MEDIUMINT":
				return CreateIntegerSpinEdit(unsigned ? 0 : -8388608, unsigned ? 16777215 : 8388607);
			case "INT":
				// INT UNSIGNED widens to 0..4294967295. The bounds reach the spin edit as decimal,
				// which holds every 64-bit bound used here.
				return CreateIntegerSpinEdit(unsigned ? 0 : int.MinValue, unsigned ? uint.MaxValue : int.MaxValue);
			case "BIGINT":
				return CreateIntegerSpinEdit(unsigned ? 0L : long.MinValue, unsigned ? ulong.MaxValue : long.MaxValue);
			case "FLOAT":
			case "DOUBLE":
			{
				SpinEdit floatEdit = new SpinEdit();
				floatEdit.Properties.AllowNullInput = DefaultBoolean.False;
				floatEdit.Properties.IsFloatValue = true;
				decimal increment, minValue, maxValue;
				GetTypeProperties(options.ColumnType, out increment, out minValue, out maxValue);
				floatEdit.Properties.Increment = increment;
				// The increment and range come from GetTypeProperties. Only the lower bound is
				// overridden, and only for unsigned columns.
				floatEdit.Properties.MinValue = unsigned ? decimal.Zero : minValue;
				floatEdit.Properties.MaxValue = maxValue;
				floatEdit.Properties.ValidateOnEnterKey = true;
				return floatEdit;
			}
			case "DECIMAL":
			case "NUMERIC":
			{
				SpinEdit decimalEdit = new SpinEdit();
				decimalEdit.Properties.AllowNullInput = DefaultBoolean.False;
				// With precision 5 and scale 2 the mask is "###.##". The same string drives the
				// display format, so the shown value and the typed value agree.
				decimalEdit.Properties.EditMask = GetFormatString(options.ColumnType);
				decimalEdit.Properties.DisplayFormat.FormatString = GetFormatString(options.ColumnType);
				decimalEdit.Properties.IsFloatValue = true;
				decimal increment, minValue, maxValue;
				GetTypeProperties(options.ColumnType, out increment, out minValue, out maxValue);
				decimalEdit.Properties.Increment = increment;
				decimalEdit.Properties.MinValue = unsigned ? decimal.Zero : minValue;
				decimalEdit.Properties.MaxValue = maxValue;
				decimalEdit.Properties.ValidateOnEnterKey = true;
				return decimalEdit;
			}
			case "DATE":
			{
				DateEdit dateEdit = new DateEdit();
				dateEdit.Properties.AllowNullInput = DefaultBoolean.False;
				dateEdit.Properties.CalendarTimeEditing = DefaultBoolean.False;
				dateEdit.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
				dateEdit.Properties.ValidateOnEnterKey = true;
				dateEdit.Properties.DisplayFormat.FormatString = GetFormatString(options.ColumnType);
				dateEdit.Properties.EditMask = GetFormatString(options.ColumnType);
				return dateEdit;
			}
			case "DATETIME":
			{
				DateEdit dateTimeEdit = new DateEdit();
				dateTimeEdit.Properties.AllowNullInput = DefaultBoolean.False;
				// Unlike DATE, the calendar here also edits the time, and its time part is masked
				// to hours, minutes and seconds.
				dateTimeEdit.Properties.CalendarTimeEditing = DefaultBoolean.True;
				dateTimeEdit.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
				dateTimeEdit.Properties.ValidateOnEnterKey = true;
				dateTimeEdit.Properties.DisplayFormat.FormatString = GetFormatString(options.ColumnType);
				dateTimeEdit.Properties.EditMask = GetFormatString(options.ColumnType);
				dateTimeEdit.Properties.CalendarTimeProperties.EditMask = "HH:mm:ss";
				return dateTimeEdit;
			}
			case "TIME":
			{
				TimeEdit timeEdit = new TimeEdit();
				timeEdit.Properties.AllowNullInput = DefaultBoolean.False;
				timeEdit.Properties.DisplayFormat.FormatString = GetFormatString(options.ColumnType);
				timeEdit.Properties.EditMask = GetFormatString(options.ColumnType);
				timeEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
				timeEdit.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
				timeEdit.Properties.ValidateOnEnterKey = true;
				return timeEdit;
			}
			default:
				// The switch compares names exactly and case-sensitively, so any other name,
				// including a lowercase spelling, gets the base class editor.
				return base.GetUserDefinedConstantControl();
			}
		}

		/// <summary>
		/// Shared by the five integer cases. Float input is off, so only whole numbers are
		/// accepted, and null input is refused.
		/// </summary>
		private static SpinEdit CreateIntegerSpinEdit(decimal minValue, decimal maxValue)
		{
			SpinEdit spinEdit = new SpinEdit();
			spinEdit.Properties.AllowNullInput = DefaultBoolean.False;
			spinEdit.Properties.IsFloatValue = false;
			spinEdit.Properties.MinValue = minValue;
			spinEdit.Properties.MaxValue = maxValue;
			spinEdit.Properties.ValidateOnEnterKey = true;
			return spinEdit;
		}

		/// <summary>
		/// Tests the type families in order: integer, float or numeric, date-time offset, then
		/// date-time. Integers and unmatched types get an empty string.
		/// </summary>
		private string GetFormatString(DgColumnType c)
		{
			IDgColumnTypeHelper idgColumnTypeHelper = IocContainerExtentions.Resolve<IDgColumnTypeHelper>(((GeneratorOptions)options).Container, new object[0]);
			if (idgColumnTypeHelper.IsInteger(c))
			{
				return string.Empty;
			}
			if (idgColumnTypeHelper.IsFloat(c) || idgColumnTypeHelper.IsNumeric(c))
			{
				// A missing scale or precision, or a value of -1, means no fixed size is known, so
				// the general "G" format is used instead.
				if (c.Scale.HasValue && c.Scale.Value != -1 && c.Precision.HasValue && c.Precision.Value != -1)
				{
					if (c.Scale.Value == 0)
					{
						return new string('#', c.Precision.Value);
					}
					StringBuilder stringBuilder = new StringBuilder();
					// Integer digits are precision minus scale. For precision 5 and scale 2 this
					// gives "###" before the point and "##" after it.
					string value = new string('#', c.Precision.Value - c.Scale.Value);
					string value2 = new string('#', c.Scale.Value);
					return stringBuilder.Append(value).Append('.').Append(value2)
						.ToString();
				}
				return "G";
			}
			if (idgColumnTypeHelper.IsDateTimeOffset(c))
			{
				return "dd/MM/yyyy HH:mm:ss.fff";
			}
			if (idgColumnTypeHelper.IsDateTime(c))
			{
				// Within the date-time family, the type name picks the variant, compared
				// case-insensitively. The variants are date alone, time alone, smalldatetime to
				// the minute, and seconds for every other name.
				if (string.Equals(c.Name, "date", StringComparison.OrdinalIgnoreCase))
				{
					return "d";
				}
				if (string.Equals(c.Name, "time", StringComparison.OrdinalIgnoreCase))
				{
					return "HH\\:mm\\:ss";
				}
				if (string.Equals(c.Name, "smalldatetime", StringComparison.OrdinalIgnoreCase))
				{
					return "dd/MM/yyyy HH:mm";
				}
				return "dd/MM/yyyy HH:mm:ss";
			}
			return string.Empty;
		}
	}
}
