using Devart.SytaTor.UI.CommandLineSettingsEditor.Interfaces;

namespace Devart.SytaTor.UI.CommandLineSettingsEditor.ViewModels
{
	/// <summary>
	/// The value of an attribute picked in a dialog.
	/// </summary>
	public class CmdAttributeDialogValueViewModel : CmdAttributeValueViewModel
	{
		public CmdAttributeDialogValueViewModel(CmdEditorBuilderModel model, IAttributeDialogValueConverter converter)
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
