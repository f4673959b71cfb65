using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Devart.Shell;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.MySql
{
	/// <summary>
	/// The MySQL generators known to the program: each class of this assembly in a MySQL generators namespace
	/// with a Guid and [DgGeneratedType]. A column's generator is the one a project names by Guid, else the one of
	/// highest DgMatchPattern priority whose type name and table/column patterns match.
	/// </summary>
	internal class MySqlDataGeneratorRegistrator
	{
		private readonly List<Type> generators;

		public MySqlDataGeneratorRegistrator()
		{
			generators = typeof(MySqlDataGeneratorRegistrator).Assembly.GetTypes()
				.Where(t => !t.IsAbstract && t.Namespace != null && t.Namespace.StartsWith("Devart.SytaTor.DataGeneration", StringComparison.Ordinal)
					&& t.GetCustomAttribute<DgRegisterIgnoreAttribute>() == null
					&& t.GetCustomAttribute<GuidAttribute>() != null
					&& DescribingType(t) != null
					&& GetNextMethod(t) != null)
				.ToList();
		}

		public IEnumerable<Type> Generators
		{
			get { return generators; }
		}

		public Type FindGenerator(Guid id)
		{
			return generators.FirstOrDefault(t => new Guid(t.GetCustomAttribute<GuidAttribute>().Value) == id);
		}

		/// <summary>
		/// The generator of highest priority for the column (of the kind when one is given, such as the table-values
		/// generator for a foreign-key column); null when no generator makes its type.
		/// </summary>
		public Type FindGenerator(string tableName, DgColumn column, Type kind = null)
		{
			string typeName = column.DataType.Name;
			// Unsigned types are named with a "u" in front (uint, udecimal...).
			if (column.DataType.Unsigned && generators.Any(t => GeneratesType(t, "u" + typeName)))
				typeName = "u" + typeName;
			Type best = null;
			int bestPriority = int.MinValue;
			foreach (Type type in generators.Where(t => GeneratesType(t, typeName) && (kind == null || kind.IsAssignableFrom(t))))
			{
				foreach (DgMatchPatternAttribute pattern in DescribingType(type).GetCustomAttributes<DgMatchPatternAttribute>())
				{
					if (pattern.Priority > bestPriority && IsMatch(pattern.Table, tableName) && IsMatch(pattern.Column, column.Name))
					{
						best = type;
						bestPriority = pattern.Priority;
					}
				}
			}
			return best;
		}

		/// <summary>
		/// The generator's options for the column: given ones get the column, else new ones of its DgOptionsType.
		/// </summary>
		public IGeneratorOptions CreateOptions(Type generatorType, DgColumn column, DgSettings settings, IGeneratorOptions options)
		{
			if (options != null)
			{
				int seed = options.Seed;
				int nulls = options.NullsPercentage;
				bool unique = options.IsUnique;
				options.Assign(column, settings);
				// The project's own values stay: Assign only adds the column.
				options.Seed = seed;
				options.NullsPercentage = column.IsNullable ? nulls : 0;
				options.IsUnique = unique || column.IsUnique || column.IsAutoIncrement;
				return options;
			}
			DgOptionsTypeAttribute optionsType = null;
			for (Type type = generatorType; type != null && optionsType == null; type = type.BaseType)
				optionsType = type.GetCustomAttribute<DgOptionsTypeAttribute>();
			if (optionsType == null)
				throw new InvalidOperationException(string.Format("The generator {0} has no options type.", generatorType.Name));
			Type optionsClass = optionsType.OptionsType;
			if (optionsClass.GetConstructor(new[] { typeof(DgColumn), typeof(DgSettings) }) != null)
				return (IGeneratorOptions)Activator.CreateInstance(optionsClass, column, settings);
			IGeneratorOptions created = optionsClass.GetConstructor(new[] { typeof(IIocContainer), typeof(DgColumn) }) != null
				? (IGeneratorOptions)Activator.CreateInstance(optionsClass, ServiceManager.GetContainer(), null)
				: (IGeneratorOptions)Activator.CreateInstance(optionsClass);
			created.Assign(column, settings);
			return created;
		}

		public object CreateGenerator(Type generatorType, IGeneratorOptions options)
		{
			return Activator.CreateInstance(generatorType, options);
		}

		/// <summary>
		/// The next value of a generator made by CreateGenerator.
		/// </summary>
		public static object Next(object generator, IDgContext context)
		{
			return GetNextMethod(generator.GetType()).Invoke(generator, new object[] { context });
		}

		private static MethodInfo GetNextMethod(Type type)
		{
			return type.GetMethod("Next", new[] { typeof(IDgContext) });
		}

		/// <summary>
		/// The generator's own class, or the nearest base, that names the generated types: a provider's generator
		/// without [DgGeneratedType] generates its general base generator's types by its patterns.
		/// </summary>
		private static Type DescribingType(Type type)
		{
			for (; type != null; type = type.BaseType)
			{
				if (type.GetCustomAttributes<DgGeneratedTypeAttribute>().Any())
					return type;
			}
			return null;
		}

		private static bool GeneratesType(Type type, string typeName)
		{
			return DescribingType(type).GetCustomAttributes<DgGeneratedTypeAttribute>().Any(a => string.Equals(a.TypeName, typeName, StringComparison.OrdinalIgnoreCase));
		}

		private static bool IsMatch(string pattern, string name)
		{
			return string.IsNullOrEmpty(pattern) || Regex.IsMatch(name ?? string.Empty, "^(?:" + pattern + ")$", RegexOptions.IgnoreCase);
		}
	}
}
