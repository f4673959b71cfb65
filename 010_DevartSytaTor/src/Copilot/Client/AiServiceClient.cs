using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Devart.SytaTor.Copilot.Client
{
	/// <summary>
	/// Calls the AI Assistant service: JSON bodies posted to paths under the service URL, the token
	/// sent as a bearer token. A refused token (401, 403) raises UnauthorizedAccessException, other
	/// failures raise HttpRequestException with the service's message.
	/// </summary>
	public abstract class AiServiceClient
	{
		private static readonly HttpClient Http = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

		protected AiServiceClient(string serviceUrl, string token)
		{
			ServiceUrl = serviceUrl;
			Token = token;
		}

		public string ServiceUrl { get; }

		public string Token { get; }

		protected async Task<T> PostAsync<T>(string path, object request, CancellationToken cancellationToken = default(CancellationToken))
		{
			using (HttpResponseMessage response = await SendAsync(path, request, HttpCompletionOption.ResponseContentRead, cancellationToken))
			{
				string text = await response.Content.ReadAsStringAsync();
				return string.IsNullOrEmpty(text) ? default(T) : JsonConvert.DeserializeObject<T>(text);
			}
		}

		/// <summary>
		/// Posts the request and hands each "data:" line of the event stream to onLine as it
		/// arrives, until the stream ends or sends [DONE].
		/// </summary>
		protected async Task PostStreamingAsync(string path, object request, Func<string, Task> onLine, CancellationToken cancellationToken)
		{
			using (HttpResponseMessage response = await SendAsync(path, request, HttpCompletionOption.ResponseHeadersRead, cancellationToken))
			using (Stream stream = await response.Content.ReadAsStreamAsync())
			using (var reader = new StreamReader(stream, Encoding.UTF8))
			using (cancellationToken.Register(() => response.Dispose()))
			{
				string line;
				while ((line = await reader.ReadLineAsync()) != null)
				{
					cancellationToken.ThrowIfCancellationRequested();
					if (!line.StartsWith("data:", StringComparison.Ordinal))
						continue;
					string data = line.Substring(5).Trim();
					if (data == "[DONE]")
						break;
					await onLine(data);
				}
			}
		}

		private async Task<HttpResponseMessage> SendAsync(string path, object request, HttpCompletionOption completion, CancellationToken cancellationToken)
		{
			var message = new HttpRequestMessage(HttpMethod.Post, ServiceUrl.TrimEnd('/') + path)
			{
				Content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json")
			};
			if (!string.IsNullOrEmpty(Token))
				message.Headers.Authorization = new AuthenticationHeaderValue("Bearer", Token);

			HttpResponseMessage response = await Http.SendAsync(message, completion, cancellationToken);
			if (response.IsSuccessStatusCode)
				return response;

			string body;
			using (response)
			{
				body = await response.Content.ReadAsStringAsync();
			}
			JObject error = ReadError(body);
			throw CreateError(response.StatusCode, error, (string)error?["Message"] ?? response.ReasonPhrase);
		}

		/// <summary>
		/// The service answers a failure with {"ErrorCode": ..., "Message": ...}.
		/// </summary>
		protected virtual Exception CreateError(HttpStatusCode status, JObject error, string message)
		{
			if (status == HttpStatusCode.Unauthorized || status == HttpStatusCode.Forbidden)
				return new UnauthorizedAccessException(message);
			return new HttpRequestException(message);
		}

		private static JObject ReadError(string body)
		{
			try
			{
				return JObject.Parse(body);
			}
			catch (JsonException)
			{
				return null;
			}
		}
	}
}
