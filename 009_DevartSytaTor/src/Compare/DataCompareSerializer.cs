/*
 * Writes and reads the data-comparison part of a comparison document under the DataComparison
 * root, with the base serializer calling WriteContent and ReadContent and taking
 * DataComparisonOptions as its option group. WriteContent emits the table list, then the column
 * and filter settings; ReadContent restores the table list only, replacing whatever the comparison
 * held.
 */
using System.Linq;
using System.Xml;
using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// A data comparison document also keeps the tables chosen for the comparison.
	/// </summary>
	public class DataCompareSerializer : CompareSerializer
	{
		public DataCompareSerializer(IIocContainer container)
			: base(container)
		{
		}

		protected override string RootElement
		{
			get { return "DataComparison"; }
		}

		protected override IOptionGroup CreateOptions()
		{
			return new DataComparisonOptions();
		}

		protected override void WriteContent(XmlWriter writer, IStorageComparison comparison)
		{
			writer.WriteStartElement("Tables");
			// A comparison that is not a DataComparison, or has no table list, still gets an empty
			// Tables element.
			foreach (string table in (comparison as DataComparison)?.Tables ?? Enumerable.Empty<string>())
			{
				writer.WriteStartElement("Table");
				writer.WriteAttributeString("Name", table);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			if (comparison is DataComparison data)
			{
				writer.WriteElementString("HideUnmodifiedColumns", data.HideUnmodifiedColumns.ToString());
				writer.WriteStartElement("Filter");
				// The filter state is written as its integer value in invariant culture, so the
				// text does not depend on the machine's locale.
				writer.WriteAttributeString("Value", ((int)data.FilterState).ToString(System.Globalization.CultureInfo.InvariantCulture));
				writer.WriteEndElement();
			}
		}

		protected override void ReadContent(XmlElement root, IStorageComparison comparison)
		{
			if (!(comparison is DataComparison dataComparison))
				return;
			dataComparison.Tables.Clear();
			foreach (XmlElement table in root["Tables"]?.ChildNodes.OfType<XmlElement>() ?? Enumerable.Empty<XmlElement>())
				dataComparison.Tables.Add(table.GetAttribute("Name"));
		}
	}
}
