using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.Shell.Common;
using Devart.Shell;

namespace SourceControlActions
{
	/// <summary>
	/// Provides synchronization base functionality for handling duplex messages from source control commands.
	/// </summary>
	internal class SynchronizationHandler : PbI
	{
		private ISchemaSynchronization synchronization;

		private IComparisonResult comparisonResult;

		private IEnumerable<km> selectedItems;

		private v7U target;

		private ICollection<ISchemaComparisonObject> additionalDependencies;

		public SynchronizationHandler(qkl model, wok controller)
			: base(model, controller)
		{
			// Each handler owns its own synchronization instance, which is disposed with it.
			// Status bar updates are turned off for this work.
			synchronization = controller.VoE().Resolve<IComparisonService>().Container.Resolve<ISchemaSynchronization>();
			((IStorageSynchronization)synchronization).UpdateStatusBar = false;
		}

		protected override void Dispose(bool disposing)
		{
			((IDisposable)synchronization).Dispose();
		}

		public IComparisonResult GetComparisonResult()
		{
			return comparisonResult;
		}

		public void SetComparisonResult(IComparisonResult value)
		{
			comparisonResult = value;
		}

		public IEnumerable<km> GetSelectedItems()
		{
			return selectedItems;
		}

		public void SetSelectedItems(IEnumerable<km> value)
		{
			selectedItems = value;
		}

		public v7U GetTarget()
		{
			return target;
		}

		public void SetTarget(v7U value)
		{
			target = value;
		}

		public ICollection<ISchemaComparisonObject> GetAdditionalDependencies()
		{
			return additionalDependencies;
		}

		private void SetAdditionalDependencies(ICollection<ISchemaComparisonObject> value)
		{
			additionalDependencies = value;
		}

		/// <summary>
		/// Runs on a thread-pool thread, with cancellation checked only between the stages.
		/// </summary>
		protected override Task Hhw(CancellationToken cancellationToken)
		{
			return Task.Run((Action)(delegate
			{
				cancellationToken.ThrowIfCancellationRequested();
				List<km> list = new List<km>(GetSelectedItems());
				foreach (IComparisonObject item in GetComparisonResult().ComparisonObjects)
				{
					// An object is included in the script only when lKm.cK8 finds it in the
					// selected items, returning a non-negative index. Everything else is excluded.
					item.IncludeInScript = lKm.cK8(item, list, true) >= 0;
				}
				cancellationToken.ThrowIfCancellationRequested();
				InitializeSynchronization();
				cancellationToken.ThrowIfCancellationRequested();
				// Additional dependencies are computed only after initialization, because they
				// depend on the inclusion flags and the dependency sets assigned there.
				synchronization.UpdateAdditionalDependencies();
				SetAdditionalDependencies(synchronization.GetAdditionalDependencies());
			}));
		}

		private void InitializeSynchronization()
		{
			IDbObjectsMetadataProvider sourceMetadataProvider = lKm.LK6(ybQ().VoE(), SourceControlModel);
			IMetadataProvider targetMetadataProvider = CreateMetadataProvider(GetTarget());
			((IStorageSynchronization)synchronization).Initialize(GetComparisonResult(), (IOptionGroup)SourceControlModel.Options.SchemaComparisonOptions, (IMetadataProvider)sourceMetadataProvider, targetMetadataProvider);
			// Only Database and SourceFolder are valid targets. The target's own dependencies fill
			// the opposite side.
			switch (GetTarget())
			{
			case v7U.Database:
				((IStorageSynchronization)synchronization).SourceDependencies = Vbn().whs() == v7U.SourceFolder ? SourceControlModel.jkR() : SourceControlModel.NkD();
				((IStorageSynchronization)synchronization).TargetDependencies = SourceControlModel.IkX();
				break;
			case v7U.SourceFolder:
				((IStorageSynchronization)synchronization).SourceDependencies = SourceControlModel.IkX();
				((IStorageSynchronization)synchronization).TargetDependencies = SourceControlModel.jkR();
				break;
			default:
				throw new ArgumentException();
			}
		}

		private IMetadataProvider CreateMetadataProvider(v7U kind)
		{
			switch (kind)
			{
			case v7U.Database:
				return lKm.RKG(ybQ().VoE(), SourceControlModel.Link.z7W(), SourceControlModel.Link.Database);
			case v7U.SourceFolder:
				return lKm.lKP(ybQ().VoE(), SourceControlModel.Link.SourceFolderPath, SourceControlModel.Link.z7W().ServerInformation, SourceControlModel.Link.Database);
			default:
				throw new ArgumentException();
			}
		}
	}
}
