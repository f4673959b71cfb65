/*
 * Pairs three help keywords of the search windows with web help topic names. Register hands that
 * table to CommonHelpKeywords, and the module calls it on attach.
 */
using System.Collections.Generic;
using Devart.Shell.Common;

namespace Devart.SytaTor.SqlSearch
{
	public class SqlSearchHelpKeywords
	{
		public static readonly string SytaTorObjectSearchWindow = "Devart.SytaTor.ObjectSearch.Window";
		public static readonly string CustomAutoFilterWindow = "Devart.SytaTor.Custom.AutoFilter.Window";
		public static readonly string FilterEditorWindow = "Devart.SytaTor.FilterEditor.Window";

		public static void Register()
		{
			// The dictionary initializer throws ArgumentException on a repeated key, so the three
			// keywords must stay distinct.
			CommonHelpKeywords.AddWebKeywordTable(new Dictionary<string, string>
			{
				{SytaTorObjectSearchWindow, "SytaTor_Search_Window"},
				{CustomAutoFilterWindow, "Custom_AutoFilter_Window"},
				{FilterEditorWindow, "Filter_Editor_Window"},
			});
		}
	}
}
