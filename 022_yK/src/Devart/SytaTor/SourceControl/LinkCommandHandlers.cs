using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Services.Command;

namespace Devart.SytaTor.SourceControl
{
	/// <summary>
	/// The source-control commands that work on a link (the command's instance): unlink asks with the unlink dialog and
	/// removes the link from the source-control service on Yes.
	/// </summary>
	internal sealed class LinkCommandHandlers
	{
		internal void Register(ICommandHandlerRegistrator registrator)
		{
			registrator.RegisterCommandHandlers("UnlinkDatabase", "SourceControl", Unlink_Invoke, Link_Update);
		}

		private static void Link_Update(ICommand command, ref CommandStatus status, object instance)
		{
			command.Enabled = instance is IDatabaseToVersionControlLink;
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
