/*
 * Runs the assistant end to end against a local AI assistant server: signing in, a streamed
 * answer, the tool-call round trip and the chat saved in sessions.db. xUnit builds a new instance
 * for each test, so the constructor starts the shell, wraps it in ConfiguredShell to redirect the
 * service URLs and the user data folder, and registers the client factory and the recording tools
 * provider in the container. Tests that talk to the model sign in through SignInAsync first. They
 * add every chat they create to sessions, and Dispose deletes those chats from the history
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devart.AiAssistant.StandIn;
using Devart.ComponentModel.Runtime;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.Copilot;
using Devart.SytaTor.Copilot.Data;
using Devart.SytaTor.Copilot.Data.Chat;
using Devart.SytaTor.Copilot.Services;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The assistant against the stand-in AI server: sign-in, a streamed answer, the engine's tool-call loop and the chat
	/// kept in sessions.db, through the shell's container behind the licence check.
	/// </summary>
	public class CopilotEngineTests : IDisposable
	{
		/// <summary>
		/// Static, so one server serves every test in the class; tests read its LastChatRequest,
		/// which holds only the latest request, so they depend on xUnit running a class's tests one
		/// after another.
		/// </summary>
		private static readonly AiAssistantServer server = new AiAssistantServer().Start();
		private readonly IIocContainer container;
		private readonly TestToolsProvider tools = new TestToolsProvider();
		/// <summary>
		/// Ids of the chats each test creates; Dispose deletes them so sessions.db keeps no
		/// leftovers.
		/// </summary>
		private readonly List<Guid> sessions = new List<Guid>();

		public CopilotEngineTests ()
		{
			// The shell must be running before the next line reads ServiceManager.Shell to wrap
			// it.
			ShellHost.Start("Ent");
			ServiceManager.Shell = new ConfiguredShell(ServiceManager.Shell, server.Url);
			container = ServiceManager.Container;
			// Registered with RegisterSingletone so ChatWithoutSignInIsRefusedByTheService can
			// resolve the factory from the container.
			container.RegisterSingletone<AiAssistantClientFactory, AiAssistantClientFactory>();
			// The engine resolves this instance, which lets the tests read the same tools.Calls
			// list that the engine's tool runs write to.
			container.RegisterInstance<ICopilotToolsProvider>(tools);
		}

		public void Dispose ()
		{
			// Opened through the same container, so it reaches the sessions.db in
			// ConfiguredShell's per-run folder.
			using (var history = new DbCopilotStandaloneCallback(container))
			{
				history.OpenHistory();
				foreach (Guid id in sessions)
					history.DeleteSessionModell(id);
			}
		}

		[Fact]
		public async Task ToolCallAnswerIsStreamedAndTheChatIsKept ()
		{
			Guid sessionId;
			using (TestCopilotModel model = await SignInAsync())
			{
				// The question names the Columns tool and `actor`, so the server's first reply is
				// a tool call; the engine runs ColumnsTool, which records
				// "name=actor;objectType=Table", sends the result back, and the second reply
				// becomes the answer.
				await model.CreatePromptAsync("What are the Columns of table `actor`?", false);

				CopilotSessionModel session = model.ActiveSession;
				sessionId = session.Id;
				sessions.Add(sessionId);
				// Only the question and the final answer become session messages; the tool-call
				// round produces no message of its own.
				Assert.Equal(new[] { "u", "a" }, session.Messages.Select(m => m.Role));
				Assert.Equal(new[] { "name=actor;objectType=Table" }, tools.Calls);
				Assert.Contains("You asked: \"What are the Columns of table `actor`?\"", session.Messages[1].Message);
				Assert.Contains("actor_id smallint unsigned", session.Messages[1].Message);
				Assert.Equal("What are the Columns of table `actor`?", session.Name);
				Assert.True(model.User.Balance.Used > 0);

				// The second request sent the model's tool call and the tool's answer back.
				JArray sent = (JArray)server.LastChatRequest["Messages"];
				// The last three entries are the user question, the assistant turn carrying the
				// tool call, and the tool's result.
				Assert.Equal(new[] { "user", "assistant", "tool" }, sent.Skip(sent.Count - 3).Select(m => (string)m["Role"]));
				Assert.Equal("Columns", (string)sent[sent.Count - 2]["ToolCalls"][0]["Name"]);
				// The tool message's ToolCallId must equal the call's Id, which is how the answer
				// is tied to its call.
				Assert.Equal((string)sent[sent.Count - 2]["ToolCalls"][0]["Id"], (string)sent.Last["ToolCallId"]);
			}

			// A new history object is opened after the model is disposed, so everything below is
			// read back from the file, not from memory.
			using (var history = new DbCopilotStandaloneCallback(container))
			{
				history.OpenHistory();
				CopilotSessionModel kept = history.Sessions.Single(s => s.Id == sessionId);
				// Listed sessions carry no messages until Load reads them.
				await kept.Load();
				Assert.Equal("What are the Columns of table `actor`?", kept.Name);
				Assert.Equal(new[] { "u", "a" }, kept.Messages.Select(m => m.Role));
				Assert.Contains("actor_id smallint unsigned", kept.Messages[1].Message);
			}
		}

		[Fact]
		public void ChatCreatedBeforeTheListIsReadIsListedOnce ()
		{
			using (var history = new DbCopilotStandaloneCallback(container))
			{
				history.OpenHistory();
				// The session is created before Sessions is first read; it must then appear once,
				// and not both as a loaded entry and as a newly added one.
				CopilotSessionModel created = history.CreateSessionModell("Listed once");
				sessions.Add(created.Id);
				Assert.Single(history.Sessions, s => s.Id == created.Id);
			}
		}

		[Fact]
		public async Task QuestionNamingNoToolIsAnsweredWithoutToolCalls ()
		{
			using (TestCopilotModel model = await SignInAsync())
			{
				await model.CreatePromptAsync("How do I write a join?", false);
				sessions.Add(model.ActiveSession.Id);

				Assert.Empty(tools.Calls);
				// With no tool named, the answer is the server's plain echo, ending with a full
				// stop.
				Assert.Equal("You asked: \"How do I write a join?\".", model.ActiveSession.Messages[1].Message);
				JObject request = server.LastChatRequest;
				// The assistant name comes from TestCopilotModel's override, and the tools list
				// from TestToolsProvider.
				Assert.Equal("TestAssistant", (string)request["Assistant"]);
				Assert.Equal(new[] { "Columns" }, request["Tools"].Select(t => (string)t["Name"]));
				Assert.DoesNotContain(request["Messages"], m => (string)m["Role"] == "tool");
			}
		}

		[Fact]
		public async Task RefusedSignInReportsTheServiceReason ()
		{
			using (var model = new TestCopilotModel(container))
			{
				// The "EXPIRED" number skips CheckLicenseAsync in LicenseAsync, so the only
				// refusal can come from the sign-in call.
				Result result = await model.SignInAsync(await LicenseAsync("EXPIRED-7"), true);

				Assert.Equal(Severity.Error, result.Severity);
				// The service's reason is mapped to its CopilotSR text, and User stays null after
				// a failed sign-in.
				Assert.Equal(CopilotSR.AuthenticatorErrorSubscriptionExpired, result.Description);
				Assert.Null(model.User);
			}
		}

		[Fact]
		public async Task ChatWithoutSignInIsRefusedByTheService ()
		{
			// The token was never issued by the server, so the request is refused with
			// UnauthorizedAccessException.
			var client = container.Resolve<AiAssistantClientFactory>().CreateChatClient("not-a-token");

			await Assert.ThrowsAsync<UnauthorizedAccessException>(() => client.GenerateChatNameAsync(new Devart.SytaTor.Copilot.Client.GenerateNameRequest { Messages = new ChatMessage[] { new UserChatMessage("hi") } }));
		}

		[Fact]
		public void SelectionPromptIsFilledByTheShellsTemplateEngine ()
		{
			// Gets the ExplainSelection template and fills its SelectionParameter with the query
			// text.
			string prompt = new Devart.SytaTor.Copilot.Data.Prompts.PromptStorage(container).GetPrompt(Devart.SytaTor.Copilot.Data.Prompts.PromptStorage.ExplainSelection)
				.FormatTemplate(new[] { new KeyValuePair<string, object>(Devart.SytaTor.Copilot.Data.Prompts.PromptStorage.SelectionParameter, "SELECT * FROM actor") });

			Assert.StartsWith(CopilotSR.PromptExplain, prompt);
			// StringTemplate writes the template's line breaks as the platform's.
			Assert.EndsWith(Environment.NewLine + "```sql" + Environment.NewLine + "SELECT * FROM actor" + Environment.NewLine + "```", prompt);
		}

		[Fact]
		public void StreamedToolCallPiecesAreJoinedByIndex ()
		{
			// Pieces are grouped by Index: index 0 arrives in two argument pieces, "{\"name\":"
			// and "\"actor\"}", which are joined in order. The Id and name come from the first
			// piece of each index. Index 1 gets no arguments, so its argument text is empty.
			var accumulator = new ToolCallAccumulator();
			accumulator.Append(new StreamingChatToolCallUpdate { Index = 0, ToolCallId = "a", ToolName = "Columns", ToolArgumentsUpdate = "{\"name\":" });
			accumulator.Append(new StreamingChatToolCallUpdate { Index = 1, ToolCallId = "b", ToolName = "ForeignKeys" });
			accumulator.Append(new StreamingChatToolCallUpdate { Index = 0, ToolArgumentsUpdate = "\"actor\"}" });

			IReadOnlyList<ChatToolCall> calls = accumulator.GetToolCalls();

			Assert.Equal(new[] { "a:Columns:{\"name\":\"actor\"}", "b:ForeignKeys:" }, calls.Select(c => c.Id + ":" + c.ToolName + ":" + c.ToolArguments));
			// Clear drops every collected call, so the accumulator can be reused for the next
			// reply.
			accumulator.Clear();
			Assert.Empty(accumulator.GetToolCalls());
		}

		/// <summary>
		/// Signs in with a licence from CheckLicenseAsync, checks the user the server returns, then
		/// calls LoadAsync; the caller owns the returned model and disposes it.
		/// </summary>
		private async Task<TestCopilotModel> SignInAsync ()
		{
			var model = new TestCopilotModel(container);
			Result signIn = await model.SignInAsync(await LicenseAsync("LIC-TEST-1"), true);
			Assert.True(signIn.Severity.IsOK(), signIn.Description);
			Assert.Equal("LIC-TEST-1", model.User.License.LicenseNumber);
			Assert.Equal("Stand-in User", model.User.Name);
			Result load = await model.LoadAsync();
			Assert.True(load.Severity.IsOK(), load.Description);
			return model;
		}

		/// <summary>
		/// Numbers starting with "EXPIRED" build a licence locally. Any other number goes through
		/// CheckLicenseAsync, which must return exactly one licence, or Single throws.
		/// </summary>
		private async Task<LicenseModel> LicenseAsync (string number)
		{
			if (number.StartsWith("EXPIRED"))
				return new LicenseModel(new Devart.SytaTor.Copilot.Client.License { LicenseNumber = number, ExpiryDate = DateTime.Today.AddDays(1) });
			LicenseStatusResult status = await CopilotService.CheckLicenseAsync(container, number);
			return new LicenseModel(status.Licenses.Single());
		}

		/// <summary>
		/// The running shell, with the setting that points the assistant at the stand-in server (what the program's
		/// .exe.config gives it), and a user data folder of this test run's own: sessions.db in the real one is shared
		/// with every other test run on the machine, whose chats these tests would reuse and delete.
		/// </summary>
		internal sealed class ConfiguredShell : IShell
		{
			/// <summary>
			/// Static, so one folder is created per process when the type is first used; it is
			/// shared by every test, including CopilotMetadataTests, which reuses this class.
			/// </summary>
			private static readonly string userData = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "BackEnd.Tests-" + Guid.NewGuid().ToString("N"))).FullName;
			private readonly IShell shell;
			private readonly string serviceUrl;

			static ConfiguredShell ()
			{
				// Registered for both events, and either one may run it first, so the handler
				// checks that the folder still exists before deleting it.
				EventHandler removeUserData = (sender, e) => { if (Directory.Exists(userData)) Directory.Delete(userData, true); };
				AppDomain.CurrentDomain.DomainUnload += removeUserData;
				AppDomain.CurrentDomain.ProcessExit += removeUserData;
			}

			public ConfiguredShell (IShell shell, string serviceUrl)
			{
				this.shell = shell;
				this.serviceUrl = serviceUrl;
			}

			public IProductInfo ProductInfo => shell.ProductInfo;

			public ShellInitParameters InitParameters => shell.InitParameters;

			public IdeType IdeType => shell.IdeType;

			public System.Globalization.CultureInfo Culture => shell.Culture;

			public event Action ModulesUnloading
			{
				add { shell.ModulesUnloading += value; }
				remove { shell.ModulesUnloading -= value; }
			}

			public string GetConfigurationSetting (string name)
			{
				// The service URL and the feedback URL both point at the local server; every other
				// setting comes from the wrapped shell.
				return name == "AiAssistantServiceUrl" || name == "AiAssistantFeedbackUrl" ? serviceUrl : shell.GetConfigurationSetting(name);
			}

			public string GetDirectory (ShellDirectoryType directoryType)
			{
				// Only UserData is redirected, which moves sessions.db into the per-run folder.
				return directoryType == ShellDirectoryType.UserData ? userData : shell.GetDirectory(directoryType);
			}
		}

		private sealed class TestCopilotModel : CopilotModel
		{
			public TestCopilotModel (IIocContainer container)
				: base(container)
			{
			}

			/// <summary>
			/// Sent as the request's Assistant field, which
			/// QuestionNamingNoToolIsAnsweredWithoutToolCalls checks.
			/// </summary>
			protected override string Assistant => "TestAssistant";
		}

		/// <summary>
		/// One tool, "Columns", answering with a fixed column list and recording its calls.
		/// </summary>
		private sealed class TestToolsProvider : ICopilotToolsProvider
		{
			/// <summary>
			/// Each test gets a new provider, so the list starts empty; every ColumnsTool it hands
			/// out writes to this same list.
			/// </summary>
			public readonly List<string> Calls = new List<string>();

			public IEnumerable<ICopilotChatTool> GetTools (CopilotContext context)
			{
				// A fresh tool is made on each call, but all of them share Calls.
				yield return new ColumnsTool(Calls);
			}

			private sealed class ColumnsTool : CopilotChatTool
			{
				private readonly List<string> calls;

				/// <summary>
				/// Both parameters are required, and objectType is limited to "Table" or "View".
				/// </summary>
				public ColumnsTool (List<string> calls)
					: base("Columns", "Returns columns names",
						new ChatToolParameter { Name = "name", IsRequired = true },
						new ChatToolParameter { Name = "objectType", IsRequired = true, Enum = new[] { "Table", "View" } })
				{
					this.calls = calls;
				}

				public override Task<ToolCallResult> CallAsync (ParametersMap parameters, CancellationToken cancellationToken)
				{
					// Records the call as "name=…;objectType=…" and always answers with the same
					// column text, whatever the arguments.
					calls.Add("name=" + parameters.Get("name") + ";objectType=" + parameters.Get("objectType"));
					return Task.FromResult(new ToolCallResult("actor_id smallint unsigned, first_name varchar(45)"));
				}
			}
		}
	}
}
