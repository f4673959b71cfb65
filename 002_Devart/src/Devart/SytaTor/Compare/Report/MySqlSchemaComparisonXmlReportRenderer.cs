/*
 * Writes a schema comparison as a plain XML document. The root element carries the time the report
 * was made, followed by the names of both schemas and one element for each included object.
 * Objects are sorted by state, then by type, then by name. Both definitions are written only for
 * objects that differ. The synchronization script is generated and written only when there is a
 * synchronization object and the options ask for the script.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;

namespace Devart.SytaTor.Compare.Report
{
	/// <summary>
	/// The XML report of a MySQL schema comparison: both sides, each object the options include
	/// with its state, operation and (when it differs) both definitions, and the synchronization
	/// script when there is one and the options ask.
	/// </summary>
	public class MySqlSchemaComparisonXmlReportRenderer : IReportRenderer
	{
		private readonly ComparisonReportOptionGroup options;
		private readonly IStorageComparison comparison;
		private readonly SchemaSynchronization synchronization;

		public MySqlSchemaComparisonXmlReportRenderer(ComparisonReportOptionGroup options, IStorageComparison comparison, SchemaSynchronization synchronization)
		{
			this.options = options;
			this.comparison = comparison;
			this.synchronization = synchronization;
			ReportPath = options.GetReportPath(".xml", DateTime.Now);
		}

		public string ReportPath { get; }

		public void Render()
		{
			// Render is only allowed after the comparison has run; without a result it throws
			// before any file is created.
			if (comparison.Result == null)
				throw new InvalidOperationException("The comparison has not run.");
			XmlWriterSettings settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
			using (XmlWriter writer = XmlWriter.Create(ReportPath, settings))
			{
				writer.WriteStartElement("SchemaComparison");
				// The time is written in local form, with its offset.
				writer.WriteAttributeString("Date", XmlConvert.ToString(DateTime.Now, XmlDateTimeSerializationMode.Local));
				// A missing provider gives an empty element rather than an exception.
				writer.WriteElementString("Source", comparison.SourceProvider?.SchemaName ?? string.Empty);
				writer.WriteElementString("Target", comparison.TargetProvider?.SchemaName ?? string.Empty);
				writer.WriteStartElement("Objects");
				foreach (IComparisonObject obj in comparison.Result.ComparisonObjects.Where(options.Includes).OrderBy(o => o.State).ThenBy(o => o.ObjectType).ThenBy(o => o.Name))
				{
					ISchemaComparisonObject schemaObject = obj as ISchemaComparisonObject;
					writer.WriteStartElement("Object");
					writer.WriteAttributeString("Type", obj.ObjectType);
					writer.WriteAttributeString("Name", obj.Name);
					writer.WriteAttributeString("State", CompareUtils.GetComparisonStateName(obj.State));
					// An object that is not a SchemaComparisonObject is reported with the Nothing
					// operation.
					writer.WriteAttributeString("Operation", CompareUtils.GetOperationName((obj as SchemaComparisonObject)?.Operation ?? SyncActions.Nothing));
					if (obj.State == ComparisonState.Different && schemaObject != null)
					{
						writer.WriteElementString("SourceDdl", schemaObject.SourceText ?? string.Empty);
						writer.WriteElementString("TargetDdl", schemaObject.TargetText ?? string.Empty);
					}
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
				if (synchronization != null && options.IncludeSyncScript)
					writer.WriteElementString("SynchronizationScript", synchronization.GenerateScript().Text);
				writer.WriteEndElement();
			}
		}
	}
}
