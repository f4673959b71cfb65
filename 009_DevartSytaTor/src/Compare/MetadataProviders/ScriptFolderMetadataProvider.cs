using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Devart.Shell;

namespace Devart.SytaTor.Compare.MetadataProviders
{
	/// <summary>
	/// Reads every .sql file under the folder (a missing folder is an empty one) and takes each
	/// statement that creates an object; writes an object to the file its Structure gives ("&lt;Kind&gt;s\&lt;name&gt;.sql" by
	/// default), ahead of the other statements a file there holds. How statements
	/// are split, and which object a statement makes, the server type says.
	/// </summary>
	public abstract partial class ScriptFolderMetadataProvider : IScriptFolderMetadataProvider
	{
		private readonly Dictionary<string, string> files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		private string schemaName;

		protected ScriptFolderMetadataProvider(IIocContainer container)
		{
			Container = container;
		}

		protected IIocContainer Container { get; }

		public StorageTypes Type
		{
			get { return StorageTypes.ScriptsFolder; }
		}

		public string FolderPath { get; set; }

		/// <summary>
		/// The layout the objects are written in (option "ScriptsFolderStructure"): each kind's subfolder and file name; without
		/// it, or for a kind it lacks, "&lt;Kind&gt;s\&lt;name&gt;.sql".
		/// </summary>
		public ScriptFolderEntriesDataModel Structure { get; set; }

		/// <summary>
		/// The schema the folder's scripts stand for: the one given (the database the folder is written from), else the
		/// folder's own name, so that a folder compared with a database has a schema to name.
		/// </summary>
		public string SchemaName
		{
			get { return schemaName ?? (string.IsNullOrEmpty(FolderPath) ? null : Path.GetFileName(FolderPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar))); }
			set { schemaName = value; }
		}

		public abstract IServerInformation ServerInformation { get; }

		public abstract void SetServerInformation(IServerInformation serverInformation);

		public bool IsOpen { get; private set; }

		public void Open()
		{
			if (string.IsNullOrEmpty(FolderPath))
				throw new InvalidOperationException("The scripts folder is not named.");
			IsOpen = true;
		}

		public void Close()
		{
			IsOpen = false;
		}

		public IList<SchemaObjectDefinition> GetObjects()
		{
			Open();
			files.Clear();
			List<SchemaObjectDefinition> objects = new List<SchemaObjectDefinition>();
			if (!Directory.Exists(FolderPath))
				return objects;
			foreach (string file in Directory.GetFiles(FolderPath, "*.sql", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
			{
				foreach (string statement in SplitStatements(File.ReadAllText(file)))
				{
					SchemaObjectDefinition definition = ReadStatement(statement);
					if (definition == null)
						continue;
					objects.Add(definition);
					files[Key(definition)] = file;
				}
			}
			return objects;
		}

		public void WriteObject(SchemaObjectDefinition definition)
		{
			Open();
			DeleteObject(definition);
			ScriptFolderEntry entry = Structure?.FirstOrDefault(e => e.Type == definition.ObjectType);
			string file = entry == null ? Path.Combine(FolderPath, definition.ObjectType + "s", SafeFileName(definition.Name) + ".sql")
				: Path.Combine(entry.IncludeSubfolder ? Path.Combine(FolderPath, entry.SubfolderName ?? string.Empty) : FolderPath, entry.FileName.Replace(ScriptFolderEntry.ObjectNameMacro, SafeFileName(definition.Name)) + entry.Extension);
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			IEnumerable<string> others = File.Exists(file) ? SplitStatements(File.ReadAllText(file)) : Enumerable.Empty<string>();
			File.WriteAllText(file, FormatStatements(new[] { definition.Text }.Concat(others)), new UTF8Encoding(false));
			files[Key(definition)] = file;
		}

		public void DeleteObject(SchemaObjectDefinition definition)
		{
			if (!files.TryGetValue(Key(definition), out string file))
				return;
			files.Remove(Key(definition));
			if (!File.Exists(file))
				return;
			List<string> others = SplitStatements(File.ReadAllText(file)).Where(s => !IsStatementOf(s, definition)).ToList();
			if (others.Count == 0)
				File.Delete(file);
			else
				File.WriteAllText(file, FormatStatements(others), new UTF8Encoding(false));
		}

		private bool IsStatementOf(string statement, SchemaObjectDefinition definition)
		{
			SchemaObjectDefinition read = ReadStatement(statement);
			return read != null && Key(read) == Key(definition);
		}

		private static string Key(SchemaObjectDefinition definition)
		{
			return definition.ObjectType + "\u0001" + definition.Name;
		}

		private static string SafeFileName(string name)
		{
			return string.Concat(name.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c));
		}

		/// <summary>
		/// The statements of a script, without their delimiters.
		/// </summary>
		protected abstract IList<string> SplitStatements(string script);

		/// <summary>
		/// The object a statement creates, or null for any other statement.
		/// </summary>
		protected abstract SchemaObjectDefinition ReadStatement(string statement);

		protected abstract string FormatStatements(IEnumerable<string> statements);
	}
}
