/*
 * Turns raw comparison-grid cell values into display text using float and date format strings from
 * the "DataEditor" option group. The constructor subscribes to the options service and reads both
 * formats at once. Later changes in that group re-read them. Dispose unsubscribes and clears the
 * reference, so a second call does nothing.
 */
using System;
using Devart.Shell;

namespace Devart.SytaTor.Compare.UI.DataComparison.Controllers
{
    public class CompareGridValueFormatter : IDisposable
    {
        public const string DbNULLPreviewValue = "NULL";

        IOptionService optionService;
        string floatFormat = null;
        string dateFormat = null;

        public CompareGridValueFormatter()
        {
            optionService = ServiceManager.Options;
            optionService.OptionsChanged += OnOptionsChanged;
            UpdateFormats(optionService);
        }

        public void Dispose()
        {
            if (optionService != null)
            {
                optionService.OptionsChanged -= OnOptionsChanged;
                optionService = null;
            }
        }

        /// <summary>
        /// Checks types in a fixed order and returns the first match. Doubles and DateTimes use the
        /// cached formats, DBNull becomes the NULL preview text, and byte arrays get the LOB
        /// placeholder. Any other value, including null, yields null.
        /// </summary>
        public virtual string FormatCellValue(object value)
        {
            var lobValue = value as LobStream;
            if (lobValue != null)
            {
                return lobValue.ToString();
            }

            var sysBytes = value as byte[];
            if (sysBytes != null)
            {
                return LobStream.DataString;
            }

            // Only a boxed double matches here; a boxed float or decimal gives null from this cast
            // and falls through.
            var dblValue = value as double?;
            if (dblValue != null)
            {
                return dblValue.Value.ToString(floatFormat);
            }

            if (value is DBNull)
            {
                return DbNULLPreviewValue;
            }

            if (value is DateTime)
            {
                return ((DateTime)value).ToString(dateFormat);
            }
            return null;
        }

        protected virtual void UpdateFormats(IOptionService optionService)
        {
            floatFormat = optionService.GetValue("DataEditor", "FloatFormat").ToString();
            dateFormat = optionService.GetValue("DataEditor", "DateTimeEditFormat").ToString();
        }

        void OnOptionsChanged(object sender, OptionsChangedEventArgs e)
        {
            // Changes in other option groups are ignored, so the format strings are re-read only
            // when a DataEditor setting changes.
            if (e.OptionGroupId == "DataEditor")
            {
                UpdateFormats(optionService);
            }
        }
    }
}
