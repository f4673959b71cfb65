using System;
using System.IO;
using System.Xml;

namespace Devart.Shell
{
	/// <summary>
	/// Keeps option groups in the shell's settings directory, one file a group (Options\&lt;group&gt;.xml): the group writes
	/// its own content inside the file's Options element through OptionGroup.Save(XmlWriter) and reads it back through
	/// OptionGroup.Load(XmlReader), so a group that overrides them keeps its own data. Without a running shell nothing is read
	/// or written.
	/// </summary>
	public static class OptionStore
	{
		public static string GetFileName (string groupName)
		{
			string directory = ServiceManager.Shell?.GetDirectory(ShellDirectoryType.Settings);
			return string.IsNullOrEmpty(directory) ? null : Path.Combine(directory, "Options", groupName + ".xml");
		}

		public static void Save (IOptionGroup group)
		{
			string fileName = GetFileName(group.Name);
			if (fileName == null || !(group is OptionGroup optionGroup))
				return;
			Directory.CreateDirectory(Path.GetDirectoryName(fileName));
			using (XmlWriter writer = XmlWriter.Create(fileName, new XmlWriterSettings { Indent = true }))
			{
				writer.WriteStartElement("Options");
				writer.WriteAttributeString("Group", group.Name);
				optionGroup.Save(writer);
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Hands the saved file to the group; a file that does not read leaves the group with what it read up to the fault.
		/// </summary>
		public static void Load (IOptionGroup group)
		{
			string fileName = GetFileName(group.Name);
			if (fileName == null || !File.Exists(fileName) || !(group is OptionGroup optionGroup))
				return;
			try
			{
				using (XmlReader reader = XmlReader.Create(fileName, new XmlReaderSettings { IgnoreWhitespace = true, IgnoreComments = true }))
				{
					reader.MoveToContent();
					optionGroup.Load(reader);
				}
			}
			catch (Exception exception) when (exception is XmlException || exception is FormatException || exception is ArgumentException || exception is OverflowException || exception is InvalidOperationException)
			{
				Common.Tracer.WriteException(exception);
			}
		}
	}
}
