/*
 * Plays a user through Help's Activate Product. Two Forms timers find the activation dialog and
 * then the refusal message, click their buttons and record what they show. Afterwards the test
 * checks both texts and that the licence session kept its edition and has no owner.
 */
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Services.Command;
using Licensing;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// Help's Activate Product in the studio, behind the licence check with a session that has no owner.
	/// </summary>
	public class ActivationTests
	{
		/// <summary>
		/// Depth-first over the child controls, in their order, it returns the first control whose
		/// Text matches, or null when none does; the parent itself is never compared.
		/// </summary>
		private static Control Find (Control parent, string text)
		{
			return parent.Controls.Cast<Control>().Select(c => c.Text == text ? c : Find(c, text)).FirstOrDefault(c => c != null);
		}

		[Fact]
		public void ActivateProductShowsTheActivatorsRefusalAndLeavesTheLicenceAsItWas ()
		{
			string emptyError = null, refusal = null;
			StudioHost.Run("Ent", shell =>
			{
				ICommand activate = ServiceManager.Commands.FindCommand("ActivateProduct", "Standard");
				ServiceManager.Commands.UpdateCommand(activate, null);
				Assert.True(activate.Visible && activate.Enabled);

				// The user: an empty number first, then a number; the refusal's message is read and closed, then the dialog.
				int step = 0;
				// Forms timers tick through this thread's message loop, which keeps running while
				// the command's dialog and message are open, so their handlers can act as the
				// user.
				using (Timer user = new Timer { Interval = 200 })
				using (Timer answer = new Timer { Interval = 200 })
				{
					answer.Tick += delegate
					{
						Form message = Application.OpenForms.Cast<Form>().Last();
						answer.Stop();
						refusal = string.Join("|", message.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<Label>().Select(l => l.Text));
						((Button)Find(message, "OK")).PerformClick();
					};
					user.Tick += delegate
					{
						Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Controls.OfType<Activation.ActivationControl>().Any());
						if (dialog == null)
							return;
						// Stopped first because the clicks below open forms that pump messages,
						// and another tick would run this handler again.
						user.Stop();
						Activation.ActivationControl control = dialog.Controls.OfType<Activation.ActivationControl>().Single();
						((Button)Find(dialog, "Activate")).PerformClick();
						emptyError = control.LicenseNumber.ErrorText;
						control.LicenseNumber.Text = "TEST-0000-0000";
						answer.Start();
						((Button)Find(dialog, "Activate")).PerformClick();
						// Set only after the second Activate click has returned; the assert after
						// InvokeCommand proves this handler ran to its end.
						step = 1;
						((Button)Find(dialog, "Cancel")).PerformClick();
					};
					user.Start();
					ServiceManager.Commands.InvokeCommand(activate, null);
				}
				Assert.Equal(1, step);
			});
			Assert.Equal("Enter the license number.", emptyError);
			Assert.Equal("Activation failed: ServerNotConfigured.", refusal);
			LicenseSession session = LicenseSession.Manager.GetCurrent();
			Assert.True(session.IsLicensed);
			Assert.Equal("Ent", session.Edition);
			Assert.Null(session.Owner);
		}
	}
}
