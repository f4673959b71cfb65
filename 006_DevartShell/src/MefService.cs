/*
 * Finds the classes of one assembly that export a given contract type and returns each with its
 * export metadata. The MEF catalog of that assembly is built on the first query and reused after
 * that. Each match reports its class's assembly-qualified name and converts its metadata values to
 * the type the caller asks for.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.ComponentModel.Composition.ReflectionModel;
using System.Linq;
using System.Reflection;

namespace Devart.Shell
{
	/// <summary>
	/// The exports of the program's assembly, read with MEF's attributed model: [Export] classes and the metadata of their
	/// metadata attributes.
	/// </summary>
	public class MefService : IMefService
	{
		private readonly Lazy<ComposablePartCatalog> catalog;

		public MefService ()
			: this(typeof(MefService).Assembly)
		{
		}

		internal MefService (Assembly assembly)
		{
			// The assembly is not scanned until the first GetExports call; every later call reuses
			// the same catalog.
			catalog = new Lazy<ComposablePartCatalog>(() => new AssemblyCatalog(assembly));
		}

		public IEnumerable<IExportDefinition> GetExports<T> ()
		{
			// The name comes from the attributed model, so it equals the contract that
			// [Export(typeof(T))] declares; the list is built once here, not on each enumeration.
			string contractName = AttributedModelServices.GetContractName(typeof(T));
			return catalog.Value.Parts
				.SelectMany(part => part.ExportDefinitions
					.Where(export => export.ContractName == contractName)
					.Select(export => (IExportDefinition)new ExportDefinitionInfo(ReflectionModelServices.GetPartType(part).Value, export.Metadata)))
				.ToList();
		}

		private sealed class ExportDefinitionInfo : IExportDefinition
		{
			private readonly Type type;
			private readonly IDictionary<string, object> metadata;

			public ExportDefinitionInfo (Type type, IDictionary<string, object> metadata)
			{
				this.type = type;
				this.metadata = metadata;
			}

			public string Type
			{
				get { return type.AssemblyQualifiedName; }
			}

			public T GetProperty<T> (string name)
			{
				// A missing key and a null value both give default(T), such as null for string or
				// 0 for int.
				if (!metadata.TryGetValue(name, out object value) || value == null)
					return default(T);
				// A Type asked for as a string gives its assembly-qualified name; any other value
				// goes through Convert.ChangeType with the invariant culture, so int 3 becomes
				// "3", and a value that can't be converted throws.
				if (value is Type typeValue && typeof(T) == typeof(string))
					return (T)(object)typeValue.AssemblyQualifiedName;
				return (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
			}
		}
	}
}
