using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Devart.SytaTor.Compare;

namespace Devart.SytaTor.SourceControl
{
	/// <summary>
	/// A link's working copy as a comparison side: the objects of the scripts in its folder layout
	/// (ScriptFolderUtils). A table's next AUTO_INCREMENT value makes no difference, as on the
	/// database side; a folder not made yet holds no objects.
	/// </summary>
	internal class WorkingFolderMetadataProvider : IMetadataProvider
	{
		private static readonly Regex AutoIncrement = new Regex(@"\s+AUTO_INCREMENT=\d+", RegexOptions.IgnoreCase);

		public WorkingFolderMetadataProvider(string folder, string schemaName, IServerInformation serverInformation)
		{
			Folder = folder;
			SchemaName = schemaName;
			ServerInformation = serverInformation;
		}

		public string Folder { get; }

		public StorageTypes Type
		{
			get { return StorageTypes.ScriptsFolder; }
		}

		public string SchemaName { get; }

		public IServerInformation ServerInformation { get; }

		public bool IsOpen
		{
			get { return true; }
		}

		public void Open()
		{
		}

		public void Close()
		{
		}

		public IList<SchemaObjectDefinition> GetObjects()
		{
			List<SchemaObjectDefinition> objects = new List<SchemaObjectDefinition>();
			if (!Directory.Exists(Folder))
				return objects;
			foreach (string objectType in ScriptFolderUtils.ObjectTypes)
			{
				string directory = Path.Combine(Folder, ScriptFolderUtils.GetObjectFolderName(objectType));
				if (!Directory.Exists(directory))
					continue;
				List<string> files = new List<string>(Directory.GetFiles(directory, ScriptFolderUtils.ScriptFolderFilter));
				files.Sort(System.StringComparer.Ordinal);
				foreach (string file in files)
				{
					string text = ScriptFolderUtils.ReadScriptStatement(File.ReadAllText(file));
					string definition = objectType == "Table" ? AutoIncrement.Replace(text, string.Empty) : text;
					objects.Add(new SchemaObjectDefinition(objectType, ScriptFolderUtils.UnescapeFileName(Path.GetFileNameWithoutExtension(file)), text, definition.Trim()));
				}
			}
			return objects;
		}
	}
}
