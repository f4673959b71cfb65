using System;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Services.Command;

namespace Devart.SytaTor.SourceControl
{
	/// <summary>
	/// The source-control commands that work on a link (the command's instance, or the active source-control document's):
	/// unlink asks with the unlink dialog and removes the link from the source-control service on Yes. Link (and the
	/// Database menu's own Link item) shows the link wizard for the connection given (the command's instance, if one).
	/// Link/unlink static data shows the link's static-data list for its database. The source-control document of a link
	/// (or of the linked database given) opens once: a second command shows the open one. Edit Link edits the link's
	/// repository. Where the menus give no object and no source-control document is active, the user chooses the
	/// connection and database, as the explorer's selection would give them (this program shows no explorer).
	/// </summary>
	internal sealed class LinkCommandHandlers
	{
		internal void Register(ICommandHandlerRegistrator registrator)
		{
			registrator.RegisterCommandHandlers("UnlinkDatabase", "SourceControl", Unlink_Invoke, Link_Update);
			registrator.RegisterCommandHandlers("LinkDatabase", "SourceControl", LinkDatabase_Invoke, LinkDatabase_Update);
			registrator.RegisterCommandHandlers("LinkDatabaseMenu", "SourceControl", LinkDatabase_Invoke, LinkDatabase_Update);
			registrator.RegisterCommandHandlers("LinkUnlinkStaticData", "SourceControl", StaticData_Invoke, Link_Update);
			registrator.RegisterCommandHandlers("NewSourceControlDocument", "SourceControl", NewDocument_Invoke, NewDocument_Update);
			registrator.RegisterCommandHandlers("EditLink", "SourceControl", EditLink_Invoke, Link_Update);
		}

		/// <summary>
		/// The factory of the source-control document (SourceControlDocumentFactory's id).
		/// </summary>
		private static readonly Guid DocumentFactoryId = new Guid("A2B2BBDC-EA75-4843-B862-C0BF1EB855AB");

		private static IDatabaseToVersionControlLink FindLink(object instance)
		{
			if (instance is IDbObject dbObject && ServiceManager.Container.IsRegistered<ISourceControlService>())
				return (ServiceManager.Container.Resolve<ISourceControlService>() as SourceControlActions.SourceControlService)?.FindLinkForDbObject(dbObject);
			// Without an explorer's selection (the menus give none) the link is the active source-control document's.
			return instance as IDatabaseToVersionControlLink ?? (instance == null ? (ServiceManager.Documents?.ActiveDocument as SourceControlActions.SourceControlDocument)?.GetModel().Link : null);
		}

		/// <summary>
		/// The link found for the command, or else (no object given, and links kept) the link of the database the user chooses.
		/// </summary>
		private static IDatabaseToVersionControlLink ChooseLink(object instance)
		{
			IDatabaseToVersionControlLink link = FindLink(instance);
			if (link == null && CanChoose(instance))
				Devart.Shell.Studio.ConnectionDialog.ChooseConnection(ServiceManager.Windows?.DialogOwner, (connection, name) => link = FindLink(ServiceManager.GetContainer(connection.Provider).Resolve<IDbObjectCache>().GetManager(connection).FindDatabase(name)));
			return link;
		}

		private static bool CanChoose(object instance)
		{
			return instance == null && ServiceManager.Container.IsRegistered<ISourceControlService>() && ServiceManager.Container.Resolve<ISourceControlService>().GetLinks(Constants.MySqlProviderId).Any();
		}

		private static void NewDocument_Update(ICommand command, ref CommandStatus status, object instance)
		{
			command.Enabled = FindLink(instance) != null || CanChoose(instance);
		}

		private static void NewDocument_Invoke(ICommand command, ref CommandStatus status, object instance)
		{
			IDatabaseToVersionControlLink link = ChooseLink(instance);
			if (link == null)
				return;
			SourceControlActions.SourceControlDocument document = ServiceManager.Documents.OfType<SourceControlActions.SourceControlDocument>().FirstOrDefault(d => d.GetModel().Link == link);
			if (document == null)
			{
				string moniker = "Source Control - " + link.Database;
				document = (SourceControlActions.SourceControlDocument)ServiceManager.Documents.CreateDocument(moniker, new Devart.Shell.Common.Document.DocumentData(), DocumentFactoryId);
				document.Name = moniker;
				document.SetLink(link);
				ServiceManager.Windows.CreateDocumentWindow(document);
			}
			else
			{
				document.Window?.Show();
			}
			status = CommandStatus.Handled;
		}

		private static void Link_Update(ICommand command, ref CommandStatus status, object instance)
		{
			command.Enabled = FindLink(instance) != null || CanChoose(instance);
		}

		private static void LinkDatabase_Update(ICommand command, ref CommandStatus status, object instance)
		{
			command.Enabled = true;
		}

		private static void LinkDatabase_Invoke(ICommand command, ref CommandStatus status, object instance)
		{
			using (SourceControlActions.LinkWizard wizard = new SourceControlActions.LinkWizard(ServiceManager.Container, instance as IDataConnectionSupport))
				wizard.Execute();
			status = CommandStatus.Handled;
		}

		private static void Unlink_Invoke(ICommand command, ref CommandStatus status, object instance)
		{
			IDatabaseToVersionControlLink link = ChooseLink(instance);
			if (link == null)
				return;
			using (UnlinkDialogForm dialog = new UnlinkDialogForm(link))
			{
				if (dialog.ShowDialog(ServiceManager.Windows?.DialogOwner) == DialogResult.Yes)
					ServiceManager.Container.Resolve<ISourceControlService>().RemoveLink(link);
			}
			status = CommandStatus.Handled;
		}

		private static void EditLink_Invoke(ICommand command, ref CommandStatus status, object instance)
		{
			IDatabaseToVersionControlLink link = ChooseLink(instance);
			if (link == null)
				return;
			((SourceControlActions.SourceControlService)ServiceManager.Container.Resolve<ISourceControlService>()).EditLink(link);
			status = CommandStatus.Handled;
		}

		private static void StaticData_Invoke(ICommand command, ref CommandStatus status, object instance)
		{
			IDatabaseToVersionControlLink link = ChooseLink(instance);
			if (link == null)
				return;
			IDataConnectionSupport connection = link.GetDataConnectionSupport();
			IDbObject found = ServiceManager.GetContainer(link.ConnectionModel.Provider).Resolve<IDbObjectCache>().GetManager(connection).CreateObjectByType(link.Database, true, true, false, "Database");
			IDatabase database = found as IDatabase ?? ((Devart.SytaTor.DbObjects.DbObject)found).Database;
			using (LinkStaticDataForm form = new LinkStaticDataForm())
			{
				form.ShowForm(link, database);
				form.ShowDialog(ServiceManager.Windows?.DialogOwner);
			}
			status = CommandStatus.Handled;
		}
	}
}
