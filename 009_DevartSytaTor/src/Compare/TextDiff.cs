using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// A line comparison of two texts: the longest run of lines both share stays in place, and what lies between two shared
	/// lines is paired off as changed lines, the rest being lines only one side has. Lines may be compared ignoring case,
	/// the amount of white space, or SQL comments.
	/// </summary>
	public static class TextDiff
	{
		private static readonly Regex WhiteSpace = new Regex(@"\s+");

		/// <summary>
		/// The texts' lines side by side, in order; a null text has no lines.
		/// </summary>
		public static IList<TextDiffLine> Compare(string sourceText, string targetText, bool ignoreCase, bool ignoreWhiteSpace, bool ignoreComments)
		{
			string[] source = Normalize(sourceText, ignoreCase, ignoreWhiteSpace, ignoreComments);
			string[] target = Normalize(targetText, ignoreCase, ignoreWhiteSpace, ignoreComments);

			// Lines both ends share are matched straight away; the longest common run is sought only between them.
			int head = 0;
			while (head < source.Length && head < target.Length && source[head] == target[head])
				head++;
			int tail = 0;
			while (tail < source.Length - head && tail < target.Length - head && source[source.Length - 1 - tail] == target[target.Length - 1 - tail])
				tail++;
			int sourceCount = source.Length - head - tail, targetCount = target.Length - head - tail;

			// common[i, j]: how many lines the source from line i and the target from line j have in common, in order.
			int[,] common = new int[sourceCount + 1, targetCount + 1];
			for (int i = sourceCount - 1; i >= 0; i--)
			{
				for (int j = targetCount - 1; j >= 0; j--)
				{
					common[i, j] = source[head + i] == target[head + j] ? common[i + 1, j + 1] + 1 : Math.Max(common[i + 1, j], common[i, j + 1]);
				}
			}

			List<TextDiffLine> lines = new List<TextDiffLine>(Math.Max(source.Length, target.Length));
			for (int k = 0; k < head; k++)
				lines.Add(new TextDiffLine(k, k, TextDiffKind.Equal));
			int s = 0, t = 0, gapSource = 0, gapTarget = 0;
			while (s < sourceCount || t < targetCount)
			{
				if (s < sourceCount && t < targetCount && source[head + s] == target[head + t])
				{
					AddGap(lines, head + gapSource, s - gapSource, head + gapTarget, t - gapTarget);
					lines.Add(new TextDiffLine(head + s, head + t, TextDiffKind.Equal));
					gapSource = ++s;
					gapTarget = ++t;
				}
				else if (t >= targetCount || (s < sourceCount && common[s + 1, t] >= common[s, t + 1]))
					s++;
				else
					t++;
			}
			AddGap(lines, head + gapSource, s - gapSource, head + gapTarget, t - gapTarget);
			for (int k = 0; k < tail; k++)
				lines.Add(new TextDiffLine(head + sourceCount + k, head + targetCount + k, TextDiffKind.Equal));
			return lines;
		}

		/// <summary>
		/// The source's and the target's lines between two shared ones: side by side as changed lines while both have one,
		/// then the longer side's alone.
		/// </summary>
		private static void AddGap(List<TextDiffLine> lines, int sourceStart, int sourceCount, int targetStart, int targetCount)
		{
			for (int k = 0; k < Math.Max(sourceCount, targetCount); k++)
			{
				if (k < sourceCount && k < targetCount)
					lines.Add(new TextDiffLine(sourceStart + k, targetStart + k, TextDiffKind.Changed));
				else if (k < sourceCount)
					lines.Add(new TextDiffLine(sourceStart + k, -1, TextDiffKind.SourceOnly));
				else
					lines.Add(new TextDiffLine(-1, targetStart + k, TextDiffKind.TargetOnly));
			}
		}

		/// <summary>
		/// The text's lines as they are compared.
		/// </summary>
		private static string[] Normalize(string text, bool ignoreCase, bool ignoreWhiteSpace, bool ignoreComments)
		{
			string[] lines = SplitLines(ignoreComments ? StripComments(text) : text);
			for (int i = 0; i < lines.Length; i++)
			{
				if (ignoreWhiteSpace)
					lines[i] = WhiteSpace.Replace(lines[i], " ").Trim();
				if (ignoreCase)
					lines[i] = lines[i].ToUpperInvariant();
			}
			return lines;
		}

		/// <summary>
		/// The text's lines (\r\n, \n or \r end one); null or empty text has none.
		/// </summary>
		public static string[] SplitLines(string text)
		{
			if (string.IsNullOrEmpty(text))
				return new string[0];
			return text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
		}

		/// <summary>
		/// The text without its comments (#, "-- " and "--" at a line's end up to the line's end; /* */ but the versioned
		/// /*! */, which the server runs), outside quotes; a comment's line breaks stay, so the lines keep their numbers.
		/// </summary>
		private static string StripComments(string text)
		{
			if (string.IsNullOrEmpty(text))
				return text;
			StringBuilder result = new StringBuilder(text.Length);
			int i = 0;
			while (i < text.Length)
			{
				char c = text[i];
				char next = i + 1 < text.Length ? text[i + 1] : '\0';
				if (c == '\'' || c == '"' || c == '`')
				{
					int end = i + 1;
					while (end < text.Length)
					{
						if (text[end] == '\\' && c != '`')
							end += 2;
						else if (text[end] == c && end + 1 < text.Length && text[end + 1] == c)
							end += 2;
						else if (text[end] == c)
							break;
						else
							end++;
					}
					end = Math.Min(end + 1, text.Length);
					result.Append(text, i, end - i);
					i = end;
				}
				else if (c == '#' || (c == '-' && next == '-' && (i + 2 >= text.Length || char.IsWhiteSpace(text[i + 2]))))
				{
					while (i < text.Length && text[i] != '\n' && text[i] != '\r')
						i++;
				}
				else if (c == '/' && next == '*' && (i + 2 >= text.Length || text[i + 2] != '!'))
				{
					int end = text.IndexOf("*/", i + 2, StringComparison.Ordinal);
					end = end < 0 ? text.Length : end + 2;
					for (int k = i; k < end; k++)
					{
						if (text[k] == '\n' || text[k] == '\r')
							result.Append(text[k]);
					}
					i = end;
				}
				else
				{
					result.Append(c);
					i++;
				}
			}
			return result.ToString();
		}
	}
}
