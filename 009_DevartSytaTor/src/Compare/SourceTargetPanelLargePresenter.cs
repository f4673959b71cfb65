/*
 * Fills a SourceTargetPanelLarge from either a comparison or a synchronization. Both Initialize
 * overloads set the source and target database names, then share UpdateViewProperties for server
 * names, text trimming, categories, icons and direction. The presenter keeps only the view it was
 * given and writes to it without reading anything back.
 */
using System;

using Devart.SytaTor.Controls;
using DevExpress.Utils;

namespace Devart.SytaTor.Compare
{
	public class SourceTargetPanelLargePresenter
	{
        private SourceTargetPanelLarge view;

		public SourceTargetPanelLargePresenter(SourceTargetPanelLarge panel)
		{
			view = panel;
		}

		public void Initialize(IStorageComparison comparison, ComparisonProviderSpecifics specifics)
		{
            this.view.SourceDatabase = specifics.GetDatabaseName(comparison, true);
            this.view.TargetDatabase = specifics.GetDatabaseName(comparison, false);
			this.UpdateViewProperties(comparison.SourceProvider, comparison.TargetProvider, comparison.SourceToTargetDirection, specifics);
		}

        public void Initialize(IStorageSynchronization synchronization, ComparisonProviderSpecifics specifics)
		{
            view.SourceDatabase = specifics.GetDatabaseName(synchronization, true);
            view.TargetDatabase = specifics.GetDatabaseName(synchronization, false);
            UpdateViewProperties(synchronization.SourceProvider, synchronization.TargetProvider, synchronization.SourceToTargetDirection, specifics);
		}

        private void UpdateViewProperties(IMetadataProvider source, IMetadataProvider target, bool InLeftToRightDirection, ComparisonProviderSpecifics specifics)
		{
            this.view.SourceServer = specifics.GetServerName(source);
            this.view.TargetServer = specifics.GetServerName(target);

			// Script folder locations are trimmed by cutting the middle of the path. Other server
			// names use default trimming.
			this.view.SourceServerTrimming = source.Type == StorageTypes.ScriptFolder ? Trimming.EllipsisPath : Trimming.Default;
			this.view.TargetServerTrimming = target.Type == StorageTypes.ScriptFolder ? Trimming.EllipsisPath : Trimming.Default;
			
            
			this.view.SourceCategory = specifics.GetProviderCategory(source);
			this.view.TargetCategory = specifics.GetProviderCategory(target);

			// The target gets the negated direction flag, so the two sides are always passed
			// opposite values when their icons are looked up.
			this.view.SourceImageIndex = SytaTor.UI.UiUtils.GetLargeStorageTypesImageIndex(source.Type, InLeftToRightDirection); 
			this.view.TargetImageIndex = SytaTor.UI.UiUtils.GetLargeStorageTypesImageIndex(target.Type, !InLeftToRightDirection);

			this.view.SynchronizationDirection = InLeftToRightDirection;
		}
	}
}
