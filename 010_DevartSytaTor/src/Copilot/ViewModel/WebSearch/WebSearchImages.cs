/*
 * Remembers favicon results per key and merges concurrent requests for the same key into one
 * download. A locked dictionary keeps finished results, including null failures, so a failed host
 * is not fetched again. A concurrent dictionary holds the tasks still in flight.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;

namespace Devart.SytaTor.Copilot.ViewModel.WebSearch
{
	internal class WebSearchImages
	{
		private readonly Dictionary<string, Image> _imagesByHost;
		private readonly ConcurrentDictionary<string, Task<Image>> _ongoingRequests;
		private readonly WebSearchImageCache _imageCache;
		private readonly object _sync = new object();

		internal WebSearchImages()
		{
			_imagesByHost = new Dictionary<string, Image>();
			_ongoingRequests = new ConcurrentDictionary<string, Task<Image>>();
			_imageCache = new WebSearchImageCache();
		}

		public async Task<Image> Get(string key)
		{
			lock (_sync)
			{
				if (_imagesByHost.TryGetValue(key, out Image image))
					return image;
			}
			if (_ongoingRequests.TryGetValue(key, out Task<Image> pendingTask))
				return await pendingTask;
			
			Task<Image> task = _imageCache.Get(key, 32);
			// Two callers can both miss the lookups above and both start a download. GetOrAdd
			// keeps only the first task, and the second caller awaits that task instead of its
			// own.
			Task<Image> existing = _ongoingRequests.GetOrAdd(key, task);
			if (existing != task)
				return await existing;

			try
			{
				Image image = await task;
				lock (_sync)
				{
					_imagesByHost[key] = image;
				}
				return image;
			}
			finally
			{
				// Runs after the result is stored, so later callers find the key in the finished
				// results rather than in the in-flight map.
				_ongoingRequests.TryRemove(key, out _);
			}
		}
	}
}
