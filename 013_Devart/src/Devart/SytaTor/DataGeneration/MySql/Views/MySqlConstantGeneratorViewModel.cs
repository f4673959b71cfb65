/*
 * Picks the editor control a user types a fixed value into, based on the MySQL column type in the
 * generator options. Integer types get spin editors bounded to that type's signed or unsigned
 * range. Floating and fixed-point types get float spin editors whose step and bounds come from the
 * base class. Date and time types get pickers whose display format and edit mask come from
 * GetFormatString. The column type helper is resolved from the options' container on each call,
 * and any other type falls back to the base control.
 */
using System;
using System.Text;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Views;
using Devart.Shell;
using Devart.Windows.Forms.XtraEditors;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Devart.SytaTor.DataGeneration.MySql.Views
{
    internal class MySqlConstantGeneratorViewModel : ConstantGeneratorViewModel
    {
        public MySqlConstantGeneratorViewModel(IGeneratorOptions options) : base(options)
        {
        }

        public override BaseEdit GetUserDefinedConstantControl()
        {
            // Computed once for every branch, although only the numeric cases use it.
            bool isUnsigned = GetColumnTypeHelper().IsUnsigned(options.ColumnType);
            // Names are compared exactly, so these cases match only the upper-case spellings;
            // anything else goes to the base control.
            switch (options.ColumnType.Name)
            {
                case "BOOL":
                    ComboBoxEdit comboBox = new ComboBoxEdit();
                    // The free-text editor is disabled so only true or false can be chosen.
                    comboBox.Properties.Items.AddRange(new bool[] { true, false });
                    comboBox.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
                    comboBox.Properties.ValidateOnEnterKey = true;
                    return comboBox;
                case "TINYINT":
                    // Bounds follow each type's storage size: unsigned TINYINT spans 0 to 255,
                    // signed spans -128 to 127.
                    return CreateIntegerEdit(isUnsigned ? 0 : -128, isUnsigned ? 255 : 127);
                case "SMALLINT":
                    return CreateIntegerEdit(isUnsigned ? 0 : -32768, isUnsigned ? 65535 : 32767);
                case "MEDIUMINT":
                    return CreateIntegerEdit(isUnsigned ? 0 : -8388608, isUnsigned ? 16777215 : 8388607);
                case "INT":
                    // Unsigned INT reaches uint.MaxValue (4294967295), which is above int's range
                    // but fits in the decimal bounds the editor takes.
                    return CreateIntegerEdit(isUnsigned ? 0 : int.MinValue, isUnsigned ? uint.MaxValue : int.MaxValue);
                case "BIGINT":
                    return CreateIntegerEdit(isUnsigned ? 0L : long.MinValue, isUnsigned ? ulong.MaxValue : long.MaxValue);
                case "DOUBLE":
                case "FLOAT":
                    return CreateFloatEdit(isUnsigned, null);
                case "DECIMAL":
                case "NUMERIC":
                    // DECIMAL and NUMERIC also get a mask built from precision and scale; DOUBLE
                    // and FLOAT get none.
                    return CreateFloatEdit(isUnsigned, GetFormatString(options.ColumnType));
                case "DATE":
                    return CreateDateEdit(DefaultBoolean.False);
                case "DATETIME":
                    DateEdit dateTimeEdit = CreateDateEdit(DefaultBoolean.True);
                    // Adds seconds to the calendar's time part, which DATE leaves off.
                    dateTimeEdit.Properties.CalendarTimeProperties.EditMask = "HH:mm:ss";
                    return dateTimeEdit;
                case "TIME":
                    // For a column named "time" this is HH\:mm\:ss, with the colons escaped so
                    // they are literal characters in the mask.
                    string timeFormat = GetFormatString(options.ColumnType);
                    TimeEdit timeEdit = new TimeEdit();
                    timeEdit.Properties.AllowNullInput = DefaultBoolean.False;
                    timeEdit.Properties.DisplayFormat.FormatString = timeFormat;
                    timeEdit.Properties.EditMask = timeFormat;
                    timeEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
                    timeEdit.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
                    timeEdit.Properties.ValidateOnEnterKey = true;
                    return timeEdit;
                default:
                    return base.GetUserDefinedConstantControl();
            }
        }

        private IDgColumnTypeHelper GetColumnTypeHelper()
        {
            // Requires the options to be a GeneratorOptions; the cast throws otherwise.
            return ((GeneratorOptions)options).Container.Resolve<IDgColumnTypeHelper>();
        }

        /// <summary>
        /// Bounds are taken as decimal so that the full unsigned BIGINT range, up to
        /// ulong.MaxValue, can be expressed.
        /// </summary>
        private static SpinEdit CreateIntegerEdit(decimal minValue, decimal maxValue)
        {
            SpinEdit edit = new SpinEdit();
            edit.Properties.AllowNullInput = DefaultBoolean.False;
            edit.Properties.IsFloatValue = false;
            edit.Properties.MinValue = minValue;
            edit.Properties.MaxValue = maxValue;
            edit.Properties.ValidateOnEnterKey = true;
            return edit;
        }

        private SpinEdit CreateFloatEdit(bool isUnsigned, string format)
        {
            SpinEdit edit = new SpinEdit();
            edit.Properties.AllowNullInput = DefaultBoolean.False;
            if (format != null)
            {
                edit.Properties.EditMask = format;
                edit.Properties.DisplayFormat.FormatString = format;
            }
            edit.Properties.IsFloatValue = true;
            decimal increment, minValue, maxValue;
            // The base class supplies the step and range for the column type. Unsigned only raises
            // the minimum to zero and leaves the maximum as is.
            GetTypeProperties(options.ColumnType, out increment, out minValue, out maxValue);
            edit.Properties.Increment = increment;
            edit.Properties.MinValue = isUnsigned ? decimal.Zero : minValue;
            edit.Properties.MaxValue = maxValue;
            edit.Properties.ValidateOnEnterKey = true;
            return edit;
        }

        private DateEdit CreateDateEdit(DefaultBoolean calendarTimeEditing)
        {
            string format = GetFormatString(options.ColumnType);
            // A DDateEdit is created but configured through DateEdit properties, so the returned
            // type stays DateEdit.
            DateEdit edit = new DDateEdit();
            edit.Properties.AllowNullInput = DefaultBoolean.False;
            edit.Properties.CalendarTimeEditing = calendarTimeEditing;
            edit.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            edit.Properties.ValidateOnEnterKey = true;
            edit.Properties.DisplayFormat.FormatString = format;
            edit.Properties.EditMask = format;
            return edit;
        }

        /// <summary>
        /// Returns an empty string for integer types and for types that match no branch.
        /// </summary>
        private string GetFormatString(DgColumnType columnType)
        {
            IDgColumnTypeHelper helper = GetColumnTypeHelper();
            if (helper.IsInteger(columnType))
            {
                return string.Empty;
            }
            if (helper.IsFloat(columnType) || helper.IsNumeric(columnType))
            {
                // Without a known precision and scale (missing or -1), the general "G" format is
                // used.
                if (!columnType.Scale.HasValue || columnType.Scale.Value == -1 || !columnType.Precision.HasValue || columnType.Precision.Value == -1)
                {
                    return "G";
                }
                if (columnType.Scale.Value == 0)
                {
                    // Scale 0 with precision 5 gives "#####".
                    return new string('#', columnType.Precision.Value);
                }
                // Precision 10 and scale 2 give 8 '#', a '.', and 2 '#': "########.##".
                return new StringBuilder()
                    .Append('#', columnType.Precision.Value - columnType.Scale.Value)
                    .Append('.')
                    .Append('#', columnType.Scale.Value)
                    .ToString();
            }
            // Offset types are checked before plain date-time types, so they keep the millisecond
            // format.
            if (helper.IsDateTimeOffset(columnType))
            {
                return "dd/MM/yyyy HH:mm:ss.fff";
            }
            if (helper.IsDateTime(columnType))
            {
                // Type names here are compared case-insensitively, unlike in the switch above.
                if (string.Equals(columnType.Name, "date", StringComparison.OrdinalIgnoreCase))
                {
                    return "d";
                }
                if (string.Equals(columnType.Name, "time", StringComparison.OrdinalIgnoreCase))
                {
                    return "HH\\:mm\\:ss";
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
