using System.Collections.Generic;
using Devart.Shell;
using Devart.SytaTor.UI.CommandLineSettingsEditor.Models;
using Devart.SytaTor.UI.CommandLineSettingsEditor.ViewModels;

namespace Devart.SytaTor.UI.CommandLineSettingsEditor
{
	/// <summary>
	/// Builds the attributes a verb's command-line editor shows: the model over the parameters first, then each
	/// attribute with its name, value and whether it starts enabled. A builder lists its attributes as a flat list of view
	/// models (Attributes) or as a tree of attribute models (EditorModel), which ends with the batch file's pause.
	/// </summary>
	public abstract class CmdEditorBuilder
	{
		private IList<CmdAttributeViewModel> attributes;
		private CmdSettingsEditorModel editorModel;

		protected CmdEditorBuilder(IIocContainer container, BaseCommandLineParameters parameters)
		{
			Container = container;
			InitializeModel(parameters);
		}

		protected IIocContainer Container { get; }

		public CmdEditorBuilderModel Model { get; protected set; }

		/// <summary>
		/// The model under the name the attribute-model builders use.
		/// </summary>
		public CmdEditorBuilderModel BuilderModel
		{
			get { return Model; }
			protected set { Model = value; }
		}

		/// <summary>
		/// The verb, the command line's first switch.
		/// </summary>
		public abstract string MainAttributeName { get; }

		public IList<CmdAttributeViewModel> Attributes
		{
			get { return attributes ?? (attributes = BuildAttributesViewModel()); }
		}

		/// <summary>
		/// What the editor form shows: the attribute tree, then pause.
		/// </summary>
		public CmdSettingsEditorModel EditorModel
		{
			get
			{
				if (editorModel == null)
				{
					List<CmdAttributeModel> list = new List<CmdAttributeModel>(BuildAttributesModel());
					list.Add(GetAttributeModel("pause"));
					editorModel = new CmdSettingsEditorModel(BuilderModel, list);
				}
				return editorModel;
			}
		}

		protected abstract void InitializeModel(BaseCommandLineParameters parameters);

		protected virtual IList<CmdAttributeViewModel> BuildAttributesViewModel()
		{
			return new List<CmdAttributeViewModel>();
		}

		protected virtual IList<CmdAttributeModel> BuildAttributesModel()
		{
			return new List<CmdAttributeModel>();
		}

		/// <summary>
		/// The rule that must hold for the attribute to be usable; null when it depends on nothing.
		/// </summary>
		protected abstract AttributeDependencyChecker GetAttributeDependencyCheker(string attributeKey);

		protected abstract bool GetAttributeInputState(string attributeKey);

		protected virtual CmdAttributeValueViewModel GetAttributeValueViewModel(string attributeKey)
		{
			return null;
		}

		protected virtual CmdAttributeValueModel GetAttributeValueModel(string attributeKey)
		{
			return null;
		}

		protected virtual string GetAttributeName(string attributeKey)
		{
			return attributeKey == "pause" ? "Pause" : attributeKey;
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

		/// <summary>
		/// The attribute of the key under parent (null at the top); a composite one holds child attributes.
		/// </summary>
		protected CmdAttributeModel GetAttributeModel(string attributeKey, CmdCompositeAttributeModel parent = null, bool isComposite = false)
		{
			return CreateAttributeModel(attributeKey, parent, isComposite, false, true);
		}

		/// <summary>
		/// The attribute of the key under parent: a mandatory one is always written; one not listed has no check box and is
		/// written whenever its parent is.
		/// </summary>
		protected CmdAttributeModel GetAttributeModel(string attributeKey, CmdCompositeAttributeModel parent, bool isMandatory, bool isListed)
		{
			return CreateAttributeModel(attributeKey, parent, false, isMandatory, isListed);
		}

		private CmdAttributeModel CreateAttributeModel(string attributeKey, CmdCompositeAttributeModel parent, bool isComposite, bool isMandatory, bool isListed)
		{
			CmdAttributeModel model = isComposite ? new CmdCompositeAttributeModel() : new CmdAttributeModel();
			model.BuilderModel = BuilderModel;
			model.Key = attributeKey;
			model.Parent = parent;
			model.Name = GetAttributeName(attributeKey);
			model.Value = GetAttributeValueModel(attributeKey);
			model.AllowInput = GetAttributeInputState(attributeKey);
			model.IsMandatory = isMandatory;
			model.IsListed = isListed;
			model.DependencyChecker = GetAttributeDependencyCheker(attributeKey);
			model.Checked = isMandatory || !isListed || GetAttributeEnabledStatus(attributeKey);
			model.UpdateEnabledStatus();
			return model;
		}
	}
}
