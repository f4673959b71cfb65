using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Devart.Shell.Common;

namespace Devart.Shell.Studio
{
	/// <summary>
	/// The layout of the studio's tool windows as user settings: the windows shown, each a ToolWindow element with its
	/// id. Loading a layout resets the layout first (every tool window closed) and then shows the windows it names.
	/// </summary>
	public class StudioWindowsUserSettingsController : UserSettingsProvider
	{
		public override void Save (XmlWriter writer)
		{
			foreach (Guid id in WindowIds.Where(id => ServiceManager.Windows.FindToolWindow(id).Visible))
			{
				writer.WriteStartElement("ToolWindow");
				writer.WriteAttributeString("Id", id.ToString());
				writer.WriteEndElement();
			}
		}

		public override void Load (XmlReader reader)
		{
			List<Guid> shown = new List<Guid>();
			using (XmlReader layout = reader.ReadSubtree())
			{
				while (layout.Read())
				{
					if (layout.NodeType == XmlNodeType.Element && layout.Name == "ToolWindow" && Guid.TryParse(layout.GetAttribute("Id"), out Guid id))
						shown.Add(id);
				}
			}
			if (!ResetWindowsLayout())
				return;
			foreach (Guid id in shown)
				ServiceManager.Windows.FindToolWindow(id)?.Show();
		}

		/// <summary>
		/// Closes every tool window; false when the shell has no tool windows to lay out.
		/// </summary>
		protected virtual bool ResetWindowsLayout ()
		{
			if (!(ServiceManager.Windows is ToolWindowService))
				return false;
			foreach (Guid id in WindowIds)
				ServiceManager.Windows.FindToolWindow(id).Close();
			return true;
		}

		private static IEnumerable<Guid> WindowIds
		{
			get { return (ServiceManager.Windows as ToolWindowService)?.WindowIds ?? Enumerable.Empty<Guid>(); }
		}
	}
}
