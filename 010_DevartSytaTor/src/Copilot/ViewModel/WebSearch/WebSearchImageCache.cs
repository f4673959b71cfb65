/*
 * Downloads a site's favicon at the requested pixel size from a public favicon service and decodes
 * it into an Image. Any failure, including network errors, a non-success status or undecodable
 * bytes, yields null. The only thing kept between calls is the HttpClient, which is created on
 * first use.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace Devart.SytaTor.Copilot.ViewModel.WebSearch
{
	internal class WebSearchImageCache
	{
		private HttpClient _client;

		public async Task<Image> Get(string domain, int size = 16)
		{
			try
			{
				if (_client == null)
					_client = new HttpClient();

				string url = $"https://www.google.com/s2/favicons?domain={domain}&sz={size}";
				HttpResponseMessage response = await _client.GetAsync(url);
				response.EnsureSuccessStatusCode();

				byte[] imageBytes = await response.Content.ReadAsByteArrayAsync();
				var ms = new MemoryStream(imageBytes);
				return Image.FromStream(ms);
			}
			catch
			{
				return null;
			}
		}
	}
}
