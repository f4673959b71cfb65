using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// DDL that makes the target's schema like the source's: target-only objects are dropped first
	/// (triggers and views before the tables they stand on), then source-only objects are created and
	/// changed ones altered, tables before the views, routines, triggers and events that use them.
	/// </summary>
	public class SchemaSynchronization : DatabaseSynchronization<SchemaComparisonObject>, ISchemaSynchronization
	{
		private static readonly string[] CreateOrder = { "Table", "View", "Function", "Procedure", "Trigger", "Event" };

		public SchemaSynchronization(IDmlGenerator generator)
			: base(generator)
		{
		}

		protected override IOptionGroup CreateDefaultOptions()
		{
			return new SchemaComparisonOptions();
		}

		protected override IList<string> GetStatements()
		{
			return GetStatements(ComparisonObjects.Where(o => o.IncludeInScript && !o.ExcludedByFilter).ToList());
		}

		/// <summary>
		/// Writes the statements for the objects given (the preview of a selection), under the options given.
		/// </summary>
		public void WriteUpdateScript(TextWriter writer, IList<IComparisonObject> objects, IOptionGroup options)
		{
			IOptionGroup saved = Options;
			Options = options ?? saved;
			try
			{
				List<SchemaComparisonObject> selected = (objects ?? new List<IComparisonObject>()).OfType<SchemaComparisonObject>().Where(o => o.State != ComparisonState.Equal).ToList();
				writer.Write(Generator.FormatScript(GetStatements(selected)));
			}
			finally
			{
				Options = saved;
			}
		}

		/// <summary>
		/// The object's name in the target, with the target's schema.
		/// </summary>
		public string GetTargetObjectFullName(SchemaComparisonObject obj)
		{
			string schema = TargetProvider?.SchemaName;
			return string.IsNullOrEmpty(schema) ? Generator.QuoteIdentifier(obj.Name) : Generator.QuoteIdentifier(schema) + "." + Generator.QuoteIdentifier(obj.Name);
		}

		private IList<string> GetStatements(List<SchemaComparisonObject> included)
		{
			bool dropTargetOnly = GetOption("DropTargetOnlyObjects", true);
			List<string> statements = new List<string>();
			foreach (SchemaComparisonObject obj in included.Where(o => o.State == ComparisonState.Target && dropTargetOnly).OrderByDescending(o => Rank(o.ObjectType)))
				statements.AddRange(Generator.GetDropStatements(obj.Target));
			foreach (SchemaComparisonObject obj in DependenciesFirst(included.Where(o => o.State != ComparisonState.Target).OrderBy(o => Rank(o.ObjectType)).ToList()))
			{
				if (obj.State == ComparisonState.Source)
					statements.AddRange(Generator.GetCreateStatements(obj.Source));
				else
					statements.AddRange(Generator.GetAlterStatements(obj.Source, obj.Target, obj.GetRenamedColumns()));
			}
			return statements;
		}

		/// <summary>
		/// Keeps the kind order, but moves an object after the objects other than tables whose quoted names
		/// its definition holds (a view on another view or on a function, a routine calling another), where
		/// that makes no cycle.
		/// </summary>
		private List<SchemaComparisonObject> DependenciesFirst(List<SchemaComparisonObject> objects)
		{
			List<SchemaComparisonObject> ordered = new List<SchemaComparisonObject>();
			HashSet<SchemaComparisonObject> visiting = new HashSet<SchemaComparisonObject>();
			Action<SchemaComparisonObject> visit = null;
			visit = obj =>
			{
				if (ordered.Contains(obj) || !visiting.Add(obj))
					return;
				if (obj.ObjectType != "Table")
				{
					foreach (SchemaComparisonObject needed in objects.Where(o => o != obj && o.ObjectType != "Table" && obj.SourceText.IndexOf(Generator.QuoteIdentifier(o.Name), StringComparison.OrdinalIgnoreCase) >= 0))
						visit(needed);
				}
				ordered.Add(obj);
			};
			foreach (SchemaComparisonObject obj in objects)
				visit(obj);
			return ordered;
		}

		/// <summary>
		/// Writes the file of each taken object of the source, in the options' scripts folder structure, and deletes the file
		/// of each taken object only the target has; the files of a kind the structure leaves out (Include off) stay as they are.
		/// </summary>
		protected override void UpdateFolder(IScriptFolderMetadataProvider folder)
		{
			// The files are laid out as the comparison's options say.
			if (folder is MetadataProviders.ScriptFolderMetadataProvider provider && (Options as ComparisonOptionsContainer)?.ComparisonOptions is ISchemaComparisonOptions options)
				provider.Structure = options.ScriptsFolderStructureOptions.GetValue<ScriptFolderEntriesDataModel>("ScriptsFolderStructure");
			ScriptFolderEntriesDataModel structure = (folder as MetadataProviders.ScriptFolderMetadataProvider)?.Structure;
			foreach (SchemaComparisonObject obj in ComparisonObjects.Where(o => o.IncludeInScript && structure?.FirstOrDefault(e => e.Type == o.ObjectType)?.Include != false))
			{
				if (obj.State == ComparisonState.Target)
					folder.DeleteObject(obj.Target);
				else
				{
					if (obj.Target != null)
						folder.DeleteObject(obj.Target);
					folder.WriteObject(obj.Source);
				}
			}
		}

		private static int Rank(string objectType)
		{
			int index = Array.IndexOf(CreateOrder, objectType);
			return index < 0 ? CreateOrder.Length : index;
		}

		public void UpdateAdditionalDependencies()
		{
			List<SchemaComparisonObject> objects = ComparisonObjects.ToList();
			bool added;
			do
			{
				added = false;
				foreach (SchemaComparisonObject obj in objects.Where(o => o.IncludeInScript && o.Source != null).ToList())
				{
					foreach (SchemaComparisonObject needed in objects.Where(o => !o.IncludeInScript && o.State == ComparisonState.Source && o != obj))
					{
						if (Names(obj.SourceText, needed.Name))
						{
							needed.IncludeInScript = true;
							needed.IncludedAsDependency = true;
							added = true;
						}
					}
				}
			}
			while (added);
		}

		/// <summary>
		/// Whether a definition names the object, quoted or not (a routine's, trigger's or event's text names its tables as written).
		/// </summary>
		private static bool Names(string text, string name)
		{
			return Regex.IsMatch(text, @"(?<![\w$])" + Regex.Escape(name) + @"(?![\w$])", RegexOptions.IgnoreCase);
		}

		public List<ISchemaComparisonObject> GetAdditionalDependencies()
		{
			return ComparisonObjects.Where(o => o.IncludedAsDependency && o.IncludeInScript).Cast<ISchemaComparisonObject>().ToList();
		}

		/// <summary>
		/// How the script reaches its destination, as the document chose it before the run.
		/// </summary>
		public ISchemaSynchronizationStrategy SynchronizationStrategy
		{
			get { return synchronizationStrategy; }
			set
			{
				synchronizationStrategy = value;
				if (value?.ErrorProvider != null)
					ErrorProvider = value.ErrorProvider;
			}
		}

		private ISchemaSynchronizationStrategy synchronizationStrategy;

		/// <summary>
		/// Forgets what the last run worked out: the objects taken in as dependencies and the
		/// warnings.
		/// </summary>
		public void ClearContext()
		{
			foreach (SchemaComparisonObject obj in ComparisonObjects.Where(o => o.IncludedAsDependency))
			{
				obj.IncludedAsDependency = false;
				obj.IncludeInScript = false;
			}
			Warnings.Clear();
		}

		/// <summary>
		/// Works out the objects the run takes: the included ones and those they need.
		/// </summary>
		public void GetSyncActions()
		{
			UpdateAdditionalDependencies();
		}

		/// <summary>
		/// Whether the user may leave the object out: only an object taken in as a dependency.
		/// </summary>
		public bool IsDependencyCheckEnable(SchemaComparisonObject comparisonObject)
		{
			return comparisonObject.IncludedAsDependency;
		}

		/// <summary>
		/// Why the object was taken in: each taken object whose definition names it, with what it depends on.
		/// </summary>
		public IDictionary<IDbObject, DependencyInfo> GetDependencyReasons(SchemaComparisonObject comparisonObject)
		{
			Dictionary<IDbObject, DependencyInfo> reasons = new Dictionary<IDbObject, DependencyInfo>();
			IDbObject needed = comparisonObject.Source as IDbObject;
			if (needed == null)
				return reasons;
			foreach (SchemaComparisonObject obj in ComparisonObjects.Where(o => o != comparisonObject && o.IncludeInScript && o.Source is IDbObject))
			{
				if (Names(obj.SourceText, comparisonObject.Name))
				{
					IDbObject dependent = (IDbObject)obj.Source;
					reasons[dependent] = new DependencyInfo(needed) { DbObject = dependent };
				}
			}
			return reasons;
		}

		/// <summary>
		/// The wizard's pages take a synchronization's options as a comparison part and a synchronization part; the
		/// schema options are one group that holds both, so it stands for both parts.
		/// </summary>
		protected override IOptionGroup PrepareOptions(IOptionGroup options)
		{
			return options is ComparisonOptionsContainer ? options : new ComparisonOptionsContainer(options, options);
		}
	}
}
