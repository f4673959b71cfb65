using System.Collections.Generic;
using Devart.Shell;
using Devart.SytaTor.UI.CommandLineSettingsEditor.ViewModels;

namespace Devart.SytaTor.UI.CommandLineSettingsEditor
{
	/// <summary>
	/// Builds the attributes a verb's command-line editor shows: the model over the parameters first, then each
	/// attribute with its name, value and whether it starts enabled.
	/// </summary>
	public abstract class CmdEditorBuilder
	{
		private IList<CmdAttributeViewModel> attributes;

		protected CmdEditorBuilder(IIocContainer container, BaseCommandLineParameters parameters)
		{
			Container = container;
			InitializeModel(parameters);
		}

		protected IIocContainer Container { get; }

		public CmdEditorBuilderModel Model { get; protected set; }

		/// <summary>
		/// The verb, the command line's first switch.
		/// </summary>
		public abstract string MainAttributeName { get; }

		public IList<CmdAttributeViewModel> Attributes
		{
			get { return attributes ?? (attributes = BuildAttributesViewModel()); }
		}

		protected abstract void InitializeModel(BaseCommandLineParameters parameters);

		protected abstract IList<CmdAttributeViewModel> BuildAttributesViewModel();

		protected abstract AttributeDependebcyCheker GetAttributeDependencyCheker(string attributeKey);

		protected abstract bool GetAttributeInputState(string attributeKey);

		protected abstract CmdAttributeValueViewModel GetAttributeValueViewModel(string attributeKey);

		protected virtual string GetAttributeName(string attributeKey)
		{
			return attributeKey;
		}

		protected virtual bool GetAttributeEnabledStatus(string attributeKey)
		{
			return false;
		}

		/// <summary>
		/// The attribute of the key; its enabled state starts as GetAttributeEnabledStatus says unless given, and
		/// stays enabled when it is required.
		/// </summary>
		protected CmdAttributeViewModel GetAttributeViewModel(string attributeKey, bool? enabled, bool required, bool allowDisable)
		{
			Model.AttributesToEnabledStatus[attributeKey] = required || !allowDisable || (enabled ?? GetAttributeEnabledStatus(attributeKey));
			return new CmdAttributeViewModel(Model, attributeKey, GetAttributeName(attributeKey), GetAttributeValueViewModel(attributeKey), GetAttributeInputState(attributeKey));
		}
	}
}
