using System;
using System.Collections.Generic;

namespace Devart.SytaTor
{
	/// <summary>
	/// Texts kept in memory by object id; safe to use from several threads.
	/// </summary>
	public class TextCache : ITextCache, IDisposable
	{
		private readonly Dictionary<string, string> texts = new Dictionary<string, string>();

		public void AddObject(string objectId, string text)
		{
			lock (texts)
			{
				texts[objectId] = text;
			}
		}

		public string GetObjectText(string objectId)
		{
			lock (texts)
			{
				return texts.TryGetValue(objectId, out string text) ? text : null;
			}
		}

		public void Clear()
		{
			lock (texts)
			{
				texts.Clear();
			}
		}

		public void Dispose()
		{
			Clear();
		}
	}
}
