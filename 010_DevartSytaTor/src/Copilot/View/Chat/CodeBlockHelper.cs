using System;
using System.Linq;
using DevExpress.Utils.Html;

namespace Devart.SytaTor.Copilot.View.Chat
{
	/// <summary>
	/// Finds the code block a button of a message belongs to: the nearest enclosing element holding code lines (the
	/// "code-line" elements Markdown writes). The block is known by its code, the lines' text one a line.
	/// </summary>
	internal static class CodeBlockHelper
	{
		public static string GetBlockId(DxHtmlElement element)
		{
			for (DxHtmlElement block = element; block != null; block = block.ParentElement)
			{
				DxHtmlElement[] lines = block.FindElementsByClass("code-line");
				if (lines.Length > 0)
					return string.Join(Environment.NewLine, lines.Select(l => (l.InnerText ?? string.Empty).Replace('\u00A0', ' ').TrimEnd('\u200E', ' ')));
			}
			return null;
		}
	}
}
