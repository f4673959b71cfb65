/*
 * Builds the scripts-folder command-line editor. It lists connection, database, password, path,
 * clearfolder and, when the DataComparer feature is available, includedata. Each attribute's
 * starting enabled state comes from the current ScriptsFolderCommandLineParameters.
 * InitializeModel resolves the ScriptsFolderCmdEditorModel that later turns those states into
 * command text. Names come from CompareRes, typed input is limited to path, database and password,
 * and no attribute has a dependency checker.
 */
using System.Collections.Generic;

using Devart.SytaTor.UI.CommandLineSettingsEditor;
using Devart.SytaTor.UI.CommandLineSettingsEditor.Models;
using Devart.Shell;

namespace Devart.SytaTor.Compare.CommandLineSettingsEditor
{
	public class ScriptsFolderCmdEditorBuilder : CmdEditorBuilder
	{
		public ScriptsFolderCmdEditorBuilder(IIocContainer container, ScriptsFolderCommandLineParameters parameters)
			: base(container, parameters)
		{
		}

		public override string MainAttributeName => "scriptsfolder";

		protected override IList<CmdAttributeModel> BuildAttributesModel()
		{
			List<CmdAttributeModel> attributes = new List<CmdAttributeModel>
			{
				base.GetAttributeModel("connection", null, isMandatory: false, isListed: true),
				base.GetAttributeModel("database", null, isMandatory: false, isListed: true),
				base.GetAttributeModel("password", null, isMandatory: false, isListed: true),
				base.GetAttributeModel("path", null, isMandatory: false, isListed: true)
			};

			// includedata is added only when the feature is on; the editor model checks
			// ContainsKey before reading this key, while it reads clearfolder without a check.
			if (ServiceManager.Features.IsAvailable("DataComparer"))
			{
				attributes.Add(base.GetAttributeModel("includedata", null, isMandatory: false, isListed: true));
			}

			attributes.Add(base.GetAttributeModel("clearfolder", null, isMandatory: false, isListed: true));

			return attributes;
		}

		protected override bool GetAttributeEnabledStatus(string attributeKey)
		{
			var parameters = (ScriptsFolderCommandLineParameters)base.BuilderModel.Parameters;
			switch (attributeKey)
			{
				case "path":
					// String attributes start enabled only when their value is non-empty, so a
					// null or empty path, database or password leaves the attribute off; the two
					// flags map straight to their boolean.
					return !(string.IsNullOrEmpty(parameters.Path));
				case "connection":
					return parameters.Connection != null;
				case "database":
					return !(string.IsNullOrEmpty(parameters.DatabaseName));
				case "password":
					return !(string.IsNullOrEmpty(parameters.Password));
				case "includedata":
					return parameters.IncludeData;
				case "clearfolder":
					return parameters.ShouldClearFolder;
				default:
					return base.GetAttributeEnabledStatus(attributeKey);
			}
		}

		protected override void InitializeModel(Devart.SytaTor.BaseCommandLineParameters parameters)
		{
			// The cast accepts only ScriptsFolderCommandLineParameters; any other parameter type
			// throws InvalidCastException.
			base.BuilderModel = base.Container.Resolve<ScriptsFolderCmdEditorModel>(base.Container, (ScriptsFolderCommandLineParameters)parameters);
		}

		/// <summary>
		/// Only the path, database and password attributes accept typed input; all others are edited
		/// through their value models or toggles.
		/// </summary>
		protected override bool GetAttributeInputState(string attributeKey)
		{
			if (attributeKey == "path" || attributeKey == "database" || attributeKey == "password")
				return true;
			else
				return false;
		}

		protected override string GetAttributeName(string attributeKey)
		{
			switch (attributeKey)
			{
				case "connection":
					return CompareRes.ScriptsfolderCommandLineSettingsEditor_Connection;
				case "database":
					return CompareRes.ScriptsfolderCommandLineSettingsEditor_Database;
				case "password":
					return CompareRes.ScriptsfolderCommandLineSettingsEditor_Password;
				case "path":
					return CompareRes.ScriptsfolderCommandLineSettingsEditor_Path;
				case "includedata":
					return CompareRes.ScriptsfolderCommandLineSettingsEditor_IncludeData;
				case "clearfolder":
					return CompareRes.ScriptsfolderCommandLineSettingsEditor_ClearFolder;
				default:
					return base.GetAttributeName(attributeKey);
			}
		}

		protected override CmdAttributeValueModel GetAttributeValueModel(string attributeKey)
		{
			switch (attributeKey)
			{
				case "connection":
					// Connection and path are edited through a button dialog; database and
					// password bind a plain value to the matching property through a selector
					// lambda.
					return new CmdAttributeButtonEditValueModel(this.BuilderModel, new ConnectionAttributeDialogValueConverter());
				case "database":
					return new CmdAttributeValueModel(this.BuilderModel, new AttributeValueConverter<ScriptsFolderCommandLineParameters>(p => p.DatabaseName));
				case "password":
					return new CmdAttributeValueModel(this.BuilderModel, new AttributeValueConverter<ScriptsFolderCommandLineParameters>(p => p.Password));
				case "path":
					return new CmdAttributeButtonEditValueModel(this.BuilderModel, new BrowseFolderDialogValueConverter<ScriptsFolderCommandLineParameters>(p => p.Path));
				default:
					// includedata, clearfolder and unknown keys get no value model; for the two
					// flags the value is the enabled state itself, as GetAttributeEnabledStatus
					// shows.
					return null;
			}
		}

		protected override AttributeDependencyChecker GetAttributeDependencyCheker(string attributeKey)
		{
			// No attribute depends on another, so null is returned for every key, including
			// unknown ones.
			return null;
		}
	}
}
