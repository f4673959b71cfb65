/*
 * Presents one web search result: its title, link, shortened snippet, host name and favicon. The
 * favicon is loaded later through a WebSearchImages instance passed in by the caller.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using Devart.ComponentModel;
using Devart.ComponentModel.MVVM;
using Devart.SytaTor.Copilot.Data.WebSearch;
using Devart.SytaTor.Copilot.Resources;

namespace Devart.SytaTor.Copilot.ViewModel.WebSearch
{
	public class WebSearchViewModel : ViewModelBase
	{
		private readonly WebSourceItem _webSourceItem;
		private readonly Lazy<string> _host;
		private readonly WebSearchImages _webSearchImages;
		private Image _image;
		private string _snippet;

		private readonly int _referenceNumber;

		internal WebSearchViewModel(
			int referenceNumber,
			WebSourceItem webSourceItem,
			WebSearchImages webSearchImages)
		{
			Argument.VerifyNotNull(webSourceItem, nameof(webSourceItem));
			Argument.VerifyNotNull(webSearchImages, nameof(webSearchImages));

			_webSourceItem = webSourceItem;
			// Parsed only once, on the first read of Host.
			_host = new Lazy<string>(ExtractHost);
			_webSearchImages = webSearchImages;
			_referenceNumber = referenceNumber;
		}

		public int ReferenceNumber
		{
			get { return _referenceNumber; }
		}


		/// <summary>
		/// Shows the built-in web icon until UpdateImage stores a non-null favicon.
		/// </summary>
		public object Image
		{
			get
			{
				if (_image == null)
					return Images.Web;
				return _image;
			}
		}

		public string Host
		{
			get { return _host.Value; }
		}

		public string Link
		{
			get { return _webSourceItem.Link; }
		}

		public string Title
		{
			get { return _webSourceItem.Title; }
		}

		public string Snippet
		{
			get
			{
				// A snippet longer than 200 characters is cut once and cached: a 250-character
				// snippet becomes its first 200 characters plus "...", 203 in all. A snippet of
				// 200 characters or fewer is returned unchanged.
				if (_webSourceItem.Snippet.Length > 200 && _snippet == null)
				{
					_snippet = _webSourceItem.Snippet.Substring(0, Math.Min(200, _webSourceItem.Snippet.Length)) + "...";
				}
				return _snippet ?? _webSourceItem.Snippet;
			}
		}

		private string ExtractHost()
		{
			try
			{
				var uri = new Uri(_webSourceItem.Link);
				return uri.Host.StartsWith("www.") ? uri.Host.Substring(4) : uri.Host;
			}
			catch (UriFormatException)
			{
				return null;
			}
		}

		/// <summary>
		/// Fetches only while no image is held, and raises the Image change notice even when the
		/// fetch returns null.
		/// </summary>
		internal async Task UpdateImage()
		{
			if (_image == null)
			{
				_image = await _webSearchImages.Get(Host);
				RaisePropertyChanged(nameof(Image));
			}
		}
	}
}
