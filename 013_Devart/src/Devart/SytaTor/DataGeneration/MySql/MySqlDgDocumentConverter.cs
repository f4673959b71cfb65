/*
 * Upgrades saved MySQL data generation XML documents. NeedConvert first defers to the base
 * converter, then reads the root Version attribute and, for each version range, looks for xsi:type
 * names that this converter replaces with MySQL-specific class names. Convert runs the base
 * conversion when the base needs it, stamps the current version, and then rewrites every matching
 * xsi:type whatever the old version was. Each Has method shares its XPath with its Convert
 * counterpart, so the two must change together.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Serialization;
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.Shell;
using Devart.SytaTor.Utils;

namespace Devart.SytaTor.DataGeneration.MySql
{
    internal sealed class MySqlDgDocumentConverter : DgDocumentConverter
    {
        public MySqlDgDocumentConverter(IIocContainer container) : base(container) { }

        /// <summary>
        /// The thresholds are as follows. Version 5.0 or lower checks enum items and time, real and
        /// float options; below 6.0 checks database table values options; below 7.0 checks Python
        /// options; below 7.2 checks date options. A document at 6.5 is therefore flagged only by
        /// Python or date options, and one at 7.2 or later only through the base check.
        /// </summary>
        public override bool NeedConvert(XDocument document)
        {            
            if (base.NeedConvert(document))
            {
                return true;
            }

            XAttribute versionAttribute = document.Root.Attribute("Version");
            Version version;
            // An unparsable version falls back to 0.0, which is below every threshold, so every
            // check runs.
            if (!Version.TryParse(versionAttribute.Value, out version))
            {
                version = new Version();
            } 

            // A parsed "5.0" equals Version(5, 0) and is still checked, while "5.0.1" compares
            // greater and skips this block.
            if (version <= new Version(5, 0))
            {
                var namespaceManager = base.CreateNamespaceManager();
                // versionAttribute.Document is the document passed in, and the checks stop at the
                // first match.
                if (this.HasMySqlEnumItems(versionAttribute.Document, namespaceManager) ||
                        this.HasTimeGeneratorOptions(versionAttribute.Document, namespaceManager) ||
                        this.HasRealGeneratorOptions(versionAttribute.Document, namespaceManager)||
                        this.HasFloatGeneratorOptions(versionAttribute.Document, namespaceManager))
                {
                    return true;
                }
            }

            if (version < new Version(6, 0))
            {
                if (HasDatabaseTableValuesGeneratorOptions(versionAttribute.Document, base.CreateNamespaceManager()))
                {
                    return true;
                }
            }

            if (version < new Version(7, 0))
            {
                if (HasPythonGeneratorOptions(versionAttribute.Document, base.CreateNamespaceManager()))
                {
                    return true;
                }
            }

            return version < new Version(7, 2) && HasDateGeneratorOptions(versionAttribute.Document, base.CreateNamespaceManager());
        }

        /// <summary>
        /// Unlike NeedConvert, the renames are not gated by version. Each rename touches only nodes
        /// that still carry an old name, and no new name equals an old one, so a second run changes
        /// nothing here except the Version stamp.
        /// </summary>
        public override void Convert(XDocument document)
        {
            // The base conversion runs only when the base converter says it is needed; the MySQL
            // renames below run either way.
            if (base.NeedConvert(document))
            {
                base.Convert(document);
            }

            document.Root.SetAttributeValue("Version", DgDocument.DgenVersion);

            // Only the xsi prefix is registered because the queries name their elements without a
            // prefix, and in XPath that matches only elements in no namespace.
            XmlNamespaceManager nm = new XmlNamespaceManager(new NameTable());
            nm.AddNamespace(@"xsi", @"http://www.w3.org/2001/XMLSchema-instance");

            this.ConvertMySqlEnumItems(document, nm);
            // Real options become MySqlFloatGeneratorOptions and float options become
            // MySqlDoubleGeneratorOptions. The float query looks for 'FloatGeneratorOptions', so
            // it never picks up nodes already renamed by the real step, and these two calls can
            // run in either order.
            this.ConvertRealGeneratorOptions(document, nm);
            this.ConvertFloatGeneratorOptions(document, nm);
            this.ConvertDateGeneratorOptions(document, nm);
            this.ConvertTimeGeneratorOptions(document, nm);
            this.ConvertDatabaseTableValuesGeneratorOptions(document, nm);
            this.ConvertPythonGeneratorOptions(document, nm);
        }

        private bool HasMySqlEnumItems(XDocument document, XmlNamespaceManager namespaceManager)
        {
            return document.Root.XPathSelectElement(@"//WeightedListItem/Value[@xsi:type='MySqlEnumItem']", namespaceManager) != null;
        }

        private void ConvertMySqlEnumItems(XDocument document, XmlNamespaceManager namespaceManager)
        {
            var enumNodes = document.Root.XPathSelectElements(@"//WeightedListItem/Value[@xsi:type='MySqlEnumItem']", namespaceManager);
            foreach (var node in enumNodes)
            {
                // Setting the xsi-qualified attribute replaces the existing xsi:type value;
                // typeof(...).Name supplies the bare class name with no namespace.
                node.SetAttributeValue(XName.Get("type", namespaceManager.LookupNamespace("xsi")), typeof(EnumItem).Name);
            }
        }

        private bool HasRealGeneratorOptions(XDocument document, XmlNamespaceManager namespaceManager)
        {
            return document.Root.XPathSelectElement(@"//GeneratorOptions[@xsi:type='RealGeneratorOptions']", namespaceManager) != null;
        }

        private void ConvertRealGeneratorOptions(XDocument document, XmlNamespaceManager namespaceManager)
        {
            var realOptionsNodes = document.Root.XPathSelectElements(@"//GeneratorOptions[@xsi:type='RealGeneratorOptions']", namespaceManager);
            foreach (var node in realOptionsNodes)
            {
                node.SetAttributeValue(XName.Get("type", namespaceManager.LookupNamespace("xsi")), typeof(MySqlFloatGeneratorOptions).Name);
            }
        }

        private bool HasTimeGeneratorOptions(XDocument document, XmlNamespaceManager namespaceManager)
        {
            return document.Root.XPathSelectElement(@"//GeneratorOptions[@xsi:type='TimeGeneratorOptions']", namespaceManager) != null;
        }

        /// <summary>
        /// NeedConvert checks this only below version 7.2, while Convert applies the date rename at
        /// any version.
        /// </summary>
        private bool HasDateGeneratorOptions(XDocument document, XmlNamespaceManager namespaceManager)
        {
            return document.Root.XPathSelectElement(@"//GeneratorOptions[@xsi:type='DateGeneratorOptions']", namespaceManager) != null;
        }

        private void ConvertDateGeneratorOptions(XDocument document, XmlNamespaceManager namespaceManager)
        {
            var dateOptionsNodes = document.Root.XPathSelectElements(@"//GeneratorOptions[@xsi:type='DateGeneratorOptions']", namespaceManager);
            foreach (var node in dateOptionsNodes)
            {
                node.SetAttributeValue(XName.Get("type", namespaceManager.LookupNamespace("xsi")), typeof(MySqlDateGeneratorOptions).Name);
            }
        }

        private void ConvertTimeGeneratorOptions(XDocument document, XmlNamespaceManager namespaceManager)
        {
            var timeOptionsNodes = document.Root.XPathSelectElements(@"//GeneratorOptions[@xsi:type='TimeGeneratorOptions']", namespaceManager);
            foreach (var node in timeOptionsNodes)
            {
                node.SetAttributeValue(XName.Get("type", namespaceManager.LookupNamespace("xsi")), typeof(MySqlTimeGeneratorOptions).Name);
            }
        }

        private bool HasPythonGeneratorOptions(XDocument document, XmlNamespaceManager namespaceManager)
        {
            return document.Root.XPathSelectElement(@"//GeneratorOptions[@xsi:type='PythonGeneratorOptions']", namespaceManager) != null;
        }

        private void ConvertPythonGeneratorOptions(XDocument document, XmlNamespaceManager namespaceManager)
        {
            var pythonOptionsNodes = document.Root.XPathSelectElements(@"//GeneratorOptions[@xsi:type='PythonGeneratorOptions']", namespaceManager);
            foreach (var node in pythonOptionsNodes)
            {
                node.SetAttributeValue(XName.Get("type", namespaceManager.LookupNamespace("xsi")), typeof(MySqlPythonGeneratorOptions).Name);
            }
        }

        private bool HasFloatGeneratorOptions(XDocument document, XmlNamespaceManager namespaceManager)
        {
            return document.Root.XPathSelectElement(@"//GeneratorOptions[@xsi:type='FloatGeneratorOptions']", namespaceManager) != null;
        }

        private void ConvertFloatGeneratorOptions(XDocument document, XmlNamespaceManager namespaceManager)
        {
            var floatOptionsNodes = document.Root.XPathSelectElements(@"//GeneratorOptions[@xsi:type='FloatGeneratorOptions']", namespaceManager);
            foreach (var node in floatOptionsNodes)
            {
                node.SetAttributeValue(XName.Get("type", namespaceManager.LookupNamespace("xsi")), typeof(MySqlDoubleGeneratorOptions).Name);
            }
        }

        private bool HasDatabaseTableValuesGeneratorOptions(XDocument document, XmlNamespaceManager namespaceManager)
        {
            return document.Root.XPathSelectElement(@"//GeneratorOptions[@xsi:type='DatabaseTableValuesGeneratorOptions']", namespaceManager) != null;
        }

        private void ConvertDatabaseTableValuesGeneratorOptions(XDocument document, XmlNamespaceManager namespaceManager)
        {
            var databaseTableValuesNodes = document.Root.XPathSelectElements(@"//GeneratorOptions[@xsi:type='DatabaseTableValuesGeneratorOptions']", namespaceManager);
            foreach (var node in databaseTableValuesNodes)
            {
                node.SetAttributeValue(XName.Get("type", namespaceManager.LookupNamespace("xsi")), typeof(MySqlDatabaseTableValuesGeneratorOptions).Name);
            }
        }
    }
}
