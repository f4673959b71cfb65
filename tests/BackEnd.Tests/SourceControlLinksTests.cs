/*
 * Tests that a link between a database and a version-control working folder survives being written
 * to an XML links file and read back. Each test runs inside a StudioHost session, builds its link
 * through NewLink, serializes it to a uniquely named temp file and deletes that file in finally.
 * The first test checks that the password never reaches the file, yet deserializing rebuilds the
 * removed connection with the password intact. The second rewrites the file into the version 1
 * layout and checks that its static-data list is read back as quoted names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.SourceControl;
using Devart.SytaTor.VersionControl;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The links file of source control: links written and read back with their connection (the
	/// password protected), repository and static data, and the older static-data list read into
	/// validated names.
	/// </summary>
	public class SourceControlLinksTests
	{
		/// <summary>
		/// The tests look for this password twice: it must be absent from the written file and
		/// present in the rebuilt connection.
		/// </summary>
		private const string ConnectionString = "Server=127.0.0.1;Port=3399;User Id=linker;Password=s3cret-pw;Database=shop";

		private static DatabaseToVersionControlLink NewLink(string folder)
		{
			// Creating the connection registers it with the service, and the link keeps only its
			// model (set below). That is why the first test can later find and remove it by that
			// model.
			IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
			DatabaseToVersionControlLink link = new DatabaseToVersionControlLink
			{
				Database = "shop",
				RepositoryInfo = RepositoryInfo.CreateWorkingFolder(folder),
				WorkflowType = DatabaseDevelopmentModelType.Dedicated,
				LinkedData = new List<string> { "countries", "`order items`" },
			};
			link.SetConnectionModel(connection.ConnectionSupport.DataConnectionModel);
			return link;
		}

		[Fact]
		public void LinksFileRoundTripsTheLinkAndProtectsThePassword()
		{
			StudioHost.Run("Ent", shell =>
			{
				// The GUID keeps concurrent runs from sharing a file, and finally deletes it even
				// when an assertion fails.
				string file = Path.Combine(Path.GetTempPath(), "backend-links-" + Guid.NewGuid().ToString("N") + ".xml");
				try
				{
					DatabaseToVersionControlLink link = NewLink(Path.Combine(Path.GetTempPath(), "repo"));
					LinkListSerializationModel.Serialize(new IDatabaseToVersionControlLink[] { link }, file);
					Assert.DoesNotContain("s3cret-pw", File.ReadAllText(file));
					// Read back in a run without the connection: it is made again from the file.
					IDataConnectionService connections = ServiceManager.GetService<IDataConnectionService>();
					// Removing the live connection makes deserialization rebuild it from the file,
					// so the password check at the end proves it was stored.
					connections.RemoveConnection(connections.FindConnection(link.ConnectionModel, null));

					IDatabaseToVersionControlLink read = Assert.Single(LinkListSerializationModel.DeserializeDatabaseLinks(file));
					Assert.Equal(link.Id, read.Id);
					Assert.Equal("shop", read.Database);
					Assert.Equal(DatabaseDevelopmentModelType.Dedicated, read.WorkflowType);
					Assert.Equal(VersionControlType.WorkingFolder, read.RepositoryInfo.VersionControl);
					Assert.Equal(link.SourceFolderPath, read.SourceFolderPath);
					Assert.Equal(new[] { "countries", "`order items`" }, read.LinkedData);
					Assert.Equal(link.ConnectionModel.Id, read.ConnectionModel.Id);
					Assert.Equal(Devart.SytaTor.Constants.MySqlProviderId, read.ConnectionModel.Provider);
					Assert.Contains("s3cret-pw", connections.FindConnection(read.ConnectionModel, null).ConnectionSupport.ConnectionString);
				}
				finally
				{
					File.Delete(file);
				}
			});
		}

		[Fact]
		public void OlderLinksKeepTheirStaticDataAsValidatedNames()
		{
			StudioHost.Run("Ent", shell =>
			{
				string file = Path.Combine(Path.GetTempPath(), "backend-links-" + Guid.NewGuid().ToString("N") + ".xml");
				try
				{
					LinkListSerializationModel.Serialize(new IDatabaseToVersionControlLink[] { NewLink(Path.GetTempPath()) }, file);
					// A version 1 file keeps its tables in StaticDataLinks, as written, not yet validated.
					string text = File.ReadAllText(file);
					// The LinkedData element is cut from its opening tag through the end of its
					// closing tag. The version is then relabelled from 2 to 1, and a
					// StaticDataLinks list is inserted with the space-containing name unquoted.
					int start = text.IndexOf("<LinkedData", StringComparison.Ordinal);
					int end = text.IndexOf("</LinkedData>", StringComparison.Ordinal) + "</LinkedData>".Length;
					text = text.Remove(start, end - start).Replace("<Version>2</Version>", "<Version>1</Version><StaticDataLinks><StaticDataLink>countries</StaticDataLink><StaticDataLink>order items</StaticDataLink></StaticDataLinks>");
					File.WriteAllText(file, text);

					IDatabaseToVersionControlLink read = Assert.Single(LinkListSerializationModel.DeserializeDatabaseLinks(file));
					// The unquoted "order items" comes back backquoted, the same as version 2
					// writes it, so older names pass through validation.
					Assert.Equal(new[] { "countries", "`order items`" }, read.LinkedData);
				}
				finally
				{
					File.Delete(file);
				}
			});
		}
	}
}
