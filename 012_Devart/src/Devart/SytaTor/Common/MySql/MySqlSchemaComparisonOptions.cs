using System.Collections.Generic;
using Devart.SytaTor.Compare;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// The script options MySQL scripts know, with their values.
	/// </summary>
	public class MySqlSchemaComparisonOptions : ISchemaComparisonOptions
	{
		private readonly Dictionary<string, object> values = new Dictionary<string, object>
		{
			{ "ExcludeComments", false },
			{ "IgnoreConstraintSystemNames", false }
		};

		public bool IsOptionSupported(string name)
		{
			return values.ContainsKey(name);
		}

		public void SetValue(string name, object value)
		{
			values[name] = value;
		}

		public object GetValue(string name)
		{
			return values.TryGetValue(name, out object value) ? value : null;
		}
	}
}
