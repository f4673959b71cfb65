using Devart.SytaTor.UI.CommandLineSettingsEditor.Interfaces;

namespace Devart.SytaTor.UI.CommandLineSettingsEditor.Models
{
	/// <summary>
	/// The value of an attribute picked in a dialog (the button of its editor).
	/// </summary>
	public class CmdAttributeButtonEditValueModel : CmdAttributeValueModel
	{
		public CmdAttributeButtonEditValueModel(CmdEditorBuilderModel model, IAttributeDialogValueConverter converter)
			: base(model, converter)
		{
		}

		/// <summary>
		/// Shows the dialog; the value picked is stored. False when the user cancelled.
		/// </summary>
		public bool PickValue()
		{
			return PickDialogValue();
		}
	}
}
