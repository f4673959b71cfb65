using System;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace Devart.Shell.Common.Utils
{
	public static class MiscUtils
	{
		/// <summary>
		/// The bitmap in the assembly's manifest resource whose name ends with name; null where there is none.
		/// </summary>
		public static Bitmap GetBitmap (Assembly assembly, string name)
		{
			foreach (string resourceName in assembly.GetManifestResourceNames())
			{
				if (!resourceName.EndsWith(name, StringComparison.OrdinalIgnoreCase))
					continue;
				using (Stream stream = assembly.GetManifestResourceStream(resourceName))
				{
					if (stream != null)
						return new Bitmap(Image.FromStream(stream));
				}
			}
			return null;
		}
		/// <summary>
		/// The regular expression for a search text. With wildcards '*' is any text and '?' one character ("\*" and "\?" are
		/// themselves); a whole word may not touch letters, digits or '_'; with anyTextAround the pattern matches a whole
		/// string that holds the text.
		/// </summary>
		public static string GetRegexpPattern (string text, bool useWildCards, bool matchWholeWord, bool anyTextAround = true)
		{
			var pattern = new System.Text.StringBuilder();
			bool escaped = false;
			foreach (char ch in text ?? string.Empty)
			{
				if (useWildCards)
				{
					if (ch == '\\' && !escaped)
					{
						escaped = true;
						continue;
					}
					if (!escaped && (ch == '*' || ch == '?'))
					{
						pattern.Append(ch == '*' ? ".*" : ".");
						continue;
					}
					escaped = false;
				}
				pattern.Append(System.Text.RegularExpressions.Regex.Escape(ch.ToString()));
			}
			string result = pattern.ToString();
			if (matchWholeWord)
			{
				result = @"(?<!\w)" + result + @"(?!\w)";
			}
			return anyTextAround ? ".*" + result + ".*" : result;
		}

		/// <summary>
		/// True when the text holds a '*' or '?' that no backslash escapes.
		/// </summary>
		public static bool WildCardExist (string text)
		{
			bool escaped = false;
			foreach (char ch in text ?? string.Empty)
			{
				if (ch == '\\' && !escaped)
				{
					escaped = true;
					continue;
				}
				if (!escaped && (ch == '*' || ch == '?'))
				{
					return true;
				}
				escaped = false;
			}
			return false;
		}

		/// <summary>
		/// True where two monikers name the same document: file paths compare as full paths, ignoring case.
		/// </summary>
		public static bool CompareMonikers (string moniker1, string moniker2)
		{
			if (string.Equals(moniker1, moniker2, StringComparison.OrdinalIgnoreCase))
				return true;
			if (string.IsNullOrEmpty(moniker1) || string.IsNullOrEmpty(moniker2))
				return false;
			try
			{
				return string.Equals(Path.GetFullPath(moniker1), Path.GetFullPath(moniker2), StringComparison.OrdinalIgnoreCase);
			}
			catch (Exception exception) when (exception is ArgumentException || exception is NotSupportedException || exception is PathTooLongException)
			{
				return false;
			}
		}

		/// <summary>
		/// Opens the link in a new window of the user's browser.
		/// </summary>
		/// <summary>
		/// Opens the link; name tells where it was opened from.
		/// </summary>
		public static void OpenLinkNewWindow (string link, string name)
		{
			OpenLinkNewWindow(link);
		}

		public static void OpenLinkNewWindow (string link)
		{
			if (!string.IsNullOrEmpty(link))
				System.Diagnostics.Process.Start(link);
		}

		/// <summary>
		/// The items given as an array.
		/// </summary>
		public static T[] Collect<T> (params T[] items)
		{
			return items;
		}
	}
}
