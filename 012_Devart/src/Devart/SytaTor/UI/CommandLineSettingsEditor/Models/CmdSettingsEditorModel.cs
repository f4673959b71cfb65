using System.Collections.Generic;

namespace Devart.SytaTor.UI.CommandLineSettingsEditor.Models
{
	/// <summary>
	/// What the command-line editor form shows: a builder's attribute tree over its model, and the command text they make.
	/// After a check or a value changes, Refresh works out again which attributes are written.
	/// </summary>
	public class CmdSettingsEditorModel
	{
		public CmdSettingsEditorModel(CmdEditorBuilderModel builderModel, IList<CmdAttributeModel> attributes)
		{
			BuilderModel = builderModel;
			Attributes = attributes;
			Refresh();
		}

		public CmdEditorBuilderModel BuilderModel { get; }

		public IList<CmdAttributeModel> Attributes { get; }

		/// <summary>
		/// Every attribute, each parent before its children.
		/// </summary>
		public IEnumerable<CmdAttributeModel> AllAttributes
		{
			get { return Flatten(Attributes); }
		}

		public CmdAttributeModel this[string key]
		{
			get
			{
				foreach (CmdAttributeModel attribute in AllAttributes)
				{
					if (attribute.Key == key)
						return attribute;
				}
				return null;
			}
		}

		public void SetChecked(CmdAttributeModel attribute, bool value)
		{
			attribute.Checked = value;
			Refresh();
		}

		public void Refresh()
		{
			foreach (CmdAttributeModel attribute in AllAttributes)
				attribute.UpdateEnabledStatus();
		}

		public string GetCmdText()
		{
			return BuilderModel.GetCmdText();
		}

		public void SaveCommandLine(string fileName)
		{
			BuilderModel.SaveCommandLine(fileName);
		}

		private static IEnumerable<CmdAttributeModel> Flatten(IEnumerable<CmdAttributeModel> attributes)
		{
			foreach (CmdAttributeModel attribute in attributes)
			{
				yield return attribute;
				CmdCompositeAttributeModel composite = attribute as CmdCompositeAttributeModel;
				if (composite == null)
					continue;
				foreach (CmdAttributeModel child in Flatten(composite.Children))
					yield return child;
			}
		}
	}
}
