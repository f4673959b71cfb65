/*
 * Opening checks only that the project file exists; objects are then read through
 * WorkingFolderMetadataProvider on that file's folder. The schema name is the file name without
 * its extension, so a project file Sales.proj names the side Sales.
 */
using System.Collections.Generic;
using System.IO;
using Devart.SytaTor.SourceControl;

namespace Devart.SytaTor.Compare.MetadataProviders
{
	/// <summary>
	/// A database project as a comparison side: the scripts in the project's folder, in the scripts folder layout.
	/// </summary>
	public class ProjectMetadataProvider : IMetadataProvider
	{
		public ProjectMetadataProvider(IDbProject project)
		{
			Project = project;
		}

		public IDbProject Project { get; }

		public StorageTypes Type
		{
			get { return StorageTypes.Project; }
		}

		public string SchemaName
		{
			get { return Path.GetFileNameWithoutExtension(Project.ProjectPath); }
		}

		public IServerInformation ServerInformation
		{
			get { return null; }
		}

		public bool IsOpen { get; private set; }

		public void Open()
		{
			// GetObjects calls Open on every read, so a project file deleted after opening fails
			// with FileNotFoundException on the next read.
			if (!File.Exists(Project.ProjectPath))
				throw new FileNotFoundException("The project file is missing.", Project.ProjectPath);
			IsOpen = true;
		}

		public void Close()
		{
			IsOpen = false;
		}

		public IList<SchemaObjectDefinition> GetObjects()
		{
			Open();
			return new WorkingFolderMetadataProvider(Path.GetDirectoryName(Project.ProjectPath), SchemaName, null).GetObjects();
		}
	}
}
