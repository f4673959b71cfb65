/*
 * Presents a data comparison object as a checkbox. The read state combines whether the object is
 * in the script with how its updated, deleted and inserted record selections are included. Setting
 * the state only switches whole-object inclusion. Enabled lets the setter act only when the object
 * has records and can be included. ToString reports the effective checked value as text.
 */
using Devart.Shell;
using Devart.Shell.Controls;

namespace Devart.SytaTor.Compare
{
	internal class DataComparisonObjectCheckInfo : ICheckable
	{
		private Devart.SytaTor.Compare.DataComparisonObject comparisonObject;

		public Devart.SytaTor.Compare.DataComparisonObject ComparisonObject
		{
			get
			{
				return comparisonObject;
			}
		}

		public DataComparisonObjectCheckInfo(Devart.SytaTor.Compare.DataComparisonObject comparisonObject) 
		{
			this.comparisonObject = comparisonObject;
		}

		public System.Windows.Forms.CheckState CheckState
		{
			get
			{
				Devart.SytaTor.Compare.DataComparisonResult result = ComparisonObject.ComparisonResult;
				// An object left out of the script (its box cleared, or Exclude Selected) reads as cleared.
				if (result == null || !ComparisonObject.IncludeInScript)
					return System.Windows.Forms.CheckState.Unchecked;
				// The three record groups are checked in turn, and groups that are missing or
				// empty are skipped. A group that is partly selected, or groups that disagree,
				// give Indeterminate. For example, if Updated is all included and Deleted is all
				// excluded, allIncluded becomes true & false = false and allExcluded becomes false
				// & true = false, so the result is Indeterminate.
				Devart.SytaTor.Compare.SyncRecordsStorage records = result.GetRecordsSelection(Devart.SytaTor.Compare.ComparisonState.Updated);
				bool allIncluded = true;
				bool allExcluded = true;
				if (records != null && records.TotalCount > 0) {
					allIncluded = records.AllIncluded;
					allExcluded = records.AllExcluded;
					if (allIncluded == false && allExcluded == false)
						return System.Windows.Forms.CheckState.Indeterminate;
				}
				records = result.GetRecordsSelection(Devart.SytaTor.Compare.ComparisonState.Deleted);
				if (records != null && records.TotalCount > 0) {
					allIncluded &= records.AllIncluded;
					allExcluded &= records.AllExcluded;
					if (allIncluded == false && allExcluded == false)
						return System.Windows.Forms.CheckState.Indeterminate;
				}
				records = result.GetRecordsSelection(Devart.SytaTor.Compare.ComparisonState.Inserted);
				if (records != null && records.TotalCount > 0) {
					allIncluded &= records.AllIncluded;
					allExcluded &= records.AllExcluded;
					if (allIncluded == false && allExcluded == false)
						return System.Windows.Forms.CheckState.Indeterminate;
				}
				// If no group had records, both flags are still true and the result is Checked.
				// Groups that are all excluded give Unchecked.
				if (allIncluded == false)
					return System.Windows.Forms.CheckState.Unchecked;
				else
					return System.Windows.Forms.CheckState.Checked;
			}
			set
			{
				if (Enabled) {
					// Both Indeterminate and Unchecked clear IncludeInScript. The record
					// selections themselves are left unchanged.
					ComparisonObject.IncludeInScript = value == System.Windows.Forms.CheckState.Checked;
				}
			}
		}

		public bool Enabled
		{
			get
			{
				return (ComparisonObject != null && ComparisonObject.HasRecords && ComparisonObject.CanIncludeInScript);
			}
		}

		public override string ToString()
		{
			return (Enabled && CheckState == System.Windows.Forms.CheckState.Checked).ToString();
		}
	}
}
