using System;
using System.Collections.Generic;

namespace Devart.Shell.Common
{
	/// <summary>
	/// The help keywords of the program's windows and the web help topics they open; modules add their own tables.
	/// </summary>
	public static class CommonHelpKeywords
	{
		private static readonly Dictionary<string, string> webTopics = new Dictionary<string, string>(StringComparer.Ordinal);

		/// <summary>
		/// Adds or replaces the topics of the keywords in table.
		/// </summary>
		public static void AddWebKeywordTable(IDictionary<string, string> table)
		{
			lock (webTopics)
			{
				foreach (KeyValuePair<string, string> pair in table)
					webTopics[pair.Key] = pair.Value;
			}
		}

		public const string ErrorList = "ErrorList";

		public const string OptionsEnvironmentOutput = "OptionsEnvironmentOutput";

		public const string OptionsEnvironmentRestore = "OptionsEnvironmentRestore";
	}
}
