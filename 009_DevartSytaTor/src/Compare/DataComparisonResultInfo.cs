/*
 * Represents one change kind (inserted, deleted or updated) of a data comparison object as a
 * checkable grid cell. ToString shows the record count together with the included part. CheckState
 * reads and sets inclusion of all records of that kind. OperationName names the sync operation,
 * which depends on direction. Each member reads the current selection from the object's comparison
 * result. CheckState and Enabled need a cache directory.
 */
using System;
using System.Globalization;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.Shell;
using Devart.Shell.Controls;

namespace Devart.SytaTor.Compare
{
    internal class DataComparisonResultInfo : ICheckable
    {
        private DataComparisonObject comparisonObject;
        private ComparisonState state;

        public DataComparisonResultInfo(DataComparisonObject comparisonObject, ComparisonState state)
        {
			this.comparisonObject = comparisonObject;
			this.state = state;
        }

        public DataComparisonObject ComparisonObject => comparisonObject;

        public DataComparisonResult Result => comparisonObject.ComparisonResult;

        public ComparisonState State => state;

        public string OperationName
        {
            get
            {
				switch (state)
				{
					case ComparisonState.Inserted:
						// The state is seen from the source side, so when syncing source to target
						// a record only in the target (inserted there) is deleted.
						return comparisonObject.Direction == SyncDirection.SourceToTarget ? GlossaryRes.Delete : GlossaryRes.Insert;
					case ComparisonState.Deleted:
						// This mirrors the Inserted case: a record missing from the target is
						// inserted when syncing source to target.
						return comparisonObject.Direction == SyncDirection.SourceToTarget ? GlossaryRes.Insert : GlossaryRes.Delete;
					case ComparisonState.Updated:
						return GlossaryRes.Update;
					default:
						// Any other state has no operation name.
						return string.Empty;
				}
            }
        }

        public override string ToString()
        {
			// A validity description or an error message on the object takes priority over any
			// count.
			if (!string.IsNullOrEmpty(comparisonObject.ValidityDescription) || !string.IsNullOrEmpty(comparisonObject.ErrorMessage))
				return CompareSR.NA;

			SyncRecordsStorage records = comparisonObject.ComparisonResult.GetRecordsSelection(state);
			long total = records == null ? 0 : records.TotalCount;
			long processed = records == null ? 0 : records.IncludedCount;
			// When no selection exists, total and processed are both 0, so the output is "0".
			// Example: 1200 records with 800 included and Insert as the operation give "1,200
			// (Insert 800)" in an en-US culture.
			bool isOperationSelected = total == processed;
			
			// Objects that cannot be included always show just the total.
			if (!comparisonObject.CanIncludeInScript)
				isOperationSelected = true;

			if (isOperationSelected)
				return total.ToString("N0");
			else
				return string.Format(CultureInfo.CurrentCulture, "{0:N0} ({1} {2:N0})", total, OperationName, processed);
        }

        public System.Windows.Forms.CheckState CheckState
        {
            get
            {
                // Without a cache directory, the cell reads as cleared whatever the selection
                // holds.
                if (String.IsNullOrEmpty(Result.CacheDirectory))
                    return System.Windows.Forms.CheckState.Unchecked;

                if (Result.GetRecordsSelection(state).AllIncluded)
                    return System.Windows.Forms.CheckState.Checked;
                else if (Result.GetRecordsSelection(state).AllExcluded)
                    return System.Windows.Forms.CheckState.Unchecked;
                else
                    return System.Windows.Forms.CheckState.Indeterminate;
            }
            set
            {
				if (!Enabled)
					return;

				if (String.IsNullOrEmpty(Result.CacheDirectory))
					return;

				// An Indeterminate value is ignored. Checked and Unchecked apply to every record
				// of this kind.
				if (value == System.Windows.Forms.CheckState.Checked)
					Result.GetRecordsSelection(state).AllIncluded = true;
				else if (value == System.Windows.Forms.CheckState.Unchecked)
					Result.GetRecordsSelection(state).AllExcluded = true;
            }
        }

        public bool Enabled
        {
			get
			{
				// The cell is editable only when the object can be included, a cache directory
				// exists, and this kind has at least one record.
				if (!comparisonObject.CanIncludeInScript)
					return false;
				if (String.IsNullOrEmpty(Result.CacheDirectory))
					return false;
				SyncRecordsStorage records = Result.GetRecordsSelection(state);
				return records != null && records.TotalCount > 0;
			}
		}
    }
}
