using System;
using System.Collections.Generic;

namespace Devart.SytaTor
{
	/// <summary>
	/// Holds the texts of the objects a task handles, kept by the object they belong to, for the task's length.
	/// </summary>
	public class TextCache : ITextCache, IDisposable
	{
		private Dictionary<object, string> texts = new Dictionary<object, string>();

		public TextCache ()
		{
		}

		/// <summary>
		/// A cache for the product given; its texts are kept in memory for the run.
		/// </summary>
		public TextCache (object productInfo)
		{
		}

		public void AddObject (object owner, string text)
		{
			texts[owner] = text;
		}

		/// <summary>
		/// Null for an object whose text was not added.
		/// </summary>
		public string GetObjectText (object owner)
		{
			string text;
			return texts.TryGetValue(owner, out text) ? text : null;
		}

		public void Clear ()
		{
			texts.Clear();
		}

		public void Dispose ()
		{
			texts.Clear();
		}
	}
}
