/*
 * A tool window fills itself with a ChatControl and offers each command to the chat first. It
 * falls back to the base tool-window handling whenever the chat does not answer Accepted. On its
 * first activation only, it resolves LicenseManagerModel from the container. If that model reports
 * automatic login, it invokes "SignIn" in the "AiAssistant" context.
 */
using Devart.ComponentModel;
using Devart.SytaTor.Copilot.Data;
using Devart.SytaTor.Copilot.View.Chat;
using Devart.SytaTor.Resources;
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Shell.Controls;

namespace Devart.SytaTor.Copilot.View {
	public class CopilotToolWindow : Devart.Shell.Controls.ToolWindowControl, IAutoShowToolWindow {
		private readonly IIocContainer container;
		private readonly ChatControl chat;
		private bool firstActivation = true;

		public CopilotToolWindow(IIocContainer container) {
			this.container = Argument.VerifyNotNull(container, nameof(container));
			this.chat = new ChatControl(container) {
				Name = "chatControl",
				Dock = System.Windows.Forms.DockStyle.Fill
			};
			this.Name = nameof(CopilotToolWindow);
			this.Controls.Add(this.chat);
		}

		public override string ShortcutContext => "AiAssistant";

		public override CommandStatus UpdateCommand(ICommand command, object instance) {
			var status = this.chat.UpdateCommand(command, instance);

			// Rejected, which is returned when no page handles the command, and any other
			// non-Accepted status both defer to the base class.
			return status != CommandStatus.Accepted ? base.UpdateCommand(command, instance) : status;
		}

		public override CommandStatus InvokeCommand(ICommand command, object instance) {
			var status = chat.InvokeCommand(command, instance);

			return status != CommandStatus.Accepted ? base.InvokeCommand(command, instance) : status;
		}

		public override void OnToolWindowActivated() {
			base.OnToolWindowActivated();

			// The flag is cleared before the login check, so later activations skip it even when
			// sign-in was not triggered.
			if (this.firstActivation) {
				this.firstActivation = false;

				var models = this.container.Resolve<LicenseManagerModel>();
				if (models.LoginAutomatically()) { ServiceManager.Commands.InvokeCommand("SignIn", "AiAssistant", null); }
			}
		}
	}
}
