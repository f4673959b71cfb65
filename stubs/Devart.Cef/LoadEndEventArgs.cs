// Stand-in for Devart.Cef.LoadEndEventArgs (the embedded browser is not served): a page has loaded.
using System;

namespace Devart.Cef
{
	public class LoadEndEventArgs : EventArgs
	{
		public LoadEndEventArgs (string url)
		{
			Url = url;
		}

		public string Url { get; }
	}
}
