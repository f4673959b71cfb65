/*
 * Maps parameter names to string values. The map is either empty or parsed from JSON object text,
 * and it offers lookups that either throw or report absence.
 */
namespace Devart.SytaTor.Copilot.Data
{
	using System.Collections.Generic;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Linq;

	public class ParametersMap
	{
		private readonly Dictionary<string, string> parameters;

		public ParametersMap()
		{
			parameters = new Dictionary<string, string>();
		}

		public ParametersMap(string arguments)
		{
			parameters = Parse(arguments);
		}
		
		public bool Contains(string name)
		{
			return parameters.ContainsKey(name);
		}
		
		/// <summary>
		/// Throws KeyNotFoundException when the name is absent; TryGet reports absence instead.
		/// </summary>
		public string Get(string name)
		{
			return parameters[name];
		}
		
		public bool TryGet(string name, out string value)
		{
			return parameters.TryGetValue(name, out value);
		}
		
		/// <summary>
		/// Dictionary.Add throws ArgumentException if the name is already present.
		/// </summary>
		public void Add(string name, string value)
		{
			parameters.Add(name, value);
		}

		private static Dictionary<string, string> Parse(string arguments)
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			// Null or empty text gives an empty map; JObject.Parse throws when the text is not a
			// JSON object.
			if (!string.IsNullOrEmpty(arguments))
			{
				foreach (KeyValuePair<string, JToken> item in JObject.Parse(arguments))
				{
					dictionary[item.Key] = (item.Value.Value<string>());
				}
			}
			return dictionary;
		}
	}
}
