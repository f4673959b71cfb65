using Devart.SytaTor.UI.CommandLineSettingsEditor.Interfaces;

namespace Devart.SytaTor.UI.CommandLineSettingsEditor.ViewModels
{
	/// <summary>
	/// The value of an attribute, typed in: read from and written to the builder's parameters through its converter.
	/// </summary>
	public class CmdAttributeValueViewModel
	{
		public CmdAttributeValueViewModel(CmdEditorBuilderModel model, IAttributeValueConverter converter)
		{
			Model = model;
			Converter = converter;
		}

		public CmdEditorBuilderModel Model { get; }

		public IAttributeValueConverter Converter { get; }

		public object Value
		{
			get { return Converter.GetValueFromModel(Model); }
			set { Converter.SetValueToModel(Model, value); }
		}

		/// <summary>
		/// Shows the dialog of the value's converter; the value picked is stored. False when the user cancelled.
		/// </summary>
		protected bool PickDialogValue()
		{
			object value;
			if (!((IAttributeDialogValueConverter)Converter).GetDialogValue(out value, Model))
				return false;
			Value = value;
			return true;
		}
	}
}
