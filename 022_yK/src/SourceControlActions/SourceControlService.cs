using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using Devart.SytaTor;
using Devart.SytaTor.SourceControl;
using Devart.SytaTor.VersionControl;
using Devart.ComponentModel;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Common.Utils;
using Wintellect.PowerCollections;

namespace SourceControlActions;

internal class SourceControlService : ISourceControlService
{
	private List<DatabaseToVersionControlLink> linksPendingRemoval;

	private readonly List<IDatabaseToVersionControlLink> links = new List<IDatabaseToVersionControlLink>();

	private readonly LinkTracker linkTracker;

	private readonly IDictionary<string, string> linksFilePaths;

	private NotifyCollectionChangedEventHandler linksChanged;

	public event NotifyCollectionChangedEventHandler LinksChanged
	{
		add
		{
			// Add and remove retry with CompareExchange until no other thread has changed the
			// handler, so handlers can subscribe concurrently without losing one another.
			NotifyCollectionChangedEventHandler current = linksChanged;
			NotifyCollectionChangedEventHandler previous;
			do
			{
				previous = current;
				NotifyCollectionChangedEventHandler combined = (NotifyCollectionChangedEventHandler)Delegate.Combine(previous, value);
				current = System.Threading.Interlocked.CompareExchange(ref linksChanged, combined, previous);
			}
			while ((object)current != previous);
		}
		remove
		{
			NotifyCollectionChangedEventHandler current = linksChanged;
			NotifyCollectionChangedEventHandler previous;
			do
			{
				previous = current;
				NotifyCollectionChangedEventHandler remaining = (NotifyCollectionChangedEventHandler)Delegate.Remove(previous, value);
				current = System.Threading.Interlocked.CompareExchange(ref linksChanged, remaining, previous);
			}
			while ((object)current != previous);
		}
	}

	public SourceControlService()
	{
		// One links file exists per database provider (the program serves MySQL alone), keyed by
		// provider id. Links must be loaded after this map is built.
		linksFilePaths = new[] { Constants.MySqlProviderId }.ToDictionary((string provider) => provider, (string provider) => Path.Combine(GetSourceControlDirectory(), ServiceManager.GetContainer(provider).Resolve<ILinksFileNameProvider>().LinksFileName));
		LoadLinks();
		if (ServiceManager.Shell.IdeType == IdeType.Standalone)
		{
			linkTracker = new LinkTracker(this);
		}
		ServiceManager.DoWhenServiceCreated<IDataConnectionService>(SubscribeToConnectionService);
	}

	internal static string GetSourceControlDirectory()
	{
		return Path.Combine(ServiceManager.Shell.GetDirectory(ShellDirectoryType.UserData), "SourceControl");
	}

	private static string LinkFolderRoot => (string)ServiceManager.Options.GetValue("SourceControl", "LinkFolderRoot");

	private static string GetLinkOptionsFilePath(Guid linkId)
	{
		return Path.Combine(GetSourceControlDirectory(), linkId.ToString() + ".xml");
	}

	public IEnumerable<IDatabaseToVersionControlLink> GetLinks(string providerId)
	{
		return links.Where((IDatabaseToVersionControlLink l) => l != null && l.ConnectionModel.Provider == providerId);
	}

	public void AddLink(IDatabaseToVersionControlLink link)
	{
		links.Add(link);
		SaveLinks();
		OnLinksChanged(link, NotifyCollectionChangedAction.Add);
	}

	public void RemoveLink(IDatabaseToVersionControlLink target)
	{
		RemoveLinks(new IDatabaseToVersionControlLink[1] { target });
	}

	public IDatabaseToVersionControlLink FindLinkForDbObject(IDbObject obj)
	{
		// The owner chain is followed to its root object, which carries the connection. A link
		// matches on server and on database name, ignoring case: the name of a Database object,
		// otherwise its Owner.
		while (obj.OwnerObject != null)
		{
			obj = obj.OwnerObject;
		}
		IDataConnectionSupport connectionSupport = obj.ConnectionSupport;
		Argument.VerifyNotNull(connectionSupport, "connectionSupport");
		Argument.VerifyNotNull(connectionSupport.DataConnectionModel, "connectionSupport.DataConnectionModel");
		IConnectionModelComparer comparer = ServiceManager.GetContainer(connectionSupport.Provider).Resolve<IConnectionModelComparer>();
		return GetLinks(connectionSupport.Provider).FirstOrDefault((IDatabaseToVersionControlLink link) => { if (comparer.CompareServer(connectionSupport.DataConnectionModel, link.ConnectionModel, null))
				return string.Equals(link.Database, (obj.ObjectType == "Database") ? obj.Name : obj.Owner, StringComparison.InvariantCultureIgnoreCase); return false; });
	}

	public ISourceControlOptions GetLinkOptions(IDatabaseToVersionControlLink link)
	{
		string text = GetLinkOptionsFilePath(link.Id);
		ISourceControlOptions sourceControlOptions = ServiceManager.GetContainer(link.ConnectionModel.Provider).Resolve<ISourceControlOptions>();
		sourceControlOptions.SourceFolderPath = link.SourceFolderPath;
		sourceControlOptions.IncludeDependencies = (bool)ServiceManager.Options.GetValue("SourceControl", "IncludeDependencies");
		if (File.Exists(text))
		{
			ReadLinkOptions(text, sourceControlOptions);
		}
		else
		{
			// A new link gets a random folder under the LinkFolderRoot option with "DF" inside it,
			// for example "Root\abc12345\DF", and is saved at once so later calls reuse the same
			// paths.
			string text2 = Path.Combine(LinkFolderRoot, Path.GetFileNameWithoutExtension(Path.GetRandomFileName()));
			sourceControlOptions.SetValue("LinkFolderPath", text2);
			sourceControlOptions.DatabaseFolderPath = Path.Combine(text2, "DF");
			SaveLinkOptions(link.Id, sourceControlOptions);
		}
		((SourceControlOptionsBase)sourceControlOptions).SetPecrWorkflow(link.WorkflowType == DatabaseDevelopmentModelType.PECR);
		return sourceControlOptions;
	}

	public void SaveLinkOptions(Guid linkId, ISourceControlOptions options)
	{
		string path = GetLinkOptionsFilePath(linkId);
		try
		{
			XmlWriterSettings settings = new XmlWriterSettings
			{
				ConformanceLevel = ConformanceLevel.Auto
			};
			// The declaration is written itself: ReadLinkOptions expects one, and under
			// ConformanceLevel.Auto not every runtime's writer adds it.
			XmlWriter xmlWriter = XmlWriter.Create(path, settings);
			try
			{
				xmlWriter.WriteStartDocument();
				xmlWriter.WriteStartElement("Options");
				options.Save(xmlWriter);
				xmlWriter.WriteEndElement();
			}
			finally
			{
				((IDisposable)xmlWriter)?.Dispose();
			}
		}
		catch (Exception ex)
		{
			Tracer.WriteException(ex);
		}
	}

	internal void EditLink(IDatabaseToVersionControlLink link)
	{
		IRepositoryEditorForm repositoryEditorForm = ServiceManager.Container.Resolve<IRepositoryEditorForm>();
		// The dialog edits a clone, so Cancel leaves the link as it was. Only OK replaces the
		// repository info and saves.
		IRepositoryInfo clone = (IRepositoryInfo)link.RepositoryInfo.Clone();
		repositoryEditorForm.RepositoryInfo = clone;
		if (repositoryEditorForm.ShowDialog() != DialogResult.OK)
		{
			return;
		}
		((DatabaseToVersionControlLink)link).RepositoryInfo = clone;
		SaveLinks();
		OnLinksChanged(link, NotifyCollectionChangedAction.Replace);
		ServiceManager.Events.GetEvent<LinkChangedEvent>().Publish(new EventArgs<IDatabaseToVersionControlLink>(link));
	}

	private List<IDocument> GetLinkedDocuments(ICollection<IDatabaseToVersionControlLink> links)
	{
		List<IDocument> list = new List<IDocument>();
		foreach (IDocument document in ServiceManager.Documents)
		{
			if (document is SourceControlDocument sourceControlDocument)
			{
				if (links.Contains(sourceControlDocument.GetModel().Link))
				{
					list.Add(sourceControlDocument);
				}
			}
#if SOURCE_CONTROL_HISTORY // HistoryDocument is not in the build yet (its HistoryView base is defined nowhere)
			else if (document is HistoryDocument historyDocument && links.Contains(historyDocument.Link))
			{
				list.Add(historyDocument);
			}
#endif
		}
		return list;
	}

	/// <summary>
	/// Each provider file is rewritten in full, including an empty list for providers that have no
	/// links.
	/// </summary>
	internal void SaveLinks()
	{
		if (!Directory.Exists(GetSourceControlDirectory()))
		{
			Directory.CreateDirectory(GetSourceControlDirectory());
		}
		foreach (KeyValuePair<string, string> item in linksFilePaths)
		{
			LinkListSerializationModel.Serialize(links.Where((IDatabaseToVersionControlLink l) => l.ConnectionModel.Provider == item.Key), item.Value);
		}
	}

	private void LoadLinks()
	{
		foreach (KeyValuePair<string, string> item in linksFilePaths)
		{
			LoadLinksFromFile(item.Value);
		}
		// A legacy links file in the roaming folder is loaded once, saved into the per-provider
		// files, then deleted, and the per-link option files next to it are moved. IO and access
		// errors are ignored, so the move is tried again on a later start only if the legacy file
		// still exists.
		string text = Path.Combine(ServiceManager.Shell.GetDirectory(ShellDirectoryType.PerUserRoaming), "SourceControl");
		string text2 = Path.Combine(text, "sclinks.xml");
		if (!File.Exists(text2))
		{
			return;
		}
		LoadLinksFromFile(text2);
		SaveLinks();
		try
		{
			File.Delete(text2);
			string[] files = Directory.GetFiles(text, "*.xml");
			foreach (string path in files)
			{
				FileInfo fileInfo = new FileInfo(path);
				fileInfo.MoveTo(Path.Combine(GetSourceControlDirectory(), fileInfo.Name));
			}
		}
		catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
		{
		}
	}

	private void LoadLinksFromFile(string fileName)
	{
		try
		{
			if (File.Exists(fileName))
			{
				links.AddRange(LinkListSerializationModel.DeserializeDatabaseLinks(fileName));
			}
		}
		catch (Exception ex)
		{
			Tracer.WriteException(ex);
		}
	}

	private void RemoveLinks(IList<IDatabaseToVersionControlLink> removingLinks)
	{
		// Sorting keys in descending order lets links be removed by index from the end first, so
		// each RemoveAt leaves the indices still queued pointing at the same items. A duplicate
		// entry in the input has the same index and is rejected by Add.
		OrderedDictionary<int, IDatabaseToVersionControlLink> linksByIndex = new OrderedDictionary<int, IDatabaseToVersionControlLink>((int s, int b) => b - s);
		foreach (IDatabaseToVersionControlLink removingLink in removingLinks)
		{
			int index = links.IndexOf(removingLink);
			if (index >= 0)
			{
				linksByIndex.Add(index, removingLink);
			}
		}
		if (linksByIndex.Count == 0)
		{
			return;
		}
		// Removal runs before SaveLinks and before notification, so handlers see a list that no
		// longer holds these links.
		foreach (KeyValuePair<int, IDatabaseToVersionControlLink> item in linksByIndex)
		{
			links.RemoveAt(item.Key);
		}
		SaveLinks();
		// Each Remove event carries the index the link had before any removal, visited from
		// highest to lowest.
		foreach (KeyValuePair<int, IDatabaseToVersionControlLink> item2 in linksByIndex)
		{
			OnLinksChanged(item2.Value, NotifyCollectionChangedAction.Remove, item2.Key);
		}
		// CleanupLinkData is async void and is not awaited, so documents are closed while client
		// shutdown and folder deletion may still be pending, and its exceptions are not caught
		// here.
		CleanupLinkData(linksByIndex.Values);
		ServiceManager.Documents.CloseDocuments(GetLinkedDocuments(linksByIndex.Values), SaveOptions.NoSave);
	}

	private async void CleanupLinkData(ICollection<IDatabaseToVersionControlLink> links)
	{
		foreach (IDatabaseToVersionControlLink item in links)
		{
			IVersionControlClientManager clientManager = ServiceManager.GetContainer(item.ConnectionModel.Provider).Resolve<IVersionControlClientManager>();
			// GetLinkOptions creates and saves a fresh options file when none exists, so the paths
			// read below are always set, and a file may be written here just before it is deleted.
			ISourceControlOptions options = GetLinkOptions(item);
			// Clients are closed before any folder deletion is queued, so files they hold are not
			// in use when deletion starts.
			await clientManager.CloseClientsAsync(item.RepositoryInfo);
			// For Vault, TFS and TFSVC the source folder is kept, and for any type it is skipped
			// when it no longer exists. Only a folder the link wizard made for the link (under the
			// settings' Repositories folder) goes: a working folder's is the user's own folder.
			if (!item.RepositoryInfo.VersionControl.IsOneOf(VersionControlType.Vault, VersionControlType.TFS, VersionControlType.TFSVC) && Directory.Exists(options.SourceFolderPath)
				&& string.Equals(Path.GetDirectoryName(options.SourceFolderPath), Path.Combine(ServiceManager.Shell.GetDirectory(ShellDirectoryType.Settings), "Repositories"), StringComparison.OrdinalIgnoreCase))
			{
				Task.Run(delegate
				{
					DeleteDirectory(options.SourceFolderPath);
				});
			}
			// GetParent of a path such as "Root\abc\DF" gives "Root\abc", the per-link folder from
			// GetLinkOptions, so the whole folder is removed. If the call throws, the empty string
			// fails Directory.Exists and nothing is deleted.
			string dataFolder = string.Empty;
			try
			{
				dataFolder = Directory.GetParent(options.DatabaseFolderPath).FullName;
			}
			catch (Exception ex)
			{
				Tracer.WriteException(ex);
			}
			if (Directory.Exists(dataFolder))
			{
				Task.Run(delegate
				{
					DeleteDirectory(dataFolder);
				});
			}
			string configFilePath = string.Empty;
			try
			{
				configFilePath = GetLinkOptionsFilePath(item.Id);
			}
			catch (Exception ex2)
			{
				Tracer.WriteException(ex2);
			}
			if (File.Exists(configFilePath))
			{
				Task.Run(delegate
				{
					DeleteFile(configFilePath);
				});
			}
		}
	}

	private static void DeleteDirectory(string currentdirectory)
	{
		try
		{
			FileUtils.ForceDeleteDirectory(currentdirectory);
		}
		catch (Exception ex)
		{
			Tracer.WriteException(ex);
		}
	}

	private static void DeleteFile(string file)
	{
		try
		{
			File.Delete(file);
		}
		catch (Exception ex)
		{
			Tracer.WriteException(ex);
		}
	}

	private void OnLinksChanged(IDatabaseToVersionControlLink link, NotifyCollectionChangedAction action, int? index = null)
	{
		// No args object is built when nobody has subscribed.
		if (this.linksChanged == null)
		{
			return;
		}
		// A replaced link is both the new and the old item (it is edited in place).
		NotifyCollectionChangedEventArgs e = action == NotifyCollectionChangedAction.Replace ? new NotifyCollectionChangedEventArgs(action, link, link) : ((!index.HasValue) ? new NotifyCollectionChangedEventArgs(action, link) : new NotifyCollectionChangedEventArgs(action, link, index.Value));
		this.linksChanged(this, e);
	}

	private void ReadLinkOptions(string fileName, ISourceControlOptions options)
	{
		try
		{
			XmlReader xmlReader = XmlReader.Create(fileName);
			try
			{
				// The first Read moves to the XML declaration and the second to the root element,
				// and options are loaded only from a non-empty element. A file without a
				// declaration would put the reader on the root's first child instead.
				xmlReader.Read();
				xmlReader.Read();
				if (xmlReader.NodeType != XmlNodeType.Element || xmlReader.IsEmptyElement)
				{
					return;
				}
				options.Load(xmlReader);
			}
			finally
			{
				((IDisposable)xmlReader)?.Dispose();
			}
		}
		catch (Exception ex)
		{
			Tracer.WriteException(ex);
		}
	}

	private List<DatabaseToVersionControlLink> FindLinksForConnection(IDataConnectionSupport connectionSupport)
	{
		// Null is returned rather than an empty list when no link uses the connection.
		List<DatabaseToVersionControlLink> list = null;
		foreach (DatabaseToVersionControlLink link in GetLinks(connectionSupport.Provider))
		{
			if (connectionSupport.DataConnectionModel.Id == link.ConnectionModel.Id)
			{
				if (list == null)
				{
					list = new List<DatabaseToVersionControlLink>();
				}
				list.Add(link);
			}
		}
		return list;
	}

	/// <summary>
	/// Links are only collected here and removed later in OnConnectionRemoved, once the removal has
	/// gone ahead. Button 0 deletes them, button 1 keeps them, and button 2 or Esc cancels the
	/// whole connection removal.
	/// </summary>
	private void OnConnectionRemoving(object sender, DataConnectionEventArgs args)
	{
		linksPendingRemoval = null;
		foreach (IDataConnection connection in args.Connections)
		{
			List<DatabaseToVersionControlLink> list = FindLinksForConnection(connection.ConnectionSupport);
			if (list == null)
			{
				continue;
			}
			if (linksPendingRemoval == null)
			{
				linksPendingRemoval = list;
				continue;
			}
			linksPendingRemoval.AddRange(list);
		}
		if (linksPendingRemoval == null)
		{
			return;
		}
		switch (ServiceManager.Messages.ShowMessage(owner: ServiceManager.Windows.DialogOwner, text: SourceControlSR.DeleteLinksWithConnectionQuestion, caption: ServiceManager.Messages.DefaultCaption, buttons: new string[3]
		{
			GlossaryRes.DeleteButton,
			SourceControlSR.LeaveButtonText,
			GlossaryRes.CancelButtonText
		}, defaultButton: 0, cancelButton: 2, icon: MessageIcon.Warning))
		{
		case 0:
			break;
		case 2:
			linksPendingRemoval = null;
			((CancelEventArgs)args).Cancel = true;
			break;
		default:
			linksPendingRemoval = null;
			break;
		}
	}

	private void OnConnectionRemoved(object sender, DataConnectionEventArgs args)
	{
		if (linksPendingRemoval != null)
		{
			// A copy is passed so the stored list can be cleared safely afterwards.
			RemoveLinks(linksPendingRemoval.ToList<IDatabaseToVersionControlLink>());
			linksPendingRemoval = null;
		}
	}

	private void SubscribeToConnectionService(IDataConnectionService connectionService)
	{
		connectionService.ConnectionRemoving += OnConnectionRemoving;
		connectionService.ConnectionRemoved += OnConnectionRemoved;
	}
}
