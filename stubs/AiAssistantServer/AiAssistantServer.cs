// Stand-in for the AI Assistant service (the maker's AI service cannot be had): a plain HTTP server on
// 127.0.0.1 that speaks the JSON the assistant's client sends. It signs in any licence number (an
// unsigned JWT is the token), streams an answer made from the request, and when the request offers
// tools it first calls the tool whose name appears in the question, filling its parameters from the
// question. It keeps the feedback form and the answers' ratings it is sent, and prints them. Set the
// program's AiAssistantServiceUrl and AiAssistantFeedbackUrl settings to its Url.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Devart.AiAssistant.StandIn
{
	public sealed class AiAssistantServer : IDisposable
	{
		public const int TokenTotal = 100000;

		private readonly HttpListener listener = new HttpListener();
		private readonly ConcurrentDictionary<string, string> tokens = new ConcurrentDictionary<string, string>();
		private int tokensUsed;

		/// <param name="port">0 picks a free port.</param>
		/// <param name="serviceKey">The key sign-in calls must carry; null accepts any.</param>
		public AiAssistantServer(int port = 0, string serviceKey = null)
		{
			if (port == 0)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			ServiceKey = serviceKey;
			Url = "http://127.0.0.1:" + port;
			listener.Prefixes.Add(Url + "/");
		}

		public string Url { get; }

		public string ServiceKey { get; }

		/// <summary>The last chat request the server received, as sent.</summary>
		public JObject LastChatRequest { get; private set; }

		/// <summary>The last feedback form the server received (POST /ai-assistant), as sent.</summary>
		public JObject LastFeedback { get; private set; }

		/// <summary>The ratings of answers the server received (POST /api/feedback), as sent, in order.</summary>
		public ConcurrentQueue<JObject> Ratings { get; } = new ConcurrentQueue<JObject>();

		public AiAssistantServer Start()
		{
			listener.Start();
			Task.Run(AcceptLoop);
			return this;
		}

		public void Dispose()
		{
			listener.Close();
		}

		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8765;
			using (var server = new AiAssistantServer(port, args.Length > 1 ? args[1] : null).Start())
			{
				Console.WriteLine("AI Assistant stand-in listening on " + server.Url + "; Enter stops it.");
				Console.ReadLine();
			}
		}

		private async Task AcceptLoop()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = await listener.GetContextAsync();
				}
				catch (Exception) when (!listener.IsListening)
				{
					return;
				}
				catch (HttpListenerException)
				{
					return;
				}
				_ = Task.Run(() => Handle(context));
			}
		}

		private async Task Handle(HttpListenerContext context)
		{
			HttpListenerResponse response = context.Response;
			try
			{
				JObject body;
				using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
				{
					string text = await reader.ReadToEndAsync();
					body = string.IsNullOrWhiteSpace(text) ? new JObject() : JObject.Parse(text);
				}
				string path = context.Request.Url.AbsolutePath;
				string bearer = ReadBearer(context.Request);

				if (path == "/api/login" || path == "/api/logout" || path == "/api/license")
				{
					if (ServiceKey != null && bearer != ServiceKey)
					{
						await Reply(response, 401, new JObject { ["Message"] = "The service key is not valid." });
						return;
					}
					string license = (string)body["LicenseNumber"];
					if (string.IsNullOrWhiteSpace(license))
					{
						await Reply(response, 400, new JObject { ["ErrorCode"] = "InvalidLicenseNumber", ["Message"] = "The licence number is empty." });
						return;
					}
					if (license.StartsWith("EXPIRED", StringComparison.OrdinalIgnoreCase))
					{
						await Reply(response, 403, new JObject { ["ErrorCode"] = "SubscriptionExpired", ["Message"] = "The subscription has expired." });
						return;
					}
					await Reply(response, 200, SignIn(path, license));
					return;
				}

				// The feedback form is sent with no sign-in; it is kept and shown on the console.
				if (path == "/ai-assistant")
				{
					LastFeedback = body;
					Console.WriteLine("Feedback received: " + body.ToString(Formatting.None));
					await Reply(response, 200, new JObject());
					return;
				}

				if (bearer == null || !tokens.ContainsKey(bearer))
				{
					await Reply(response, 401, new JObject { ["Message"] = "Sign in first." });
					return;
				}

				switch (path)
				{
					case "/api/chat/stream":
						LastChatRequest = body;
						await Stream(response, body);
						return;
					case "/api/chat":
						LastChatRequest = body;
						await Reply(response, 200, new JObject { ["Text"] = LastText(body, "user"), ["Balance"] = Balance(0) });
						return;
					case "/api/chat/name":
						await Reply(response, 200, new JObject { ["Name"] = MakeName(LastText(body, "user")) });
						return;
					case "/api/moderation":
						await Reply(response, 200, new JObject { ["Flagged"] = false });
						return;
					case "/api/websearch":
					case "/api/docsearch":
						await Reply(response, 200, new JObject { ["Items"] = new JArray() });
						return;
					case "/api/feedback":
						Ratings.Enqueue(body);
						Console.WriteLine("Rating received: " + ((bool?)body["IsPositive"] == true ? "good" : "bad") + " (licence " + body["LicenseId"] + ")\n  Question: " + body["Question"] + "\n  Answer: " + body["Answer"]);
						await Reply(response, 200, new JObject());
						return;
					case "/api/tokens":
						await Reply(response, 200, new JObject());
						return;
					default:
						await Reply(response, 404, new JObject { ["Message"] = "No such call: " + path });
						return;
				}
			}
			catch (Exception e)
			{
				try
				{
					await Reply(response, 500, new JObject { ["Message"] = e.Message });
				}
				catch (Exception)
				{
				}
			}
		}

		private JObject SignIn(string path, string license)
		{
			if (path == "/api/license")
			{
				return new JObject
				{
					["Licenses"] = new JArray(new JObject
					{
						["LicenseNumber"] = license,
						["Product"] = "AI Assistant",
						["Edition"] = "Standard",
						["ExpiryDate"] = DateTime.Today.AddYears(1),
						["FirstName"] = "Stand-in",
						["LastName"] = "User",
						["IsTrial"] = false,
						["IsUserConsent"] = true
					})
				};
			}
			if (path == "/api/logout")
			{
				foreach (var pair in tokens.Where(p => p.Value == license).ToList())
					tokens.TryRemove(pair.Key, out _);
				return new JObject();
			}
			string token = MakeJwt(license);
			tokens[token] = license;
			return new JObject { ["Token"] = token, ["Balance"] = Balance(0) };
		}

		/// <summary>
		/// An unsigned JWT with the claims the assistant reads: the licence number as subject, the
		/// user's names, the trial flag and the licence's expiry.
		/// </summary>
		private static string MakeJwt(string license)
		{
			var header = new JObject { ["alg"] = "none", ["typ"] = "JWT" };
			var payload = new JObject
			{
				["sub"] = license,
				["given_name"] = "Stand-in",
				["family_name"] = "User",
				["email"] = "user@example.com",
				["ltrl"] = "false",
				["lexp"] = DateTimeOffset.UtcNow.AddYears(1).ToUnixTimeSeconds().ToString(),
				["jti"] = Guid.NewGuid().ToString("N")
			};
			return Base64Url(header) + "." + Base64Url(payload) + ".";
		}

		private static string Base64Url(JObject value)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(value.ToString(Formatting.None))).TrimEnd('=').Replace('+', '-').Replace('/', '_');
		}

		private JObject Balance(int spent)
		{
			int used = Interlocked.Add(ref tokensUsed, spent);
			return new JObject { ["Total"] = TokenTotal, ["Used"] = used, ["ExpiresAt"] = DateTime.UtcNow.AddMonths(1) };
		}

		/// <summary>
		/// While the question has no tool result yet and a tool named in it is offered, the answer
		/// is a call of that tool (arguments in two pieces, as a service streams them); otherwise
		/// the answer repeats the question and the tool results, a few words at a time.
		/// </summary>
		private async Task Stream(HttpListenerResponse response, JObject request)
		{
			response.StatusCode = 200;
			response.ContentType = "text/event-stream";
			response.SendChunked = true;
			using (var writer = new StreamWriter(response.OutputStream, new UTF8Encoding(false)))
			{
				JArray messages = request["Messages"] as JArray ?? new JArray();
				string question = LastText(request, "user");
				bool answeredByTool = messages.Count > 0 && (string)messages.Last["Role"] == "tool";
				JObject tool = answeredByTool ? null : FindTool(request["Tools"] as JArray, question);

				if (tool != null)
				{
					string arguments = MakeArguments(tool, question).ToString(Formatting.None);
					int half = arguments.Length / 2;
					string id = "call_" + Guid.NewGuid().ToString("N").Substring(0, 8);
					await Send(writer, new JObject { ["ToolCalls"] = new JArray(new JObject { ["Index"] = 0, ["Id"] = id, ["Name"] = tool["Name"], ["Arguments"] = arguments.Substring(0, half) }) });
					await Send(writer, new JObject { ["ToolCalls"] = new JArray(new JObject { ["Index"] = 0, ["Arguments"] = arguments.Substring(half) }) });
					await Send(writer, new JObject { ["FinishReason"] = "ToolCalls", ["Balance"] = Balance(arguments.Length) });
				}
				else
				{
					string answer = MakeAnswer(messages, question);
					foreach (Match word in Regex.Matches(answer, @"\S+\s*"))
					{
						await Send(writer, new JObject { ["Content"] = word.Value });
					}
					await Send(writer, new JObject { ["FinishReason"] = "Stop", ["Balance"] = Balance(answer.Length) });
				}
				await writer.WriteAsync("data: [DONE]\n\n");
			}
			response.Close();
		}

		private static async Task Send(StreamWriter writer, JObject update)
		{
			await writer.WriteAsync("data: " + update.ToString(Formatting.None) + "\n\n");
			await writer.FlushAsync();
		}

		private static JObject FindTool(JArray tools, string question)
		{
			if (tools == null || string.IsNullOrEmpty(question))
				return null;
			return tools.OfType<JObject>().FirstOrDefault(t => Regex.IsMatch(question, @"\b" + Regex.Escape((string)t["Name"] ?? "") + @"\b", RegexOptions.IgnoreCase));
		}

		/// <summary>
		/// A parameter with a list of values takes the value the question names, else the first; any
		/// other parameter takes the question's quoted name, else its last word.
		/// </summary>
		private static JObject MakeArguments(JObject tool, string question)
		{
			var arguments = new JObject();
			Match quoted = Regex.Match(question, "[`'\"]([^`'\"]+)[`'\"]");
			string name = quoted.Success ? quoted.Groups[1].Value : Regex.Matches(question, @"[\w.$]+").Cast<Match>().Select(m => m.Value).LastOrDefault();
			foreach (JObject parameter in (tool["Parameters"] as JArray ?? new JArray()).OfType<JObject>())
			{
				string[] values = (parameter["Enum"] as JArray)?.Select(v => (string)v).ToArray();
				if (values != null && values.Length > 0)
					arguments[(string)parameter["Name"]] = values.FirstOrDefault(v => Regex.IsMatch(question, @"\b" + Regex.Escape(v) + @"\b", RegexOptions.IgnoreCase)) ?? values[0];
				else
					arguments[(string)parameter["Name"]] = name;
			}
			return arguments;
		}

		private static string MakeAnswer(JArray messages, string question)
		{
			// A question that opens or ends with a fenced block keeps its fences on lines of their own.
			string quoted = Regex.IsMatch(question, @"^\s*```") ? "\n" + question : question;
			quoted = Regex.IsMatch(quoted, @"```\s*$") ? quoted + "\n" : quoted;
			var answer = new StringBuilder("You asked: \"" + quoted + "\".");
			foreach (JObject tool in messages.OfType<JObject>().Where(m => (string)m["Role"] == "tool"))
			{
				answer.Append(" The tool answered:\n" + (string)tool["Content"]);
			}
			return answer.ToString();
		}

		private static string MakeName(string question)
		{
			string name = string.Join(" ", (question ?? string.Empty).Split(new[] { ' ', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries));
			return name.Length > 40 ? name.Substring(0, 40) + "..." : name;
		}

		private static string LastText(JObject request, string role)
		{
			return (request["Messages"] as JArray)?.OfType<JObject>().LastOrDefault(m => (string)m["Role"] == role)?["Content"]?.ToString() ?? string.Empty;
		}

		private static string ReadBearer(HttpListenerRequest request)
		{
			string header = request.Headers["Authorization"];
			return header != null && header.StartsWith("Bearer ", StringComparison.Ordinal) ? header.Substring(7) : null;
		}

		private static async Task Reply(HttpListenerResponse response, int status, JObject body)
		{
			response.StatusCode = status;
			response.ContentType = "application/json";
			byte[] bytes = Encoding.UTF8.GetBytes(body.ToString(Formatting.None));
			response.ContentLength64 = bytes.Length;
			await response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
			response.Close();
		}
	}
}
