using Devart.SytaTor.UI.CommandLineSettingsEditor.Interfaces;
using Devart.SytaTor.UI.CommandLineSettingsEditor.ViewModels;

namespace Devart.SytaTor.UI.CommandLineSettingsEditor.Models
{
	/// <summary>
	/// The value of an attribute, typed in: read from and written to the builder's parameters through its converter.
	/// </summary>
	public class CmdAttributeValueModel : CmdAttributeValueViewModel
	{
		public CmdAttributeValueModel(CmdEditorBuilderModel model, IAttributeValueConverter converter)
			: base(model, converter)
		{
		}
	}
}
