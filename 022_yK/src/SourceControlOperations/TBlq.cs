/*
 * Runs a staged operation over comparison objects, for the operation kind jBTR.Undo. gEQM creates
 * and registers four step actions, and LEQQ then handles schema objects first and data objects
 * second, driving each stage through DBxd. The schema stage yields the ids of tables with no
 * target counterpart, and the data of those tables is synchronized later even when not marked
 * Different. A step with no work still has its action passed to DBxd.EBxc. LEQQ relies on the
 * action properties that gEQM sets.
 */
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.SourceControl;
using Devart.SytaTor.VersionControl;
using Devart.Shell;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SourceControlOperations
{
	internal class TBlq : TB0Z
	{
		/// <summary>
		/// Step actions stored by gEQM, so LEQQ passes each stage the same instance that was added
		/// to the action list.
		/// </summary>
		private nBHt compareAction { get; set; }

		private nBHt synchronizeAction { get; set; }

		private nBHt refreshRepositoryAction { get; set; }

		private nBHt synchronizeDataAction { get; set; }

		public TBlq(nBnL sourceControlModel, oBhj menuCommand)
			: base(sourceControlModel, menuCommand)
		{
		}

		protected override jBTR JEMi()
		{
			return jBTR.Undo;
		}

		/// <summary>
		/// Builds the four actions in a fixed order, adds them to the caller's list and keeps each
		/// one. RefreshRepository alone uses Database and None rather than DatabaseFolder and
		/// Database.
		/// </summary>
		protected override void gEQM(List<ABTz> iActionList)
		{
			var compareAction = new nBHt(gBT8.Compare,
				nBTU.DatabaseFolder,
				nBTU.Database, HB01());
			var synchronizeAction = new nBHt(gBT8.Synchronize,
				nBTU.DatabaseFolder,
				nBTU.Database, HB01());
			var refreshRepositoryAction = new nBHt(gBT8.RefreshRepository,
				nBTU.Database,
				nBTU.None, HB01());
			var synchronizeDataAction = new nBHt(gBT8.SynchronizeData,
				nBTU.DatabaseFolder,
				nBTU.Database, HB01());
			iActionList.Add(compareAction);
			iActionList.Add(synchronizeAction);
			iActionList.Add(refreshRepositoryAction);
			iActionList.Add(synchronizeDataAction);
			this.compareAction = compareAction;
			this.synchronizeAction = synchronizeAction;
			this.refreshRepositoryAction = refreshRepositoryAction;
			this.synchronizeDataAction = synchronizeDataAction;
		}

		protected override async Task LEQQ(zBL7 actionParams)
		{
			// DatabaseFolder workflows target the folder structure; every other workflow type
			// targets Database.
			var revisionStructureTarget = SourceControlModel.Link.WorkflowType == DatabaseDevelopmentModelType.DatabaseFolder
				? nBTU.DatabaseFolder
				: nBTU.Database;
			// Objects from the action parameters take precedence; when they are null, the model's
			// own set is used.
			var objects =
				((hBL4)actionParams).eBLA() ??
				SourceControlModel.jBnK();
			var hasSchemaObjects = objects.Any(o =>
				o.DEMY() == ComparisonObjectType.Schema);
			var schemaIds = new HashSet<string>();
			if (hasSchemaObjects)
			{
				var compare = DBxd.zBx5(
					SourceControlModel.Link.WorkflowType == DatabaseDevelopmentModelType.DatabaseFolder
						? FB0m().zBhe().DbObjects
						: FB0m().XBhk().DbObjects,
					FB0m().VBhV().DbObjects,
					FB0m().NBh6(),
					actionParams.TBLe(),
					compareAction
				);
				var result = await compare;
				WBxP.CBxe(result, objects);
				// Ids of source-only tables (Target is null), computed before WBxf synchronizes
				// the schema.
				schemaIds =
					new HashSet<string>(
						result.ComparisonObjects.Where(o =>
							o.Target == null &&
							o.Source.ObjectType == "Table").Select(o => WBxP.PBxA(o, FB0m().SBhb()))
					);
				await DBxd.WBxf(result,
					revisionStructureTarget,
					nBTU.Database,
					FB0m().NBh6(),
					actionParams.TBLe(),
					synchronizeAction);
			}
			else
			{
				// Without schema objects, both schema actions still go to EBxc.
				await DBxd.EBxc(FB0m().NBh6(), actionParams.TBLe(), compareAction, synchronizeAction);
			}
			// A deferred query, so it is re-evaluated on each enumeration below.
			objects = objects.Where(o =>
				o.DEMY() == ComparisonObjectType.Data);
			foreach (var o in objects)
			{
				pB4P.cB4O(o);
			}
			IList<string> linkedRevisions;
			// When MBxE returns true, the new linked revisions are stored and the service is
			// notified through HBbs.
			if (DBxd.MBxE(objects, FB0m().lBhT(), FB0m().SBhb(), out linkedRevisions))
			{
				SourceControlModel.Link.LinkedData = linkedRevisions;
				((cBbN)ServiceManager.Container.Resolve<ISourceControlService>()).HBbs();
			}
			if (objects.Any())
			{
				// For example, a data object that is not Different but whose table id is in
				// schemaIds is still included.
				var dataObjects = objects.Where(o =>
					o.BB4k() == SourceControlComparisonState.Different
					|| schemaIds.Contains(WBxP.SBxT(o, FB0m().SBhb())));
				var revisionDataObjects = dataObjects.Select(o => (TB4y)o);
				var refreshedObjects =
					revisionStructureTarget == nBTU.DatabaseFolder
						? FB0m().wBKY
						: FB0m().lBKQ;
				foreach (var revisedDataObject in revisionDataObjects)
				{
					IDbTable refreshedObject;
					// A data object is left as it is only when the refreshed table for its id is
					// the same instance as its current target; otherwise uB4u(null) is called on
					// it.
					if (refreshedObjects.TryGetValue(WBxP.SBxT(revisedDataObject, FB0m().SBhb()), out refreshedObject))
					{
						if (ReferenceEquals(refreshedObject, revisedDataObject.jB4t()?.Target))
						{
							continue;
						}
					}
					revisedDataObject.uB4u(null);
				}
				// With schema work done, dBxr is called; otherwise the refresh action goes to
				// EBxc.
				if (hasSchemaObjects)
				{
					await DBxd.dBxr(nBTU.Database, FB0m().NBh6(), actionParams.TBLe(),
						refreshRepositoryAction);
				}
				else
				{
					await DBxd.EBxc(FB0m().NBh6(), actionParams.TBLe(), refreshRepositoryAction);
				}
				await DBxd.kBxW(
					revisionDataObjects,
					nBTU.Database,
					revisionStructureTarget,
					false,
					FB0m().NBh6(),
					actionParams.TBLe(),
					synchronizeDataAction
				);
			}
			else
			{
				// With no data objects, both remaining actions go to EBxc.
				await DBxd.EBxc(FB0m().NBh6(), actionParams.TBLe(), synchronizeDataAction, refreshRepositoryAction);
			}
		}
	}
}
