using System.Collections.Generic;
using Devart.Shell;

namespace Devart.SytaTor.Documenter
{
	/// <summary>
	/// The document data a documenter factory hands out: named properties, the provider id of the documents among them.
	/// </summary>
	public class BaseDocData : IPropertyProvider
	{
		private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		public string Provider
		{
			get { return GetProperty("Provider") as string; }
			set { SetProperty("Provider", value); }
		}

		public bool IsPropertySupported(string name)
		{
			return true;
		}

		public object GetProperty(string name)
		{
			object value;
			return properties.TryGetValue(name, out value) ? value : null;
		}

		public void SetProperty(string name, object value)
		{
			properties[name] = value;
		}
	}
}
