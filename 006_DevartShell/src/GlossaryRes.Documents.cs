/*
 * Part of GlossaryRes. File dialog filters are written as description|pattern pairs with patterns
 * split by semicolons, and in a caption the & marks the access key.
 */
namespace Devart.Shell
{
	public static partial class GlossaryRes
	{
		public static string Text
		{
			get { return "Text"; }
		}

		public static string TextFileFilter
		{
			get { return "Text Files (*.txt)|*.txt"; }
		}

		public static string XmlFileFilter
		{
			get { return "XML Files (*.xml;*.xsd;*.xsl;*.xslt)|*.xml;*.xsd;*.xsl;*.xslt"; }
		}

		public static string OpenButton
		{
			get { return "&Open"; }
		}

		public static string CancelButton
		{
			get { return "Cancel"; }
		}
	}
}
