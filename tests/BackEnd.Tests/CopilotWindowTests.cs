using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Devart.AiAssistant.StandIn;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors;
using Devart.Shell.Core.Interfaces.Services.Command;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The assistant's window in the studio, with the stand-in AI server: the user signs in from its page with the
	/// licence's number, attaches a database from its panel, asks, and finds the chat again after a restart.
	/// </summary>
	[Collection("Windows Forms")]
	public class CopilotWindowTests
	{
		private const string Database = "backend_copilot_window";
		private static readonly AiAssistantServer Server = new AiAssistantServer().Start();

		private static string ConnectionString
		{
			get { return Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL"); }
		}

		[Fact]
		public void SignedInFromTheWindowTheUserAsksAboutAnAttachedDatabaseAndFindsTheChatAfterARestart ()
		{
			if (ConnectionString == null)
				return;
			using (var support = new MySqlDataConnectionSupport(ConnectionString))
				foreach (string statement in new[] { "DROP DATABASE IF EXISTS " + Database, "CREATE DATABASE " + Database, "CREATE TABLE " + Database + ".actor (actor_id SMALLINT UNSIGNED NOT NULL PRIMARY KEY, first_name VARCHAR(45))" })
					QueryHelper.ExecuteNonQuery(support, statement, null);
			string question = "What are the Columns of table `actor`?";
			InWindow("LIC-WINDOW-1", host =>
			{
				Assert.True(SignIn(host));
				ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
				HtmlContentControl typingBox = Find<HtmlContentControl>(host, "typingBox");
				// The typing box's Attach element, clicked with the mouse, opens the attach panel.
				Click(typingBox, typingBox.FindElementById("btnAttachDatabase").AbsoluteBounds, 1);
				ListBox items = Descendants(AttachPanel(host)).OfType<ListBox>().Single();
				Assert.Equal("Select a connection", items.GetItemText(items.Items[0]));
				Click(items, items.GetItemRectangle(0), 1);
				TreeView tree = Descendants(AttachPanel(host)).OfType<TreeView>().Single();
				// The connections' tree spans the panel's width.
				Assert.Equal(tree.Parent.ClientSize.Width - tree.Margin.Right, tree.Right);
				Click(tree, tree.Nodes[0].Bounds, 2);
				Assert.True(PumpUntil(() => tree.Nodes[0].Nodes.Count > 1), "the server did not expand");
				// The server's databases are listed once, however often the tree lays its rows out again.
				Pump(500);
				TreeNode database = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == Database);
				// (A server with many databases lists it below the panel's rows: it is scrolled into view first.)
				database.EnsureVisible();
				Pump(200);
				Click(tree, database.Bounds, 2);

				DevExpress.XtraGrid.Views.Items.ItemsView messages = (DevExpress.XtraGrid.Views.Items.ItemsView)Find<DevExpress.XtraGrid.GridControl>(host, "gridControl").MainView;
				Assert.True(PumpUntil(() => (messages.GetRow(0) as Devart.SytaTor.Copilot.ViewModel.Message.MetadataMessageViewModel)?.IsLoading == false), "the database was not attached");
				Ask(host, messages, question, "`actor_id`:unsigned smallint,`first_name`:varchar(45)");
				Ask(host, messages, "How do I write a join?\n```sql\nSELECT a.first_name FROM actor a JOIN film_actor f ON a.actor_id = f.actor_id\n```", "You asked: \"How do I write a join?");
				// The window draws what each row's template holds: the database attached (its text), the questions and the answers.
				string[] drawn = Enumerable.Range(0, messages.RowCount).Select(row => messages.GetItemTemplate(row).Template).ToArray();
				Assert.Equal(5, drawn.Length);
				Assert.Contains("${Text}", drawn[0]);
				Assert.Contains(Database, ((Devart.SytaTor.Copilot.ViewModel.Message.MessageViewModel)messages.GetRow(0)).Text);
				Assert.Contains("actor_id", drawn[2]);
				Assert.Contains("unsigned smallint", drawn[2]);
				Assert.Contains("How do I write a join?", drawn[3]);
				// The SQL in a message is a code block, its lines highlighted by the SQL lexer.
				Assert.Matches("<div class='code-line'><span style='color:#[0-9a-f]{6}'>SELECT</span>", drawn[3]);
			});
			InWindow("LIC-WINDOW-1", host =>
			{
				Assert.True(SignIn(host));
				ToolStripItem allChats = Descendants(host).OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()).Single(i => i.Text == "All Chats");
				allChats.PerformClick();
				Pump(500);
				AccordionControl chats = Descendants(host).OfType<AccordionControl>().Single(c => c.Visible);
				Assert.Contains(chats.Elements.SelectMany(g => g.Elements), e => e.Text == question);
				// A chat double-clicked in the list opens; All Chats lists the chats again.
				Click(chats, chats.ViewInfo.GetElementInfo(chats.Elements.SelectMany(g => g.Elements).First(e => e.Text == question)).RealHeaderBounds, 2);
				Assert.True(PumpUntil(() => Find<Control>(host, "messengerView").Visible), "the chat did not open");
				allChats.PerformClick();
				Pump(500);
				Assert.Contains(chats.Elements.SelectMany(g => g.Elements), e => e.Text == question);
				// New Chat (its command through the command service too) opens an empty chat.
				Descendants(host).OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()).Single(i => i.Text == "New Chat").PerformClick();
				Assert.True(PumpUntil(() => Find<Control>(host, "messengerView").Visible), "no chat page");
				Assert.True(PumpUntil(() => Find<DevExpress.XtraGrid.GridControl>(host, "gridControl").MainView.RowCount == 0), "the new chat is not empty");
				// Its greeting panel (Explain, Optimize, Fix) fills the message list.
				Control empty = Find<Control>(host, "gridEmptyView");
				Assert.True(PumpUntil(() => empty.Visible && empty.Size == empty.Parent.ClientSize), "the empty chat's panel does not fill the message list");
			});
		}

		/// <summary>
		/// In a SQL document of New SQL, the Edit menu's assistant commands are enabled only with text selected: Send to AI
		/// Assistant puts the selection in a new chat's typing box, Explain Code asks about it (Attach is drawn disabled while
		/// it waits, enabled again after), Optimize Code too in the same chat. The statement at a position (Explain Error's) is
		/// the one holding it.
		/// </summary>
		[Fact]
		public void TheEditCommandsSendTheSqlDocumentsSelectionAndItsStatementAtAPosition ()
		{
			InWindow("LIC-EDITOR-1", host =>
			{
				Assert.True(SignIn(host), "not signed in");
				Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("NewSql", "Standard"), null));
				var document = (Devart.SytaTor.ScriptSupport.MySql.SqlDocument)ServiceManager.Documents.ActiveDocument;
				document.Text = "SELECT * FROM actor;\nSELECT first_name\n  FROM actor WHERE actor_id = 1;\n";
				// The user clicks into the document's window (the assistant's window came after it): a window manager activates it.
				((ToolWindowService)ServiceManager.Windows).OnWindowActivated(document.Window);
				ICommand sendTo = ServiceManager.Commands.FindCommand("SendTo", "AiAssistant");
				ICommand explain = ServiceManager.Commands.FindCommand("ExplainCode", "AiAssistant");
				ServiceManager.Commands.UpdateCommand(sendTo, null);
				Assert.False(sendTo.Enabled);
				((TextBoxBase)document.GetTextEditor()).Select(0, "SELECT * FROM actor;".Length);
				ServiceManager.Commands.UpdateCommand(sendTo, null);
				Assert.True(sendTo.Enabled, "Send to AI Assistant is disabled with text selected");
				Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(sendTo, null));
				Assert.True(PumpUntil(() => Find<MemoEdit>(host, "edMessage").Text.StartsWith("SELECT * FROM actor;")), "the selection is not in the typing box");
				// The message box grows to show each of its lines (the selection and the line after it).
				TextBox box = Find<MemoEdit>(host, "edMessage").TextBox;
				Assert.True(box.ClientSize.Height >= box.Lines.Length * box.Font.Height, "the message box does not show its lines");

				var messages = (DevExpress.XtraGrid.Views.Items.ItemsView)Find<DevExpress.XtraGrid.GridControl>(host, "gridControl").MainView;
				// The chat's window in front, the document's stays the active one: Explain Code asks about its selection.
				ServiceManager.Commands.UpdateCommand(explain, null);
				Assert.True(explain.Enabled, "Explain Code is disabled in a chat with text selected");
				HtmlContentControl typingBox = Find<HtmlContentControl>(host, "typingBox");
				var drawnDisabled = new List<bool>();
				typingBox.Invalidated += (s, e) => drawnDisabled.Add(typingBox.FindElementById("btnAttachDatabase").Disabled);
				Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(explain, null));
				Func<Devart.SytaTor.Copilot.ViewModel.Message.AiMessageViewModel> last = () => messages.GetRow(messages.RowCount - 1) as Devart.SytaTor.Copilot.ViewModel.Message.AiMessageViewModel;
				Assert.True(PumpUntil(() => last() != null && !last().IsLoading), "no answer");
				Assert.True(PumpUntil(() => drawnDisabled.Contains(true) && !drawnDisabled.Last()), "Attach is not drawn enabled after the answer");
				Assert.Matches("```sql\\r?\\nSELECT \\* FROM actor;\\r?\\n```", last().UserMessage.Text);
				Assert.Contains("SELECT * FROM actor;", last().Text);
				// Optimize Code asks in the same chat: the explanation stays above it.
				Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("OptimizeCode", "AiAssistant"), null));
				Assert.True(PumpUntil(() => messages.RowCount == 4 && last() != null && !last().IsLoading), "Optimize Code did not ask in the current chat");

				// A statement holds its delimiter and the line break and spaces before it; past the last one there is none.
				Assert.Equal("SELECT * FROM actor", document.GetStatementByPosition(new Point(20, 0)));
				Assert.Equal("SELECT first_name\n  FROM actor WHERE actor_id = 1", document.GetStatementByPosition(new Point(0, 1)));
				Assert.Equal("SELECT first_name\n  FROM actor WHERE actor_id = 1", document.GetStatementByPosition(new Point(4, 2)));
				Assert.Equal(string.Empty, document.GetStatementByPosition(new Point(0, 3)));

				// An answer's code sent to the editor replaces the selection, then goes in at the caret.
				var chat = (Devart.SytaTor.Copilot.ViewModel.Chat.ChatMessengerViewModel)Find<Control>(host, "messengerView").GetType().GetMethod("GetViewModel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(Find<Control>(host, "messengerView"), null);
				Assert.False(chat.SendCodeInEditorDisabled);
				chat.InsertIntoEditor("SELECT actor_id FROM actor;");
				chat.InsertIntoEditor(" -- ids");
				Assert.StartsWith("SELECT actor_id FROM actor; -- ids\nSELECT first_name", document.Text);
			});
		}

		/// <summary>
		/// The Good button of an answer (not the last), clicked, sends that answer's rating with its question to the server;
		/// clicked again, nothing more.
		/// </summary>
		[Fact]
		public void TheGoodButtonOfAnAnswerSendsItsRating ()
		{
			InWindow("LIC-RATING-1", host =>
			{
				Assert.True(SignIn(host), "not signed in");
				DevExpress.XtraGrid.GridControl grid = Find<DevExpress.XtraGrid.GridControl>(host, "gridControl");
				var messages = (DevExpress.XtraGrid.Views.Items.ItemsView)grid.MainView;
				Ask(host, messages, "What is a view?", "You asked");
				Ask(host, messages, "How do I list the tables?", "You asked");
				// The first answer's elements as the grid draws them.
				DevExpress.Utils.Html.DxHtmlElement answer = null;
				messages.CustomizeItem += (s, e) =>
				{
					if ((e.Row as Devart.SytaTor.Copilot.ViewModel.Message.AiMessageViewModel)?.UserMessage.Text == "What is a view?")
						answer = e.Element;
				};
				grid.Refresh();
				Rectangle good = answer.FindElementById("btnGoodResponse").AbsoluteBounds;
				int sent = Server.Ratings.Count;
				Click(grid, good, 1);
				Assert.True(PumpUntil(() => Server.Ratings.Count == sent + 1), "no rating sent");
				var rating = Server.Ratings.Last();
				Assert.True((bool)rating["IsPositive"]);
				Assert.Equal("What is a view?", (string)rating["Question"]);
				Assert.Equal("You asked: \"What is a view?\".", (string)rating["Answer"]);
				Click(grid, good, 1);
				Assert.Equal(sent + 1, Server.Ratings.Count);
			});
		}

		[Fact]
		public void AnExpiredLicenceNumberShowsTheServicesMessageOnTheLoginPage ()
		{
			InWindow("EXPIRED-WINDOW-1", host =>
			{
				Assert.False(SignIn(host));
				Control status = Find<Control>(Find<Control>(host, "loginView"), "lbStatus");
				Assert.Equal(CopilotSR.AuthenticatorErrorSubscriptionExpired, status.Text);
				Assert.True(status.Visible && status.Height > 1);
				// The login features show between the buttons and the status, each row inside the accordion's height.
				AccordionControl features = Find<AccordionControl>(Find<Control>(host, "loginView"), "accordionControl");
				Assert.Equal(5, features.ShownItems.Length);
				Assert.True(features.ShownElements.All(e => features.ViewInfo.GetElementInfo(e).RealHeaderBounds.Bottom <= features.Height), "the features get no height");
			});
		}

		[Fact]
		public void SendFeedbackSubmitsTheFormToTheFeedbackServer ()
		{
			InWindow("LIC-FEEDBACK-1", host =>
			{
				Form dialog = null;
				using (Timer user = new Timer { Interval = 200 })
				{
					// The user picks a satisfaction level, writes a comment and submits; the dialog closes once the server took it.
					user.Tick += delegate
					{
						dialog = Application.OpenForms.OfType<Devart.SytaTor.Copilot.View.FeedbackDialog>().FirstOrDefault();
						if (dialog == null)
							return;
						user.Stop();
						CheckEdit satisfied = Find<CheckEdit>(dialog, "chkSatisfaction4");
						Click(satisfied, satisfied.ClientRectangle, 1);
						Find<MemoEdit>(dialog, "edComment").Text = "Answers come quickly.";
						Control submit = Find<Control>(dialog, "btSubmit");
						Click(submit, submit.ClientRectangle, 1);
					};
					user.Start();
					Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("SendFeeedback", "AiAssistant"), null));
				}
				Assert.Equal(DialogResult.OK, dialog.DialogResult);
				Assert.Equal(CopilotSR.FeedbackForm_SatisfactionLevel_4, (string)Server.LastFeedback["satisfactionLevel"]);
				Assert.Equal("Answers come quickly.", (string)Server.LastFeedback["comments"]);
				Assert.Equal(((ILicenseInfo)ServiceManager.Shell.ProductInfo).Owner.Email, (string)Server.LastFeedback["email"]);
			});
		}

		/// <summary>
		/// Starts the studio with a licence of that number (AiAssistantServiceUrl and AiAssistantFeedbackUrl set to the stand-in
		/// server, the chats kept in the run's own user data folder) and shows the assistant's window through its command.
		/// </summary>
		private static void InWindow (string licenseNumber, Action<Control> body)
		{
			StudioHost.Run("Ent", shell =>
			{
				IShell studio = ServiceManager.Shell;
				ServiceManager.Shell = new CopilotEngineTests.ConfiguredShell(studio, Server.Url);
				try
				{
					Licensing.LicenseSession.Manager.SetCurrentState(Licensing.LicenseState.Valid, "Ent", licenseNumber);
					ICommand window = ServiceManager.Commands.FindCommand("Window", "AiAssistant");
					Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(window, null));
					Pump(300);
					body((Control)ServiceManager.Windows.FindToolWindow(ToolWindows.AiAssistant).HostedControl);
				}
				finally
				{
					ServiceManager.Shell = studio;
				}
			});
		}

		/// <summary>
		/// Clicks Sign In on the login page (unless signed in already); true once the chat page shows, false when the
		/// login page shows a status instead.
		/// </summary>
		private static bool SignIn (Control host)
		{
			Control login = Find<Control>(host, "loginView");
			if (login.Visible)
				((IButtonControl)Find<Control>(login, "btTrial")).PerformClick();
			Func<bool> chat = () => Descendants(host).Any(c => c.Name == "messengerView" && c.Visible);
			PumpUntil(() => chat() || Find<Control>(login, "lbStatus").Text.Length > 0);
			return chat();
		}

		private static void Ask (Control host, DevExpress.XtraGrid.Views.Items.ItemsView messages, string question, string answer)
		{
			// Typed into the message box and sent with the typing box's Send button; the box empties.
			MemoEdit edit = Find<MemoEdit>(host, "edMessage");
			edit.Text = question;
			HtmlContentControl typingBox = Find<HtmlContentControl>(host, "typingBox");
			Click(typingBox, typingBox.FindElementById("btnSend").AbsoluteBounds, 1);
			Assert.Equal(string.Empty, edit.Text);
			Func<Devart.SytaTor.Copilot.ViewModel.Message.AiMessageViewModel> last = () => messages.GetRow(messages.RowCount - 1) as Devart.SytaTor.Copilot.ViewModel.Message.AiMessageViewModel;
			Assert.True(PumpUntil(() => last() != null && !last().IsLoading && last().UserMessage.Text == question), "no answer to " + question);
			Assert.Contains(answer, last().Text);
		}

		private static Control AttachPanel (Control host)
		{
			Pump(500);
			Control messenger = Find<Control>(host, "messengerView");
			return (Control)messenger.GetType().GetField("attachDatabaseControl", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(messenger);
		}

		/// <summary>Clicks (or double-clicks) the middle of the left part of bounds with the mouse, as a user does.</summary>
		private static void Click (Control control, Rectangle bounds, int clicks)
		{
			Point point = control.PointToScreen(new Point(bounds.X + Math.Min(bounds.Width / 2, 20), bounds.Y + bounds.Height / 2));
			// A window another test left on screen may lie over the spot: the control's window comes to the top first.
			(control.TopLevelControl ?? control).BringToFront();
			Process.Start("xdotool", "mousemove --sync " + point.X + " " + point.Y + " click --repeat " + clicks + " 1").WaitForExit();
			Pump(500);
		}

		private static T Find<T> (Control host, string name) where T : Control
		{
			return Descendants(host).OfType<T>().First(c => c.Name == name);
		}

		private static IEnumerable<Control> Descendants (Control control)
		{
			foreach (Control child in control.Controls)
			{
				yield return child;
				foreach (Control descendant in Descendants(child))
					yield return descendant;
			}
		}

		private static bool PumpUntil (Func<bool> condition, int milliseconds = 15000)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!condition())
			{
				if (watch.ElapsedMilliseconds > milliseconds)
					return false;
				Pump(20);
			}
			return true;
		}

		private static void Pump (int milliseconds)
		{
			Stopwatch watch = Stopwatch.StartNew();
			do
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
			while (watch.ElapsedMilliseconds < milliseconds);
		}
	}
}
