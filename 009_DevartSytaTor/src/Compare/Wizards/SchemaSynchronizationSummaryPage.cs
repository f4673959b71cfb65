/*
 * Fills the summary page's object counts: how many comparison objects will be synchronized and how
 * many pass the filter. UpdateSyncObjectsInfo recomputes both counters, and SetSyncObjectsInfo
 * ignores the text it receives and formats the counters into the label instead.
 */
using System;
using Devart.SytaTor;
using Devart.Shell;
using Devart.SytaTor.Compare.UI.Wizards.DatabaseSynchronization;

namespace Devart.SytaTor.Compare.Wizards
{
	[Serializable]
	public class SchemaSynchronizationSummaryPage : DatabaseSynchronizationSummaryPage<SchemaComparisonObject>
	{
		private int syncObjects;
		private int filteredObjects;
		public SchemaSynchronizationSummaryPage(IWizard wizard) : base(wizard)
		{
		}

		#region Overrides of DatabaseSynchronizationSummaryPage<SchemaComparisonObject>

		/// <inheritdoc />
		protected override void UpdateSyncObjectsInfo()
		{
			syncObjects = 0;
			filteredObjects = 0;
			foreach (SchemaComparisonObject obj in synchronizationWizard.ComparisonObjects)
			{
				// Counts an object only if it has an operation and can go into the script or was
				// pulled in as a dependency.
				if (obj.Operation != SyncActions.None && (obj.CanIncludeInScript || obj.IncludedAsDependency))
				{
					syncObjects++;
				}

				// Tested separately from the first check; for example, an unfiltered object with
				// Operation None raises only filteredObjects.
				if (!obj.ExcludedByFilter)
				{
					filteredObjects++;
				}
			}
		}

		/// <inheritdoc />
		protected override void SetSyncObjectsInfo(string text)
		{
			base.SetSyncObjectsInfo(string.Format(CompareRes.DatabaseSynchronizationSummaryPage_lbSyncObjectsInfo_Text, syncObjects, filteredObjects));
		}
		#endregion
	}
}
