using System;
using System.Xml;

namespace Devart.SytaTor.Compare.Model
{
	/// <summary>
	/// Reads and writes an objects filter file: one element a row, with its type, check and
	/// include mode, and its rule as the text. A set read from a file is named by the file's path.
	/// </summary>
	public static class FilterXmlSerializer
	{
		public static void Serialize(string fileName, FiltersCollection filters)
		{
			XmlWriterSettings settings = new XmlWriterSettings { Indent = true };
			using (XmlWriter writer = XmlWriter.Create(fileName, settings))
			{
				writer.WriteStartElement("ObjectsFilter");
				foreach (FilterViewModel row in filters)
				{
					writer.WriteStartElement("Filter");
					writer.WriteAttributeString("ObjectType", row.Name.ObjectName);
					writer.WriteAttributeString("Checked", row.Checked.HasValue ? XmlConvert.ToString(row.Checked.Value) : string.Empty);
					writer.WriteAttributeString("Include", XmlConvert.ToString(row.Include));
					writer.WriteString(row.Filter ?? string.Empty);
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
		}

		public static FiltersCollection Deserialize(string fileName)
		{
			FiltersCollection filters = new FiltersCollection { Name = fileName };
			XmlDocument document = new XmlDocument();
			document.Load(fileName);
			if (document.DocumentElement == null || document.DocumentElement.Name != "ObjectsFilter")
				throw new FormatException(fileName + " is not an objects filter file.");
			foreach (XmlElement element in document.DocumentElement.SelectNodes("Filter"))
			{
				string isChecked = element.GetAttribute("Checked");
				filters.Add(new FilterViewModel
				{
					Name = new FilterImagedValue(element.GetAttribute("ObjectType")),
					Checked = string.IsNullOrEmpty(isChecked) ? (bool?)null : XmlConvert.ToBoolean(isChecked),
					Include = XmlConvert.ToBoolean(element.GetAttribute("Include")),
					Filter = element.InnerText
				});
			}
			return filters;
		}
	}
}
