using System;
using System.Collections.Generic;

namespace Devart.SytaTor.Documenter
{
	/// <summary>
	/// Ties page elements to properties of their data sources: each entry names the element, the page event that
	/// reports its changes, the page function that sets its value, and the source property.
	/// </summary>
	public class DataBinding : IDisposable
	{
		private readonly List<Entry> items = new List<Entry>();

		/// <summary>
		/// A binding of the page the browser shows.
		/// </summary>
		public DataBinding(Devart.Cef.WebBrowser browser)
		{
			Browser = browser;
		}

		public Devart.Cef.WebBrowser Browser { get; private set; }

		/// <summary>
		/// Raised around an update of the page's values from their sources; this binding holds the entries only and
		/// raises neither.
		/// </summary>
		public event EventHandler Started;

		public event EventHandler Finished;

		public void Add(string elementId, string eventName, string functionName, object dataSource, string propertyName)
		{
			items.Add(new Entry { ElementId = elementId, EventName = eventName, FunctionName = functionName, DataSource = dataSource, PropertyName = propertyName });
		}

		public void Clear()
		{
			items.Clear();
		}

		public void Dispose()
		{
			Clear();
		}

		private class Entry
		{
			public string ElementId;
			public string EventName;
			public string FunctionName;
			public object DataSource;
			public string PropertyName;
		}
	}
}
