using System.Xml;
using System.Xml.Linq;
using Devart.Shell;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Serialization
{
	/// <summary>
	/// The provider-neutral part of the .dgen upgrade: a project without a version is stamped with the current one.
	/// Providers rename the option types their older versions wrote.
	/// </summary>
	public class DgDocumentConverter : IDgDocumentConverter
	{
		public const string XsiNamespace = "http://www.w3.org/2001/XMLSchema-instance";

		public DgDocumentConverter(IIocContainer container)
		{
			Container = container;
		}

		protected IIocContainer Container { get; }

		public virtual bool NeedConvert(XDocument document)
		{
			return document.Root.Attribute("Version") == null;
		}

		public virtual void Convert(XDocument document)
		{
			document.Root.SetAttributeValue("Version", DgDocument.DgenVersion);
		}

		/// <summary>
		/// A namespace manager that resolves the xsi prefix of the options' types in XPath queries.
		/// </summary>
		protected XmlNamespaceManager CreateNamespaceManager()
		{
			XmlNamespaceManager manager = new XmlNamespaceManager(new NameTable());
			manager.AddNamespace("xsi", XsiNamespace);
			return manager;
		}
	}
}
