/*
 * Builds the editor a user types a fixed constant into for a MySQL column in data generation,
 * choosing and configuring a DevExpress control from the column's type name.
 * GetUserDefinedConstantControl reads the column type from the shared options and asks the
 * container-resolved type helper whether the type is unsigned. It then sets integer bounds, float
 * limits, or date and time formats. GetMaskFormat supplies the edit and display format strings for
 * the decimal and temporal cases, and type names the switch does not match fall back to the base
 * view model's control.
 */
namespace Devart.SytaTor.DataGeneration.MySql.ViewModels
{
	using System;
	using Devart.SytaTor.DataGeneration;
	using Devart.SytaTor.DataGeneration.Interfaces;
	using Devart.SytaTor.DataGeneration.Options;
	using Devart.SytaTor.DataGeneration.Views;
	using Devart.Shell;
	using DevExpress.Utils;
	using DevExpress.XtraEditors;
	using DevExpress.XtraEditors.Controls;
	using Devart.Windows.Forms.XtraEditors;

    internal class MySqlConstantGeneratorViewModel : ConstantGeneratorViewModel
    {
        public MySqlConstantGeneratorViewModel(IGeneratorOptions options) : base(options)
        {
        }

        /// <summary>
        /// Each call creates a new control, which the caller then owns. The options must be a
        /// GeneratorOptions, or the cast throws before any control is built.
        /// </summary>
        public override BaseEdit GetUserDefinedConstantControl()
        {
            var isUnsigned = ((GeneratorOptions)options).Container.Resolve<IDgColumnTypeHelper>().IsUnsigned(options.ColumnType);
			var typeName = options.ColumnType.Name;
			// The case labels are exact, case-sensitive upper-case names, so a name such as "int"
			// matches none of them and reaches the base fallback.
			switch (typeName)
            {
            case "BOOL":
                // A drop-down with the text box disabled, holding only the two Boolean values, so
                // only true or false can be picked.
                var boolEdit = new ComboBoxEdit();
                boolEdit.Properties.Items.AddRange(new object[] { true, false });
                boolEdit.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
				boolEdit.Properties.ValidateOnEnterKey = true;
				return boolEdit;
			case "TINYINT":
                var tinyIntEdit = new SpinEdit();
                tinyIntEdit.Properties.AllowNullInput = DefaultBoolean.False;
				tinyIntEdit.Properties.IsFloatValue = false;
				// These are the 8-bit bounds: -128..127 signed and 0..255 unsigned. IsFloatValue
				// false keeps the spinner on whole numbers.
				tinyIntEdit.Properties.MinValue = isUnsigned ? 0 : -128;
                tinyIntEdit.Properties.MaxValue = isUnsigned ? 255 : 127;
                tinyIntEdit.Properties.ValidateOnEnterKey = true;
                return tinyIntEdit;
			case "SMALLINT":
                var smallIntEdit = new SpinEdit();
                smallIntEdit.Properties.AllowNullInput = DefaultBoolean.False;
				smallIntEdit.Properties.IsFloatValue = false;
                // These are the 16-bit bounds: -32768..32767 signed and 0..65535 unsigned.
                smallIntEdit.Properties.MinValue = isUnsigned ? 0 : -32768;
                smallIntEdit.Properties.MaxValue = isUnsigned ? 65535 : 32767;
                smallIntEdit.Properties.ValidateOnEnterKey = true;
                return smallIntEdit;
			case "MEDIUMINT":
                var mediumIntEdit = new SpinEdit();
                mediumIntEdit.Properties.AllowNullInput = DefaultBoolean.False;
				mediumIntEdit.Properties.IsFloatValue = false;
                // These are the 24-bit bounds: the unsigned maximum 16777215 is 2^24 - 1, and the
                // signed range is -8388608..8388607.
                mediumIntEdit.Properties.MinValue = isUnsigned ? 0 : -8388608;
                mediumIntEdit.Properties.MaxValue = isUnsigned ? 16777215 : 8388607;
                mediumIntEdit.Properties.ValidateOnEnterKey = true;
                return mediumIntEdit;
			case "INT":
                var intEdit = new SpinEdit();
                intEdit.Properties.AllowNullInput = DefaultBoolean.False;
				intEdit.Properties.IsFloatValue = false;
                intEdit.Properties.MinValue = isUnsigned ? 0 : Int32.MinValue;
                // The unsigned maximum UInt32.MaxValue (4294967295) exceeds Int32 but still fits
                // the decimal limit.
                intEdit.Properties.MaxValue = isUnsigned ? UInt32.MaxValue : Int32.MaxValue;
                intEdit.Properties.ValidateOnEnterKey = true;
                return intEdit;
			case "BIGINT":
                var bigIntEdit = new SpinEdit();
                bigIntEdit.Properties.AllowNullInput = DefaultBoolean.False;
				bigIntEdit.Properties.IsFloatValue = false;
                bigIntEdit.Properties.MinValue = isUnsigned ? 0L : Int64.MinValue;
                // UInt64.MaxValue converts to the decimal limit without loss, because decimal
                // reaches about 7.9e28.
                bigIntEdit.Properties.MaxValue = isUnsigned ? UInt64.MaxValue : Int64.MaxValue;
                bigIntEdit.Properties.ValidateOnEnterKey = true;
                return bigIntEdit;
			case "DOUBLE":
			case "FLOAT":
                var floatEdit = new SpinEdit();
                floatEdit.Properties.AllowNullInput = DefaultBoolean.False;
				floatEdit.Properties.IsFloatValue = true;
                // GetTypeProperties supplies the increment and limits for this column type. For
                // unsigned columns only the lower bound is replaced by zero; the upper bound stays
                // as returned.
                GetTypeProperties(options.ColumnType, out var floatIncrement, out var floatMinValue, out var floatMaxValue);
                floatEdit.Properties.Increment = floatIncrement;
                floatEdit.Properties.MinValue = isUnsigned ? Decimal.Zero : floatMinValue;
                floatEdit.Properties.MaxValue = floatMaxValue;
                floatEdit.Properties.ValidateOnEnterKey = true;
                return floatEdit;
			case "DECIMAL":
			case "NUMERIC":
                var decimalEdit = new SpinEdit();
                decimalEdit.Properties.AllowNullInput = DefaultBoolean.False;
                // The mask and display format come from GetMaskFormat. For example, precision 5
                // and scale 2 give "###.##", while a type the helper does not class as float or
                // numeric gives an empty string.
                decimalEdit.Properties.EditMask = GetMaskFormat(options.ColumnType);
                decimalEdit.Properties.DisplayFormat.FormatString = GetMaskFormat(options.ColumnType);
				decimalEdit.Properties.IsFloatValue = true;
                GetTypeProperties(options.ColumnType, out var decimalIncrement, out var decimalMinValue, out var decimalMaxValue);
                decimalEdit.Properties.Increment = decimalIncrement;
                decimalEdit.Properties.MinValue = isUnsigned ? Decimal.Zero : decimalMinValue;
                decimalEdit.Properties.MaxValue = decimalMaxValue;
                decimalEdit.Properties.ValidateOnEnterKey = true;
                return decimalEdit;
			case "DATE":
                var dateEdit = new DDateEdit();
				dateEdit.Properties.AllowNullInput = DefaultBoolean.False;
				// Time editing in the calendar is off, so only the date part is chosen. With the
				// text box disabled, the value can come only from the popup.
				dateEdit.Properties.CalendarTimeEditing = DefaultBoolean.False;
				dateEdit.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
				dateEdit.Properties.ValidateOnEnterKey = true;
                dateEdit.Properties.DisplayFormat.FormatString = GetMaskFormat(options.ColumnType);
                dateEdit.Properties.EditMask = GetMaskFormat(options.ColumnType);
                return dateEdit;
			case "DATETIME":
                var dateTimeEdit = new DDateEdit();
                dateTimeEdit.Properties.AllowNullInput = DefaultBoolean.False;
                dateTimeEdit.Properties.CalendarTimeEditing = DefaultBoolean.True;
                dateTimeEdit.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
                dateTimeEdit.Properties.ValidateOnEnterKey = true;
                dateTimeEdit.Properties.DisplayFormat.FormatString = GetMaskFormat(options.ColumnType);
                dateTimeEdit.Properties.EditMask = GetMaskFormat(options.ColumnType);
                // Unlike DATE, the calendar shows a time editor, masked to hours, minutes and
                // seconds.
                dateTimeEdit.Properties.CalendarTimeProperties.EditMask = "HH:mm:ss";
                return dateTimeEdit;
			case "TIME":
                var timeEdit = new TimeEdit();
                timeEdit.Properties.AllowNullInput = DefaultBoolean.False;
                timeEdit.Properties.DisplayFormat.FormatString = GetMaskFormat(options.ColumnType);
                timeEdit.Properties.EditMask = GetMaskFormat(options.ColumnType);
                // Shows the value in the mask's form even when the editor is not being edited.
                timeEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
                timeEdit.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
                timeEdit.Properties.ValidateOnEnterKey = true;
                return timeEdit;
            }

            return base.GetUserDefinedConstantControl();
        }

        /// <summary>
        /// Tries the integer, float or numeric, date-time-offset and date-time classes in that
        /// order, so the first class that matches decides the format. Integer types and
        /// unclassified types get an empty string.
        /// </summary>
        private string GetMaskFormat(DgColumnType columnType)
        {
            IDgColumnTypeHelper helper = ((GeneratorOptions)options).Container.Resolve<IDgColumnTypeHelper>();
            if (helper.IsInteger(columnType))
            {
                return string.Empty;
            }
            if (helper.IsFloat(columnType) || helper.IsNumeric(columnType))
            {
                // A missing or -1 precision or scale leaves the number's shape unknown, so the
                // general "G" format is used.
                if (!columnType.Scale.HasValue || columnType.Scale.Value == -1 || !columnType.Precision.HasValue || columnType.Precision.Value == -1)
                {
                    return "G";
                }
                if (columnType.Scale.Value == 0)
                {
                    // Scale 0 gives only integer digits; for example, precision 4 yields "####".
                    return new string('#', columnType.Precision.Value);
                }
                // The integer digits are precision minus scale. Precision 5 and scale 2 give "###"
                // + "." + "##" = "###.##".
                return new System.Text.StringBuilder().Append('#', columnType.Precision.Value - columnType.Scale.Value).Append('.').Append('#', columnType.Scale.Value).ToString();
            }
            if (helper.IsDateTimeOffset(columnType))
            {
                return "dd/MM/yyyy HH:mm:ss.fff";
            }
            if (helper.IsDateTime(columnType))
            {
                // Names here are compared ignoring case. "date" uses the short-date pattern "d",
                // and "time" escapes its colons so they stay literal. Other date-time types get a
                // day/month/year pattern down to seconds, except smalldatetime, which stops at
                // minutes.
                if (string.Equals(columnType.Name, "date", StringComparison.OrdinalIgnoreCase))
                {
                    return "d";
                }
                if (string.Equals(columnType.Name, "time", StringComparison.OrdinalIgnoreCase))
                {
                    return @"HH\:mm\:ss";
                }
                if (string.Equals(columnType.Name, "smalldatetime", StringComparison.OrdinalIgnoreCase))
                {
                    return "dd/MM/yyyy HH:mm";
                }
                return "dd/MM/yyyy HH:mm:ss";
            }
            return string.Empty;
        }
    }
}
