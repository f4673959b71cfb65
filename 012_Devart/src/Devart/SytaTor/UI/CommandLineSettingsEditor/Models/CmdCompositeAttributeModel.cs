using System.Collections.Generic;

namespace Devart.SytaTor.UI.CommandLineSettingsEditor.Models
{
	/// <summary>
	/// An attribute that holds others, written only while it is.
	/// </summary>
	public class CmdCompositeAttributeModel : CmdAttributeModel
	{
		public IList<CmdAttributeModel> Children { get; } = new List<CmdAttributeModel>();

		public void Add(CmdAttributeModel attribute)
		{
			attribute.Parent = this;
			Children.Add(attribute);
			attribute.UpdateEnabledStatus();
		}
	}
}
