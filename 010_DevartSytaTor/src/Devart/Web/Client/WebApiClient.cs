using System;
using System.Net.Http;
using System.Threading.Tasks;
using Devart.ComponentModel.Runtime;
using Refit;

namespace Devart.Web.Client
{
    /// <summary>
    /// A Refit client of the web API at the address given. TryHandleError turns a failed request
    /// (no connection, timeout) into an error Result; other exceptions are left to the caller.
    /// </summary>
    public abstract class WebApiClient<TClient>
    {
        private readonly Lazy<TClient> client;

        protected WebApiClient(string address)
        {
            client = new Lazy<TClient>(() => RestService.For<TClient>(new HttpClient { BaseAddress = new Uri(address.TrimEnd('/')) }));
        }

        protected TClient Client => client.Value;

        protected virtual bool TryHandleError(string message, Exception exception, out Result result)
        {
            if (exception is HttpRequestException || exception is TaskCanceledException)
            {
                result = new Result(Severity.Error, message, exception, true);
                return true;
            }

            result = null;
            return false;
        }
    }
}
