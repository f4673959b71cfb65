using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Devart.Shell
{
	/// <summary>
	/// Keeps option groups in the shell's settings directory, one file a group (Options\&lt;group&gt;.xml): each option whose
	/// value differs from its default, as invariant text. Without a running shell nothing is read or written.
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
			if (fileName == null)
				return;
			OptionGroup defaults = group as OptionGroup;
			XElement root = new XElement("Options", new XAttribute("Group", group.Name));
			foreach (string optionName in group.OptionNames.Distinct())
			{
				object value = group.GetValue(optionName);
				if (value == null || (defaults != null && Equals(value, defaults.GetDefaultValue(optionName))))
					continue;
				root.Add(new XElement("Option", new XAttribute("Name", optionName), TypeDescriptor.GetConverter(value.GetType()).ConvertToInvariantString(value)));
			}
			Directory.CreateDirectory(Path.GetDirectoryName(fileName));
			root.Save(fileName);
		}

		/// <summary>
		/// Sets the saved values on the group; an option the group no longer has, or a value that no longer reads, keeps its default.
		/// </summary>
		public static void Load (IOptionGroup group)
		{
			string fileName = GetFileName(group.Name);
			if (fileName == null || !File.Exists(fileName))
				return;
			XElement root;
			try
			{
				root = XElement.Load(fileName);
			}
			catch (System.Xml.XmlException exception)
			{
				Common.Tracer.WriteException(exception);
				return;
			}
			foreach (XElement option in root.Elements("Option"))
			{
				string optionName = (string)option.Attribute("Name");
				if (optionName == null || !group.IsOptionSupported(optionName))
					continue;
				object current = group.GetValue(optionName) ?? (group as OptionGroup)?.GetDefaultValue(optionName);
				try
				{
					object value = current == null ? option.Value : TypeDescriptor.GetConverter(current.GetType()).ConvertFromInvariantString(option.Value);
					group.SetValue(optionName, value);
				}
				catch (Exception exception) when (exception is FormatException || exception is NotSupportedException || exception is ArgumentException)
				{
					Common.Tracer.WriteException(exception);
				}
			}
		}
	}
}
