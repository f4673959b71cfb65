namespace Devart.SytaTor.UI.CommandLineSettingsEditor.ViewModels
{
	/// <summary>
	/// An attribute (switch) of the command line being built: its key and name, whether it is written (Enabled, kept in
	/// the model's AttributesToEnabledStatus), whether it may be typed in, and its value.
	/// </summary>
	public class CmdAttributeViewModel
	{
		private readonly CmdEditorBuilderModel model;

		public CmdAttributeViewModel(CmdEditorBuilderModel model, string key, string name, CmdAttributeValueViewModel value, bool allowInput)
		{
			this.model = model;
			Key = key;
			Name = name;
			Value = value;
			AllowInput = allowInput;
		}

		public string Key { get; }

		public string Name { get; }

		public CmdAttributeValueViewModel Value { get; }

		public bool AllowInput { get; }

		public bool Enabled
		{
			get { return model.AttributesToEnabledStatus[Key]; }
			set { model.AttributesToEnabledStatus[Key] = value; }
		}
	}
}
