using System.Xml;

namespace Devart.Shell.Common.ObjectSerializer
{
	/// <summary>
	/// Where an object's values are saved: an XML writer, and how the elements written are named.
	/// </summary>
	public class XmlStorage
	{
		public XmlStorage (XmlWriter writer, NamingConvention namingConvention)
		{
			Writer = writer;
			NamingConvention = namingConvention;
		}

		public XmlWriter Writer { get; }

		public NamingConvention NamingConvention { get; }
	}
}
