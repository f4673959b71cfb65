/*
 * Works out which steps a schema comparison must redo (describe, update mapping, compare) as the
 * wizard's pages change. It does this by checking the comparison against the settings last stored
 * in a SchemaComparisonSettingsStorage. The wizard calls Initialize right after construction, and
 * on each page validation it calls UpdateCompareChanges and then StoreSettings, so every check is
 * against the previous validation's state. UpdateCompareChanges only adds flags; they are removed
 * only through the CompareOperations setter. Command-line and arguments-file export are forwarded
 * to CmdParserController.
 */
using System;
using Devart.SytaTor.Compare.Export.CmdParser.SchemaComparison;
using Devart.SytaTor.Resources;
using Devart.SytaTor.Utils;
using Devart.Shell;

namespace Devart.SytaTor.Compare.Wizards
{
    public class SchemaComparisonWizardController
    {
        #region Private Fields

        private IIocContainer container;
        private IWizard wizard;
        private SchemaComparisonSettingsStorage comparisonSettingsStorage;
        /// <summary>
        /// All three operations start set, so the first run describes, maps and compares in full.
        /// </summary>
        private CompareOperationType compareOperations = CompareOperationType.Describe | CompareOperationType.UpdateMapping | CompareOperationType.Compare;

        #endregion

        public SchemaComparisonWizardController(IIocContainer container)
        {
            this.container = container;
            this.comparisonSettingsStorage = container.Resolve<SchemaComparisonSettingsStorage>();
            // Called from the constructor so that the storage holds an options group before
            // StoreSettings first copies into it. An override runs before a derived constructor's
            // body.
            InitializeStorage();
        }

        #region Public Methods

        public void Initialize(IWizard wizard)
        {
            this.wizard = wizard;
        }

        #endregion

        #region Public Properties

        public CompareOperationType CompareOperations
        {
            get { return compareOperations; }
            set { compareOperations = value; }
        }

        #endregion

        #region Protected Properties

        protected SchemaComparisonSettingsStorage ComparisonSettingsStorage
        {
            get { return comparisonSettingsStorage; }
        }

        #endregion


        #region Protected Methods

        protected virtual void InitializeStorage()
        {
            comparisonSettingsStorage.Options = new SchemaComparisonOptions();
        }

        #endregion

        #region Public Methods

        public void StoreSettings(SchemaComparison schemaComparison)
        {
            ComparisonSettingsStorage.StoreSettings(schemaComparison);
        }

        public virtual void UpdateCompareChanges(SchemaComparison schemaComparison)
        {
            IOptionGroup optionsForm = schemaComparison.Options;
            IOptionGroup options = ComparisonSettingsStorage.Options;

            var sourceProvider = ComparisonSettingsStorage.SourceProvider;
            var targetProvider = ComparisonSettingsStorage.TargetProvider;

            // All three operations are requested when a stored side differs by reference from the
            // comparison's, no objects are mapped, mapping is not done, or describing was
            // canceled. At the first call no sides are stored yet, so the side checks do not fire.
            if ((sourceProvider != null && schemaComparison.SourceProvider != sourceProvider) ||
                (targetProvider != null && schemaComparison.TargetProvider != targetProvider) ||
                schemaComparison.Mapper.ComparisonObjects == null || schemaComparison.Mapper.ComparisonObjects.Count == 0 ||
                !schemaComparison.Mapper.MappingDone ||
                (schemaComparison.Describer != null && schemaComparison.Describer.Canceled))
            {
                compareOperations |= CompareOperationType.Describe | CompareOperationType.UpdateMapping | CompareOperationType.Compare;
            }

            // Option differences are judged against the stored options, which still hold the
            // values from the previous StoreSettings call.
            compareOperations |= UpdateCompareOperations(schemaComparison, options, optionsForm);
        }

        /// <summary>
        /// Starts from the current flags and only adds to them. For example, IgnoreCase stored as
        /// false and set to true in the wizard adds UpdateMapping and Compare but not Describe.
        /// </summary>
        public virtual CompareOperationType UpdateCompareOperations(SchemaComparison schemaComparison, IOptionGroup etalonOptions, IOptionGroup wizardOptions)
        {
            CompareOperationType operations = CompareOperations;

            if (OptionIsChanged<bool>("IgnoreCase", etalonOptions, wizardOptions) ||
                OptionIsChanged<bool>("MappingIgnoreCase", etalonOptions, wizardOptions))
            {
                operations |= CompareOperationType.UpdateMapping | CompareOperationType.Compare;
            }

            return operations;
        }


        public void SaveAsCommandLine(ComparisonDocument<SchemaComparisonObject> document, 
            SchemaComparison schemaComparison, 
            IMetadataProvider sourceProvider, 
            IMetadataProvider targetProvider)
        {
            // The wizard given to Initialize must be a Devart.Shell.Wizards.Wizard, because the
            // cast that reaches its window throws otherwise.
            CmdParserController cmdParserController = new CmdParserController(container, ((Devart.Shell.Wizards.Wizard)wizard).Window);
            cmdParserController.SaveAsCommandLine(document, schemaComparison, sourceProvider, targetProvider);
        }
        public void SaveArgumentsFile(string fileName, ComparisonDocument<SchemaComparisonObject> document, SchemaComparison schemaComparison, IMetadataProvider sourceProvider,
            IMetadataProvider targetProvider)
        {
            CmdParserController cmdParserController = new CmdParserController(container, ((Devart.Shell.Wizards.Wizard)wizard).Window);
            cmdParserController.SaveArgumentsFile(fileName, document, schemaComparison, sourceProvider, targetProvider);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// An option the first group does not support counts as unchanged. Both values are cast to
        /// T, which throws for a value of another type, and are then compared with Equals.
        /// </summary>
        protected static bool OptionIsChanged<T>(string optionName, IOptionGroup options1, IOptionGroup options2)
        {
            if (!options1.IsOptionSupported(optionName))
                return false;

            T val1 = (T)options1.GetValue(optionName);
            T val2 = (T)options2.GetValue(optionName);

            return !val1.Equals(val2);
        }
        #endregion
    }
}
