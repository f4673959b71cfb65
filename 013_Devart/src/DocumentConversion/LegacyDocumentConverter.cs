/*
 * Upgrades older data generator documents in place. NeedConvert reads the document's version
 * attribute, decides whether an upgrade is needed and stores that verdict in an instance field.
 * Convert reads the field, so NeedConvert must run first on the same document. Convert then stamps
 * the root with the current version and rewrites legacy xsi:type names for MySQL enum items and
 * for real, float and time generator options. The four private probes run the same XPath queries
 * as Convert to detect those legacy types.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Serialization;

namespace DocumentConversion {
	sealed class LegacyDocumentConverter : IDgDocumentConverter {
		DgDocumentConverter baseConverter;
		/// <summary>
		/// Set by NeedConvert and read by Convert; it starts false, so Convert does nothing until
		/// NeedConvert has returned true.
		/// </summary>
		Boolean needConvert;
		DgRegistrator registrator;
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LegacyDocumentConverter(DgRegistrator argument) : base() {
			DgDocumentConverter documentConverter;
			documentConverter = new DgDocumentConverter(argument);
			this.baseConverter = documentConverter;
			this.registrator = argument;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Boolean NeedConvert(XAttribute attribute) {
			// True when the version is 5.0 or lower and any legacy type is present, or when the
			// version is lower than DgenVersion. For example, "4.5" with a MySqlEnumItem value is
			// true. InvariantCulture makes "4.5" parse with a dot under any locale, and a
			// non-numeric version makes Double.Parse throw.
			this.needConvert = Double.Parse(attribute.Value, CultureInfo.InvariantCulture) <= 5.0 && this.HasMySqlEnumItems(attribute.Document) || Double.Parse(attribute.Value, CultureInfo.InvariantCulture) <= 5.0 && this.HasTimeGeneratorOptions(attribute.Document) || Double.Parse(attribute.Value, CultureInfo.InvariantCulture) <= 5.0 && this.HasRealGeneratorOptions(attribute.Document) || Double.Parse(attribute.Value, CultureInfo.InvariantCulture) <= 5.0 && this.HasFloatGeneratorOptions(attribute.Document) || attribute != null && Double.Parse(attribute.Value, CultureInfo.InvariantCulture) < Double.Parse(DocSerializeModel.DgenVersion, CultureInfo.InvariantCulture);
			return this.needConvert;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Convert(XDocument document) {
			// The flag holds the result of the last NeedConvert call, so checking one document and
			// converting another on the same instance uses the wrong verdict.
			if (!this.needConvert) {
				return;
			}
			XAttribute xAttribute;
			// Writes the current version, overwriting the attribute or adding it, so the version
			// comparison in NeedConvert no longer triggers for this document.
			if(document.Root.Attribute("Version") != null) {
				document.Root.Attribute("Version").Value = DocSerializeModel.DgenVersion;
			} else {
				xAttribute = new XAttribute("Version", DocSerializeModel.DgenVersion);
				document.Root.Add(xAttribute);
			}
			XmlNamespaceManager namespaceManager;
			// The xsi prefix must map to the schema-instance namespace, or the XPath queries below
			// cannot match the xsi:type attributes.
			namespaceManager = new XmlNamespaceManager(new NameTable());
			namespaceManager.AddNamespace("xsi", "http://www.w3.org/2001/XMLSchema-instance");
			IEnumerable<XElement> enumNodes;
			enumNodes = document.Root.XPathSelectElements("//WeightedListItem/Value[@xsi:type='MySqlEnumItem']", (IXmlNamespaceResolver)namespaceManager);
			foreach (XElement current in enumNodes)
			{
				XAttribute firstAttribute;
				firstAttribute = current.FirstAttribute;
				// The rename targets the first attribute. If some other attribute comes first, its
				// value will not equal the legacy name, and the element is left unchanged.
				if((current.HasAttributes && firstAttribute.Value == "MySqlEnumItem")) {
					// typeof(...).Name keeps the written name in step with the class name.
					firstAttribute.Value = typeof(EnumItem).Name;
				}
			}
			IEnumerable<XElement> realOptionsNodes;
			realOptionsNodes = document.Root.XPathSelectElements("//GeneratorOptions[@xsi:type='RealGeneratorOptions']", (IXmlNamespaceResolver)namespaceManager);
			foreach (XElement current2 in realOptionsNodes)
			{
				XAttribute firstAttribute;
				firstAttribute = current2.FirstAttribute;
				if((current2.HasAttributes && firstAttribute.Value == "RealGeneratorOptions")) {
					// The new names never equal the names the later queries look for, so each
					// element is renamed at most once whatever the order of the passes.
					firstAttribute.Value = typeof(MySqlFloatGeneratorOptions).Name;
				}
			}
			IEnumerable<XElement> floatOptionsNodes;
			floatOptionsNodes = document.Root.XPathSelectElements("//GeneratorOptions[@xsi:type='FloatGeneratorOptions']", (IXmlNamespaceResolver)namespaceManager);
			foreach (XElement current3 in floatOptionsNodes)
			{
				XAttribute firstAttribute;
				firstAttribute = current3.FirstAttribute;
				if((current3.HasAttributes && firstAttribute.Value == "FloatGeneratorOptions")) {
					firstAttribute.Value = typeof(MySqlDoubleGeneratorOptions).Name;
				}
			}
			IEnumerable<XElement> timeOptionsNodes;
			timeOptionsNodes = document.Root.XPathSelectElements("//GeneratorOptions[@xsi:type='TimeGeneratorOptions']", (IXmlNamespaceResolver)namespaceManager);
			foreach (XElement current4 in timeOptionsNodes)
			{
				XAttribute firstAttribute;
				firstAttribute = current4.FirstAttribute;
				if((current4.HasAttributes && firstAttribute.Value == "TimeGeneratorOptions")) {
					firstAttribute.Value = typeof(MySqlTimeGeneratorOptions).Name;
				}
			}
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		Boolean HasMySqlEnumItems(XDocument document) {
			XmlNamespaceManager namespaceManager;
			namespaceManager = new XmlNamespaceManager(new NameTable());
			namespaceManager.AddNamespace("xsi", "http://www.w3.org/2001/XMLSchema-instance");
			return document.Root.XPathSelectElement("//WeightedListItem/Value[@xsi:type='MySqlEnumItem']", namespaceManager) != null;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		Boolean HasRealGeneratorOptions(XDocument document) {
			XmlNamespaceManager namespaceManager;
			namespaceManager = new XmlNamespaceManager(new NameTable());
			namespaceManager.AddNamespace("xsi", "http://www.w3.org/2001/XMLSchema-instance");
			return document.Root.XPathSelectElement("//GeneratorOptions[@xsi:type='RealGeneratorOptions']", namespaceManager) != null;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		Boolean HasTimeGeneratorOptions(XDocument document) {
			XmlNamespaceManager namespaceManager;
			namespaceManager = new XmlNamespaceManager(new NameTable());
			namespaceManager.AddNamespace("xsi", "http://www.w3.org/2001/XMLSchema-instance");
			return document.Root.XPathSelectElement("//GeneratorOptions[@xsi:type='TimeGeneratorOptions']", namespaceManager) != null;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		Boolean HasFloatGeneratorOptions(XDocument document) {
			XmlNamespaceManager namespaceManager;
			namespaceManager = new XmlNamespaceManager(new NameTable());
			namespaceManager.AddNamespace("xsi", "http://www.w3.org/2001/XMLSchema-instance");
			return document.Root.XPathSelectElement("//GeneratorOptions[@xsi:type='FloatGeneratorOptions']", namespaceManager) != null;
		}
	}
}
