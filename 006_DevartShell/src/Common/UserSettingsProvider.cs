using System.Linq;
using System.Reflection;
using System.Xml;

namespace Devart.Shell.Common
{
	/// <summary>
	/// Carries the option groups its UserSettingsOption attributes name into and out of a user-settings file: each group as
	/// an OptionGroup element named after it, its content written and read by the group itself.
	/// </summary>
	public class UserSettingsProvider
	{
		public UserSettingsOptionAttribute[] Options
		{
			get { return GetType().GetCustomAttributes<UserSettingsOptionAttribute>().ToArray(); }
		}

		public virtual void Save (XmlWriter writer)
		{
			foreach (UserSettingsOptionAttribute option in Options)
			{
				if (!(ServiceManager.Options.GetOptionGroup(option.OptionGroup) is Devart.Shell.OptionGroup group))
					continue;
				writer.WriteStartElement("OptionGroup");
				writer.WriteAttributeString("Name", option.OptionGroup);
				group.Save(writer);
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Reads the OptionGroup elements of the groups this provider carries from the element the reader is on; the
		/// option service is told of each group read.
		/// </summary>
		public virtual void Load (XmlReader reader)
		{
			if (reader.IsEmptyElement)
				return;
			int depth = reader.Depth;
			reader.Read();
			while (!reader.EOF && !(reader.NodeType == XmlNodeType.EndElement && reader.Depth == depth))
			{
				string name = reader.NodeType == XmlNodeType.Element && reader.Name == "OptionGroup" ? reader.GetAttribute("Name") : null;
				if (name == null || !Options.Any(o => o.OptionGroup == name))
				{
					if (reader.NodeType == XmlNodeType.Element)
						reader.Skip();
					else
						reader.Read();
					continue;
				}
				IOptionGroup edit = ServiceManager.Options.StartEditGroup(name);
				using (XmlReader group = reader.ReadSubtree())
				{
					group.MoveToContent();
					((Devart.Shell.OptionGroup)edit).Load(group);
				}
				ServiceManager.Options.FinishEditGroup(name, true);
				reader.Read();
			}
		}
	}
}
