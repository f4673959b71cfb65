namespace Devart.SytaTor.UI.CommandLineSettingsEditor.Models
{
	/// <summary>
	/// An attribute (switch) of the command line being built: its key and name, its value, whether it is checked, and
	/// whether it is written (Enabled, kept in the builder model's AttributesToEnabledStatus): checked (or mandatory, or
	/// not listed with a check box), what it depends on holds, and its parent is written.
	/// </summary>
	public class CmdAttributeModel
	{
		public CmdEditorBuilderModel BuilderModel { get; set; }

		public string Key { get; set; }

		public string Name { get; set; }

		public CmdAttributeValueModel Value { get; set; }

		public CmdCompositeAttributeModel Parent { get; set; }

		/// <summary>
		/// Whether the value may be typed in.
		/// </summary>
		public bool AllowInput { get; set; }

		public bool IsMandatory { get; set; }

		/// <summary>
		/// Whether the attribute has a check box; one that has none goes with its parent.
		/// </summary>
		public bool IsListed { get; set; }

		public AttributeDependencyChecker DependencyChecker { get; set; }

		public bool Checked { get; set; }

		/// <summary>
		/// The tool tip given by the builder; else the builder model's description of the key.
		/// </summary>
		public string CustomAttributeToolTip { get; set; }

		public string ToolTip
		{
			get { return CustomAttributeToolTip ?? BuilderModel.GetAttributeDescription(Key); }
		}

		/// <summary>
		/// Whether the attribute can be used: its parent is written and what it depends on holds.
		/// </summary>
		public bool IsAvailable
		{
			get { return (Parent == null || Parent.Enabled) && (DependencyChecker == null || DependencyChecker(BuilderModel.Parameters)); }
		}

		public bool Enabled
		{
			get
			{
				bool enabled;
				return BuilderModel.AttributesToEnabledStatus.TryGetValue(Key, out enabled) && enabled;
			}
		}

		public void UpdateEnabledStatus()
		{
			BuilderModel.AttributesToEnabledStatus[Key] = (IsMandatory || !IsListed || Checked) && IsAvailable;
		}
	}
}
