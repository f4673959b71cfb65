/*
 * Captures the wizard's settings so that two captures can be compared for changes through Equals.
 * Providers count by reference, the mapper only by whether its mapping is done, options by value
 * for each option name, and schema mapping by the set of target names under each source key.
 */
using System.Linq;
using Devart.Shell;

namespace Devart.SytaTor.Compare.Wizards
{
	/// <summary>
	/// What a schema comparison wizard has set, kept to tell later whether the user changed it: the sides, a copy of
	/// the options, the mapping once made and the schema mapping.
	/// </summary>
	public class SchemaComparisonWizardMemento
	{
		public SchemaComparisonWizardMemento(IIocContainer container)
		{
			Container = container;
		}

		public IIocContainer Container { get; }

		public IMetadataProvider SourceProvider { get; set; }

		public IMetadataProvider TargetProvider { get; set; }

		public IOptionGroup Options { get; set; }

		public IComparisonObjectMapper Mapper { get; set; }

		public ISchemaMappingData SchemaMapping { get; set; }

		public override bool Equals(object obj)
		{
			SchemaComparisonWizardMemento other = obj as SchemaComparisonWizardMemento;
			return other != null && other.SourceProvider == SourceProvider && other.TargetProvider == TargetProvider
				&& OptionsEqual(Options, other.Options) && (Mapper?.MappingDone ?? false) == (other.Mapper?.MappingDone ?? false)
				&& SchemaMappingEqual(SchemaMapping, other.SchemaMapping);
		}

		public override int GetHashCode()
		{
			// Only the providers feed the hash, which stays consistent with Equals because equal
			// mementos hold the same provider references.
			return (SourceProvider?.GetHashCode() ?? 0) ^ (TargetProvider?.GetHashCode() ?? 0);
		}

		private static bool OptionsEqual(IOptionGroup first, IOptionGroup second)
		{
			if (first == null || second == null)
				return first == second;
			// The check runs one way only: an option that the second group has and the first lacks
			// is never looked at.
			return first.OptionNames.All(name => second.IsOptionSupported(name) && Equals(first.GetValue(name), second.GetValue(name)));
		}

		private static bool SchemaMappingEqual(ISchemaMappingData first, ISchemaMappingData second)
		{
			if (first == null || second == null)
				return first == second;
			// Target names are sorted before comparing, so their order does not matter, while
			// duplicates and letter case do.
			return first.SchemasMap.Count == second.SchemasMap.Count && first.SchemasMap.All(pair => second.SchemasMap.TryGetValue(pair.Key, out var targets)
				&& targets.Select(t => t.TargetSchema).OrderBy(t => t).SequenceEqual(pair.Value.Select(t => t.TargetSchema).OrderBy(t => t)));
		}
	}
}
