/*
 * Builds one HTML page for a finished schema comparison in memory and writes it in a single step
 * to a path fixed when the renderer is made. Render checks that the comparison has a result, then
 * writes the title and both sides, a count per state, one row per object that options.Includes
 * keeps in the order Order gives, and, when asked, the script GenerateScript produces. Side labels
 * each provider, and Encode escapes every piece of object or provider text placed in the page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Devart.Shell;

namespace Devart.SytaTor.Compare.Report
{
	/// <summary>
	/// The HTML report of a schema comparison: both sides, the count of each state, the objects
	/// (identical ones when the options ask) with both definitions of each that differs, and the
	/// synchronization script when there is a synchronization and the options ask.
	/// </summary>
	public class SchemaComparisonHtmlReportRenderer : IReportRenderer
	{
		private readonly ComparisonReportOptionGroup options;
		private readonly IStorageComparison comparison;
		private readonly SchemaSynchronization synchronization;

		public SchemaComparisonHtmlReportRenderer(ComparisonReportOptionGroup options, IStorageComparison comparison, SchemaSynchronization synchronization, IIocContainer container)
		{
			this.options = options;
			this.comparison = comparison;
			this.synchronization = synchronization;
			// The path, including any timestamp GetReportPath adds, uses the construction time,
			// while the Date line in the page uses the time Render runs.
			ReportPath = options.GetReportPath(".html", DateTime.Now);
		}

		public string ReportPath { get; }

		public void Render()
		{
			if (comparison.Result == null)
				throw new InvalidOperationException("The comparison has not run.");
			StringBuilder html = new StringBuilder();
			string title = string.Format("Schema comparison: {0} and {1}", Side(comparison.SourceProvider), Side(comparison.TargetProvider));
			html.AppendLine("<!DOCTYPE html>").AppendLine("<html><head><meta charset=\"utf-8\"><title>" + Encode(title) + "</title>");
			html.AppendLine("<style>body{font-family:sans-serif}table{border-collapse:collapse}td,th{border:1px solid #999;padding:2px 6px;vertical-align:top}pre{margin:0}</style></head><body>");
			html.AppendLine("<h1>" + Encode(title) + "</h1>");
			html.AppendLine("<p>Source: " + Encode(Side(comparison.SourceProvider)) + "<br>Target: " + Encode(Side(comparison.TargetProvider)) + "<br>Date: " + Encode(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) + "</p>");
			html.AppendLine("<h2>Summary</h2><table><tr><th>State</th><th>Objects</th></tr>");
			// States are listed in this fixed order, and each count covers all compared objects,
			// not only those options.Includes keeps, so the summary can count objects that the
			// table below leaves out.
			foreach (ComparisonState state in new[] { ComparisonState.Source, ComparisonState.Different, ComparisonState.Target, ComparisonState.Equal })
				html.AppendLine("<tr><td>" + CompareUtils.GetComparisonStateName(state) + "</td><td>" + comparison.Result.ComparisonObjects.Count(o => o.State == state) + "</td></tr>");
			html.AppendLine("</table>");
			html.AppendLine("<h2>Objects</h2><table><tr><th>Type</th><th>Name</th><th>State</th><th>Source</th><th>Target</th></tr>");
			foreach (IComparisonObject obj in Order(comparison.Result.ComparisonObjects.Where(options.Includes)))
			{
				ISchemaComparisonObject schemaObject = obj as ISchemaComparisonObject;
				// Only differing objects show their two definitions; rows in other states leave
				// both cells empty.
				bool showText = obj.State == ComparisonState.Different;
				html.Append("<tr><td>" + Encode(obj.ObjectType) + "</td><td>" + Encode(obj.Name) + "</td><td>" + CompareUtils.GetComparisonStateName(obj.State) + "</td>");
				// An object that is not an ISchemaComparisonObject gives null texts here, which
				// Encode turns into an empty pre block.
				html.Append("<td>" + (showText ? "<pre>" + Encode(schemaObject?.SourceText) + "</pre>" : string.Empty) + "</td>");
				html.AppendLine("<td>" + (showText ? "<pre>" + Encode(schemaObject?.TargetText) + "</pre>" : string.Empty) + "</td></tr>");
			}
			html.AppendLine("</table>");
			if (synchronization != null && options.IncludeSyncScript)
				html.AppendLine("<h2>Synchronization script</h2><pre>" + Encode(synchronization.GenerateScript().Text) + "</pre>");
			html.AppendLine("</body></html>");
			// UTF8Encoding(false) writes no byte order mark, which matches the page's utf-8 meta
			// tag; an existing file at the path is overwritten.
			File.WriteAllText(ReportPath, html.ToString(), new UTF8Encoding(false));
		}

		/// <summary>
		/// The objects in the order the options' group mode gives: by state, by type, or by name.
		/// </summary>
		private IEnumerable<IComparisonObject> Order(IEnumerable<IComparisonObject> objects)
		{
			// Any mode other than ByObjectType and None takes the default, which orders by the
			// numeric values of ComparisonState, then by type and name.
			switch (options.GroupMode)
			{
				case GroupMode.ByObjectType:
					return objects.OrderBy(o => o.ObjectType).ThenBy(o => o.Name);
				case GroupMode.None:
					return objects.OrderBy(o => o.Name).ThenBy(o => o.ObjectType);
				default:
					return objects.OrderBy(o => o.State).ThenBy(o => o.ObjectType).ThenBy(o => o.Name);
			}
		}

		private static string Side(IMetadataProvider provider)
		{
			if (provider == null)
				return string.Empty;
			// Only database providers with connection support add a server, so schema Sales on
			// server srv1 reads Sales (srv1) and any other side shows its schema name alone.
			string server = (provider as IDatabaseMetadataProvider)?.ConnectionSupport?.ServerIdentity;
			return string.IsNullOrEmpty(server) ? provider.SchemaName : provider.SchemaName + " (" + server + ")";
		}

		private static string Encode(string text)
		{
			return WebUtility.HtmlEncode(text ?? string.Empty);
		}
	}
}
