/*
 * Keeps the last recorded sides and option values of a schema comparison so the wizard's
 * controller can tell what changed since then. StoreSettings keeps the two metadata providers by
 * reference and passes its own Options group to CopyTo as the target, so Options is expected to
 * hold a group before the first call; the controller's InitializeStorage sets it.
 */
using Devart.SytaTor.Interfaces;
using Devart.Shell;

namespace Devart.SytaTor.Compare.Wizards
{
    public class SchemaComparisonSettingsStorage
    {

        #region Protected Fields

        protected readonly IIocContainer container;

        #endregion

        #region Private Fields

        private IMetadataProvider sourceProvider;
        private IMetadataProvider targetProvider;
        private IOptionGroup options;

        #endregion

        #region Public Properties

        public IMetadataProvider SourceProvider
        {
            get { return this.sourceProvider; }
            set { this.sourceProvider = value; }
        }

        public IMetadataProvider TargetProvider
        {
            get { return this.targetProvider; }
            set { this.targetProvider = value; }
        }

        public IOptionGroup Options
        {
            get { return this.options; }
            set { this.options = value; }
        }

        #endregion

        public SchemaComparisonSettingsStorage(IIocContainer container)
        {
            this.container = container;
        }

        #region Public Methods

        public virtual void StoreSettings(SchemaComparison schemaComparison)
        {
            SourceProvider = schemaComparison.SourceProvider;
            TargetProvider = schemaComparison.TargetProvider;
            // The providers are held by reference, while the option values go through CopyTo into
            // the stored group, so the stored group keeps its identity across calls.
            schemaComparison.Options.CopyTo(Options);
        }

        #endregion
    }
}
