using System;

namespace Devart.Web.Client
{
    /// <summary>
    /// One web API at a fixed address: the proxy is made from the address by the factory the
    /// first time it is asked for and kept.
    /// </summary>
    public class WebService<TApi> where TApi : class
    {
        private readonly string address;
        private readonly Func<string, TApi> factory;
        private TApi api;

        public WebService(string address, Func<string, TApi> factory)
        {
            this.address = address;
            this.factory = factory;
        }

        public TApi Api => api ?? (api = factory(address));
    }
}
