/*
 * Renders a text template with StringTemplate 4, using the caller's start and stop delimiter
 * characters. Each parameter is added to the template under its key; with null parameters the
 * template renders with no attributes set.
 */
using System.Collections.Generic;
using Antlr4.StringTemplate;

namespace Devart.SytaTor.StringTemplate
{
	/// <summary>
	/// IStringTemplate on StringTemplate 4.
	/// </summary>
	public class StringTemplateFormatter : IStringTemplate
	{
		public string Format(string template, IEnumerable<KeyValuePair<string, object>> parameters, char delimiterStart, char delimiterStop)
		{
			var st = new Template(template, delimiterStart, delimiterStop);
			if (parameters != null)
			{
				foreach (KeyValuePair<string, object> parameter in parameters)
					st.Add(parameter.Key, parameter.Value);
			}
			return st.Render();
		}
	}
}
