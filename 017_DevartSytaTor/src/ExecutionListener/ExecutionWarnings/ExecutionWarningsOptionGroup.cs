/*
 * Keeps, for each category Guid, the set of rule names that are enabled for execution warnings,
 * plus a maximum script size, and saves both to the registry or to XML. A static constructor turns
 * every exported IRule into a shared, read-only list of RuleDefinition objects and rejects
 * duplicate names. SetDefaults enables all of a provider's rules for the categories whose display
 * name matches production, sandbox or the "any" entry. CopyTo and Clone run the base copy first
 * and then refill the target's dictionary. Queries such as GetActiveDefinitions filter the shared
 * definitions by provider and by the names enabled for a category.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Xml;

namespace Devart.SytaTor.ExecutionListener.ExecutionWarnings
{
    using Microsoft.Win32;
    using Devart.Shell;
    using Devart.Shell.Common.Category;
    using Devart.Shell.Common.OptionGroup;
    using Devart.ComponentModel.Extensions;
    using Interfaces;
    using Resources;
    using System.Runtime.CompilerServices;

	[CategoryInfo("General", typeof(GlossaryRes), "General", 18)]
	[OptionGroup(Name = "ExecutionWarningsOptions", Feature = "ExecutionListener")]
    internal class ExecutionWarningsOptionGroup : OptionGroup, IExecutionWarningsOptions
    {
        #region Fields

        /// <summary>
        /// Maps a category id to its enabled rule names. Empty sets can remain after
        /// RemoveCategoryRule, and both Save methods skip them, so they do not survive a save and
        /// load.
        /// </summary>
        private readonly Dictionary<Guid, HashSet<string>> categoryRules = new Dictionary<Guid, HashSet<string>>();
        /// <summary>
        /// Shared by all instances and filled once, in the static constructor.
        /// </summary>
        private static readonly IReadOnlyCollection<RuleDefinition> availableRulesDefinitions;
        private int maxScriptSize = 5000;

        #endregion
        
        #region Constructor

        [MethodImpl(MethodImplOptions.NoInlining)]
        static ExecutionWarningsOptionGroup()
        {
            // Each export becomes one RuleDefinition. If this initializer throws, for a null
            // export list or a duplicate name, every later use of the type fails with a
            // TypeInitializationException.
            var exports = ServiceManager.GetService<IMefService>().GetExports<IRule>();
            Guard.ArgumentNotNull(exports, "exports");
            var ruleDefinitions = exports.Select(definition => new RuleDefinition(definition)).ToList();

            // Rule names act as keys in CategoryRules and in saved data, so a name that appears
            // twice in any group aborts initialization.
            ruleDefinitions.GroupBy(definition => definition.Name)
                .ForEach(group => { if (group.Count() > 1) throw new ArgumentException(string.Format("Rule name '{0}' is not unique", group.Key)); });

            availableRulesDefinitions = new System.Collections.ObjectModel.ReadOnlyCollection<RuleDefinition>(ruleDefinitions);
        }

        #endregion

        #region Properties

        private static IReadOnlyCollection<RuleDefinition> AvailableRulesDefinitions
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return availableRulesDefinitions; }
        }
        
        private Dictionary<Guid, HashSet<string>> CategoryRules
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return categoryRules; }
        }

        #endregion

        #region Public methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<ICategory> GetAvailableCategories(Guid providerId)
        {
            List<ICategory> result = new List<ICategory>();
            // The list always begins with a synthetic "any category" entry, so the result is never
            // empty.
            result.Add(new Category(Guid.Empty, ExecutionWarningsSR.AnyCategoryDisplayName, CategoryShape.Hexagon, Color.Black));

            var categoryService = ServiceManager.GetService<ICategoryService>();
            Guard.ArgumentNotNull(categoryService, "categoryService");

            var categoryProvider = categoryService.GetCategoryProvider(providerId);
            // An unknown providerId yields only the synthetic entry.
            if(categoryProvider != null)
                result.AddRange(categoryProvider.GetCategories());

            return result;
        }

        #endregion

        #region Overridden OptionGroup methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetDefaults()
        {
            base.SetDefaults();
            SetupDefaultRules();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void CopyTo(IOptionGroup optionGroup)
        {
            base.CopyTo(optionGroup);
            // Base properties are copied first. The cast throws unless the target implements
            // IExecutionWarningsOptions, and CopyCategoryRules further needs the concrete
            // ExecutionWarningsOptionGroup type.
            CopyCategoryRules((IExecutionWarningsOptions) optionGroup);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object Clone()
        {
            var result = base.Clone();
            // CopyCategoryRules clears the clone's dictionary before refilling it, so the clone
            // gets exactly this instance's rules.
            CopyCategoryRules((IExecutionWarningsOptions) result);
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Save(RegistryKey key)
        {
            base.Save(key);
            // The subtree is deleted and rebuilt so that rules and categories removed since the
            // last save do not linger.
            if (key.GetSubKeyNames().Contains("CategoryRules"))
                key.DeleteSubKeyTree("CategoryRules");

            var categkey = key.CreateSubKey("CategoryRules");

            foreach (Guid categKey in CategoryRules.Keys)
            {
                if (CategoryRules[categKey].Count == 0)
                    continue;
                // Each category becomes a subkey named by the Guid's string form. Each enabled
                // rule is a value name with empty data, so only the names carry meaning.
                var categoryKey = categkey.CreateSubKey(Convert.ToString(categKey));
                CategoryRules[categKey].ForEach(rule => categoryKey.SetValue(rule, string.Empty));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Load(RegistryKey key)
        {
            base.Load(key);

            // When the subkey is absent, the current rules, such as earlier defaults, are left
            // untouched.
            if (key.GetSubKeyNames().Contains("CategoryRules"))
            {
                CategoryRules.Clear();

                var categkey = key.OpenSubKey("CategoryRules");
                // read ruleset for each categoryId
                foreach (var categoryRule in categkey.GetSubKeyNames())
                {
                    var categKey = categkey.OpenSubKey(categoryRule);
                    // Throws FormatException if a subkey name is not a Guid.
                    var categoryId = new Guid(categoryRule);

                    categKey.GetValueNames().ForEach(rule => AddCategoryRule(categoryId, rule));
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Save(XmlWriter xmlOut)
        {
            // Only MaxScriptSize and the rules are written. Load reads the size back under the
            // same element name.
            xmlOut.WriteElementString("ParseScriptSize", Convert.ToString(MaxScriptSize));

            xmlOut.WriteStartElement("CategoryRules");

            foreach (Guid categoryId in CategoryRules.Keys)
            {
                if (CategoryRules[categoryId].Count == 0)
                    continue;

                xmlOut.WriteStartElement("Ruleset");
                xmlOut.WriteAttributeString("CategoryId", Convert.ToString(categoryId));

                // Each rule becomes an attribute of Ruleset with the value "true", sorted by name.
                // Rule names must therefore be valid XML attribute names, or the writer throws.
                CategoryRules[categoryId].OrderBy(rule => rule).ForEach(rule => xmlOut.WriteAttributeString(rule, "true"));

                xmlOut.WriteEndElement(); // Ruleset
            }
            xmlOut.WriteEndElement(); // CategoryRules
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Load(XmlReader xmlIn)
        {
            // Skips forward to the ParseScriptSize element; the reader must already be at or
            // before it, otherwise the loop stops at the end of the stream and the parse below throws.
            while (xmlIn.Name != "ParseScriptSize" && !xmlIn.EOF)
                xmlIn.Read();

            // Moves from the start tag to its text node, whose Value holds the number.
            xmlIn.Read();

            MaxScriptSize = int.Parse(xmlIn.Value);

            while (xmlIn.Name != "CategoryRules" && !xmlIn.EOF)
                xmlIn.Read();
            // Steps into CategoryRules so that the loop below starts on the first Ruleset element.
            xmlIn.Read();

            CategoryRules.Clear();
            // The loop ends when the reader reaches a non-element node, normally the end tag of
            // CategoryRules.
            while (xmlIn.NodeType == XmlNodeType.Element)
            {
                xmlIn.MoveToAttribute("CategoryId");
                var categoryId = new Guid(xmlIn.Value);
                while (xmlIn.MoveToNextAttribute())
                {
                    // Attributes set to "false" are skipped. Any value other than true or false
                    // throws FormatException.
                    if (bool.Parse(xmlIn.Value))
                        AddCategoryRule(categoryId, xmlIn.Name);
                }

                // Read from an attribute moves past the whole Ruleset element to the next sibling.
                xmlIn.Read();
            }
        }

        #endregion

        #region Non overriden methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CopyCategoryRules(IExecutionWarningsOptions targetOptions)
        {
            // Fails with InvalidCastException for any other IExecutionWarningsOptions
            // implementation.
            var targetWarningsOptions = (ExecutionWarningsOptionGroup) targetOptions;
            targetWarningsOptions.CategoryRules.Clear();

            foreach (var categoryId in CategoryRules.Keys)
            {
                CategoryRules[categoryId].ForEach(rule => targetWarningsOptions.AddCategoryRule(categoryId, rule));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetupDefaultRules()
        {
            // Existing rules are discarded. Categories are matched by display name against
            // resource strings. For example, a provider with rules A and B and the categories
            // Production and Test gives Production {A, B}, the "any" entry {A, B} and Test
            // nothing.
            CategoryRules.Clear();
            var categoryService = ServiceManager.GetService<ICategoryService>();
            Guard.ArgumentNotNull(categoryService, "categoryService");

            foreach (var provider in GetAvailableProviders())
            {
                foreach (var category in GetAvailableCategories(provider))
                {
                    if (category.Name == ProviderSR.CategoryProduction ||
                        category.Name == ProviderSR.CategorySandbox ||
                        category.Name == ExecutionWarningsSR.AnyCategoryDisplayName)
                    {
                        AvailableRulesDefinitions
                            .Where(definition => definition.ProviderId == provider)
                            .Select(definition => definition.Name)
                            .ForEach(ruleName => AddCategoryRule(category.Id, ruleName));
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private IEnumerable<Guid> GetAvailableProviders()
        {
            // Providers come only from rule definitions, so a provider with no rules is never
            // visited.
            return AvailableRulesDefinitions
                .Select(ruleDefinition => ruleDefinition.ProviderId)
                .Distinct();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The default value matches the field initializer of 5000.
        /// </summary>
        [Category("General")]
        [DefaultValue(5000)]
        [Persistent]
        public int MaxScriptSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return maxScriptSize; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { maxScriptSize = value; }
        }
        #endregion

        #region IExecutionWarningsOptions Members

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddCategoryRule(Guid categoryId, string ruleName)
        {
            // Creates the set on first use. Adding a name that is already present changes nothing,
            // because HashSet ignores duplicates.
            if (!CategoryRules.ContainsKey(categoryId))
                CategoryRules[categoryId] = new HashSet<string>();

            CategoryRules[categoryId].Add(ruleName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveCategoryRule(Guid categoryId, string ruleName)
        {
            // An unknown category does nothing. The set is kept even when it becomes empty.
            if(CategoryRules.ContainsKey(categoryId))
                CategoryRules[categoryId].Remove(ruleName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<RuleDefinition> GetAvailableDefinitions(Guid providerId)
        {
            return AvailableRulesDefinitions.Where(ruleDefinition => ruleDefinition.ProviderId == providerId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<RuleDefinition> GetActiveDefinitions(Guid providerId, Guid categoryId)
        {
            // The query is lazy, so it reflects CategoryRules as it is when enumerated. A category
            // with no entry yields an empty sequence.
            return AvailableRulesDefinitions
                .Where(definition => definition.ProviderId == providerId
                && CategoryRules.ContainsKey(categoryId)
                && CategoryRules[categoryId].Contains(definition.Name));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddCategory(ICategory category)
        {
            Guard.ArgumentNotNull(category, "category");

            // Unlike SetupDefaultRules, this enables every rule of every provider for the new
            // category, without checking its name.
            foreach (var provider in GetAvailableProviders())
            {                
                AvailableRulesDefinitions
                    .Where(definition => definition.ProviderId == provider)
                    .Select(definition => definition.Name)
                    .ForEach(ruleName => AddCategoryRule(category.Id, ruleName));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveCategory(ICategory category)
        {
            Guard.ArgumentNotNull(category, "category");
            // Dropping the entry also removes the category from any later saved output.
            if (CategoryRules.ContainsKey(category.Id))
                CategoryRules.Remove(category.Id);
        }

        #endregion
    }
}
