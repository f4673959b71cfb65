/*
 * Base wizard page for choosing the comparison's source and target. Subclasses supply the
 * comparison, the source/target control, which is created in the constructor, and a factory that
 * turns a chosen destination into a metadata provider. On SaveState, the page replaces each
 * provider whose destination asks for a change. It then refreshes every script-folder provider
 * from a destination and saves those whose Type is not ScriptFolder.
 */
using System;
using Devart.SytaTor.Compare.MetadataProviders;
using Devart.SytaTor.Controls;
using Devart.SytaTor.Wizards;
using Devart.Shell;
using Devart.Shell.Common;

namespace Devart.SytaTor.Compare.Wizards
{
    using SytaTor = Devart.SytaTor;

    public abstract class ComparisonConnectionsPage : Devart.Shell.Wizards.WizardPage
    {
        protected abstract DatabaseComparison Comparison { get; }
        private SourceTargetControl sourceTargetControl;

        protected abstract IMetadataProvider CreateMetadataProvider(IDestination destination);
        protected abstract SourceTargetControl CreateSourceTargetControl();

        public SourceTargetControl SourceTargetControl
        {
            get { return this.sourceTargetControl; }
            protected set { sourceTargetControl = value; }
        }

        protected virtual StorageTypes SupportedTypes { get { return StorageTypes.Database; } }

        protected virtual bool IsProjectsSupported { get { return false; } }
        
        public ComparisonConnectionsPage(IWizard wizard) : base(wizard)
        {
            // The abstract factory is called from the base constructor, so an override runs before
            // the subclass constructor body and must not rely on state that body sets.
            SourceTargetControl = CreateSourceTargetControl();           
        }

        public override void SaveState()
        {
            Tracer.WriteInfoLine("ConnectionsPage: Save state.");

            IDestination source = SourceTargetControl.SourceDestination;
            // NeedChangeProvider decides whether the current provider still fits the destination.
            // An unchanged selection keeps the existing provider and its state.
            if (source.NeedChangeProvider(Comparison.SourceProvider))
            {
                Comparison.SourceProvider = CreateMetadataProvider(source);
            }

            IDestination target = SourceTargetControl.TargetDestination;
            if (target.NeedChangeProvider(Comparison.TargetProvider))
            {
                Comparison.TargetProvider = CreateMetadataProvider(target);
            }

            // Both providers are checked after any replacement, so a newly created script-folder
            // provider is also updated.
            foreach ((IMetadataProvider provider, bool isSource) in new[] {(Comparison.SourceProvider, true), (Comparison.TargetProvider, false)})
            {
                if (provider is ScriptFolderMetadataProvider scriptProvider)
                {
                    UpdateScriptFolderProvider(scriptProvider, isSource);
                    if (scriptProvider.Type != StorageTypes.ScriptFolder)
                        scriptProvider.Save();
                }
            }
        }

        protected void UpdateScriptFolderProvider(ScriptFolderMetadataProvider scriptFolderProvider, bool isSource)
        {
            if (scriptFolderProvider == null)
                return;

            IDestination destination = isSource ? SourceTargetControl.SourceDestination : SourceTargetControl.TargetDestination;
            // When MoveToTop is supported and true, the settings come from the opposite side's
            // destination. For example, a source script folder with MoveToTop on takes its server
            // version and collation from the target.
            if (destination.IsPropertySupported(DestinationProperty.MoveToTop) && (bool)destination.GetProperty(DestinationProperty.MoveToTop))
            {
                destination = isSource ? SourceTargetControl.TargetDestination : SourceTargetControl.SourceDestination;
            }

            UpdateScriptFolderProvider(scriptFolderProvider, destination);
        }

        protected virtual void UpdateScriptFolderProvider(ScriptFolderMetadataProvider provider, IDestination destination)
        {
            // ServerVersion is read through ToString and Collation through a cast. FolderPath is
            // copied only when the destination supports it.
            provider.ServerVersion = destination.GetProperty(DestinationProperty.ServerVersion).ToString();
            provider.Collation = (string)destination.GetProperty(DestinationProperty.Collation);

            if (destination.IsPropertySupported(DestinationProperty.FolderPath))
            {
                provider.FolderPath = (string)destination.GetProperty(DestinationProperty.FolderPath);
            }
        }
    }
}
