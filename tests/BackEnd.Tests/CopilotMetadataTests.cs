/*
 * Tests the MySQL metadata tools against the server named by BACKEND_TEST_MYSQL; each test returns
 * at once when that variable is unset. AttachAsync rebuilds the backend_copilot database, starts
 * the shell with CopilotEngineTests.ConfiguredShell, opens a connection, signs in, starts a chat
 * and attaches the database to it. AskAsync sends one question and returns the last answer, into
 * which the local server puts the tool result. Dispose deletes the chats and removes the
 * connection, but only once AttachAsync has set the container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Devart.AiAssistant.StandIn;
using Devart.Shell;
using Devart.SytaTor;
using Devart.ComponentModel.Runtime;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.Copilot;
using Devart.SytaTor.Copilot.Data;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// 003's metadata tools reading the MariaDB in BACKEND_TEST_MYSQL: the stand-in AI server calls the tool a question
	/// names, the engine runs it on the attached database and the answer carries what it read.
	/// </summary>
	public class CopilotMetadataTests : IDisposable
	{
		/// <summary>
		/// Dropped and created again on every attach, so each test starts from the same schema.
		/// </summary>
		private const string Database = "backend_copilot";
		private static readonly AiAssistantServer server = new AiAssistantServer().Start();
		private readonly List<Guid> sessions = new List<Guid>();
		/// <summary>
		/// Stays null when the tests return early, and Dispose uses that to skip cleanup.
		/// </summary>
		private IIocContainer container;
		private IDataConnection connection;

		private static string ConnectionString
		{
			get { return Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL"); }
		}

		public void Dispose ()
		{
			if (container == null)
				return;
			using (var history = new DbCopilotStandaloneCallback(container))
			{
				history.OpenHistory();
				foreach (Guid id in sessions)
					history.DeleteSessionModell(id);
			}
			// Removes the connection that AttachAsync created from the connection service.
			ServiceManager.GetService<IDataConnectionService>().RemoveConnection(connection);
		}

		[Fact]
		public async Task ToolCallsReadTheAttachedDatabase ()
		{
			if (ConnectionString == null)
				return;
			using (CopilotModel model = await AttachAsync())
			{
				CopilotSessionModel session = model.ActiveSession;
				// Attaching the database puts a summary into the first message, with a count per
				// object type, for example Table(3) followed by the three table names.
				Assert.Contains("Database name: " + Database, session.Messages[0].Message);
				Assert.Contains("Table(3):`actor`,`film`,`film_actor`", session.Messages[0].Message);
				Assert.Contains("Procedure(1):`add_actor`", session.Messages[0].Message);
				Assert.Contains("Event(1):`nightly`", session.Messages[0].Message);

				string columns = await AskAsync(model, "What are the Columns of table `actor`?");
				Assert.Contains("`actor_id`:unsigned smallint,`first_name`:varchar(45),`last_name`:varchar(45),`rating`:decimal(4,2)", columns);
				JArray sent = (JArray)server.LastChatRequest["Messages"];
				// The tool-call arguments the server sent for the question, as the assistant turn
				// that came before the tool result.
				Assert.Equal("{\"name\":\"actor\",\"objectType\":\"Table\"}", (string)sent[sent.Count - 2]["ToolCalls"][0]["Arguments"]);

				Assert.Contains("Foreign Key Constraints: `actor_id`: references the `actor` table", await AskAsync(model, "Which ForeignKeys has `film_actor`?"));
				// The lookup works in both directions: first the keys film_actor holds, then the
				// relations that point at actor.
				Assert.Contains("Other Relations: `film_actor`: referes on table `actor` with: actor_id column(s)", await AskAsync(model, "Which ForeignKeys point at `actor`?"));
				Assert.Contains("`p_first`: varchar(45) IN,`p_id`: unsigned int OUT", await AskAsync(model, "Show the RoutineParameters of procedure `add_actor`"));
				Assert.Contains("CREATE TABLE `film`", await AskAsync(model, "Give the ObjectDdl of table `film`"));
			}
		}

		[Fact]
		public async Task UnknownObjectsAreReportedToTheModel ()
		{
			if (ConnectionString == null)
				return;
			using (CopilotModel model = await AttachAsync())
			{
				// For an unknown table, the tool answers "no result", and the server appends that
				// text after "The tool answered:\n".
				Assert.EndsWith("The tool answered:\nno result", await AskAsync(model, "What are the Columns of table `no_such_table`?"));
				Assert.Contains("foreign key not found", await AskAsync(model, "Which ForeignKeys has `no_such_table`?"));
				Assert.Contains("not found", await AskAsync(model, "Show the RoutineParameters of procedure `no_such_routine`"));
			}
		}

		/// <summary>
		/// Signs in to the stand-in server and attaches the test database to a new chat, as the window's database picker does.
		/// </summary>
		private async Task<CopilotModel> AttachAsync ()
		{
			// The database is built through its own connection, before the shell starts.
			CreateDatabase();
			ShellHost.Start("Ent");
			ServiceManager.Shell = new CopilotEngineTests.ConfiguredShell(ServiceManager.Shell, server.Url);
			// The MySQL provider's container, so the resolved CopilotModel gets that provider's
			// services.
			container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId);
			connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
			// Opened before ChagePrimaryDatabase, which works through this ConnectionSupport.
			connection.ConnectionSupport.Open();

			CopilotModel model = container.Resolve<CopilotModel>();
			LicenseStatusResult status = await CopilotService.CheckLicenseAsync(container, "LIC-TEST-1");
			Result signIn = await model.SignInAsync(new LicenseModel(status.Licenses.Single()), true);
			Assert.True(signIn.Severity.IsOK(), signIn.Description);
			Assert.True((await model.LoadAsync()).Severity.IsOK());
			await model.StartNewSessionAsync();
			// Recorded before attaching, so Dispose deletes the chat even if the attach fails.
			sessions.Add(model.ActiveSession.Id);
			await model.ActiveSession.ChagePrimaryDatabase(connection.ConnectionSupport, Database);
			return model;
		}

		private static async Task<string> AskAsync (CopilotModel model, string question)
		{
			await model.CreatePromptAsync(question, false);
			// The last message has to be the assistant's answer ("a"), or the question got no
			// reply.
			CopilotMessageModel answer = model.ActiveSession.Messages.Last();
			Assert.Equal("a", answer.Role);
			return answer.Message;
		}

		private static void CreateDatabase ()
		{
			// The statements run in order, because film_actor's foreign keys need actor and film
			// to exist first.
			using (var support = new MySqlDataConnectionSupport(ConnectionString))
			{
				foreach (string statement in new[]
				{
					"DROP DATABASE IF EXISTS " + Database,
					"CREATE DATABASE " + Database,
					"CREATE TABLE " + Database + ".actor (actor_id SMALLINT UNSIGNED NOT NULL PRIMARY KEY, first_name VARCHAR(45), last_name VARCHAR(45), rating DECIMAL(4,2))",
					"CREATE TABLE " + Database + ".film (film_id INT NOT NULL PRIMARY KEY, title VARCHAR(128))",
					"CREATE TABLE " + Database + ".film_actor (actor_id SMALLINT UNSIGNED NOT NULL, film_id INT NOT NULL, PRIMARY KEY (actor_id, film_id),"
						+ " CONSTRAINT fk_film_actor_actor FOREIGN KEY (actor_id) REFERENCES actor (actor_id), CONSTRAINT fk_film_actor_film FOREIGN KEY (film_id) REFERENCES film (film_id))",
					"CREATE PROCEDURE " + Database + ".add_actor (IN p_first VARCHAR(45), OUT p_id INT UNSIGNED) SELECT 1",
					"CREATE EVENT " + Database + ".nightly ON SCHEDULE EVERY 1 DAY DISABLE DO SELECT 1",
				})
					QueryHelper.ExecuteNonQuery(support, statement, null);
			}
		}
	}
}
