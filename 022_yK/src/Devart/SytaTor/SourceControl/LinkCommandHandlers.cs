using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Services.Command;

namespace Devart.SytaTor.SourceControl
{
	/// <summary>
	/// The source-control commands that work on a link (the command's instance): unlink asks with the unlink dialog and
	/// removes the link from the source-control service on Yes. Link shows the link wizard for the connection given (the
	/// command's instance, if one).
	/// </summary>
	internal sealed class LinkCommandHandlers
	{
		internal void Register(ICommandHandlerRegistrator registrator)
		{
			registrator.RegisterCommandHandlers("UnlinkDatabase", "SourceControl", Unlink_Invoke, Link_Update);
			registrator.RegisterCommandHandlers("LinkDatabase", "SourceControl", LinkDatabase_Invoke, LinkDatabase_Update);
		}

		private static void Link_Update(ICommand command, ref CommandStatus status, object instance)
		{
			command.Enabled = instance is IDatabaseToVersionControlLink;
		}

		private static void LinkDatabase_Update(ICommand command, ref CommandStatus status, object instance)
		{
			command.Enabled = true;
		}

		private static void LinkDatabase_Invoke(ICommand command, ref CommandStatus status, object instance)
		{
			using (yK.LinkWizard wizard = new yK.LinkWizard(ServiceManager.Container, instance as IDataConnectionSupport))
				wizard.Execute();
			status = CommandStatus.Handled;
		}

		private static void Unlink_Invoke(ICommand command, ref CommandStatus status, object instance)
		{
			if (!(instance is IDatabaseToVersionControlLink link))
				return;
			using (UnlinkDialogForm dialog = new UnlinkDialogForm(link))
			{
				if (dialog.ShowDialog(ServiceManager.Windows?.DialogOwner) == DialogResult.Yes)
					ServiceManager.Container.Resolve<ISourceControlService>().RemoveLink(link);
			}
			status = CommandStatus.Handled;
		}
	}
}
