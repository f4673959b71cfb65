using Devart.SytaTor.FindInvalidObjects;
using Devart.SytaTor.UI.CommandLineSettingsEditor.Interfaces;
using Devart.SytaTor.UI.CommandLineSettingsEditor.Models;
using Devart.Shell;
using System.Collections.Generic;
namespace Devart.SytaTor.UI.CommandLineSettingsEditor
{
	/// <summary>
	/// Builder for FindInvalidObjects operation.
	/// </summary>
	internal class FindInvalidObjectsCmdEditorBuilder : CmdEditorBuilder
	{
		public FindInvalidObjectsCmdEditorBuilder(IIocContainer container, BaseCommandLineParameters parameters)
			: base(container, parameters)
		{
		}

		/// <summary>
		/// Main attribute name.
		/// </summary>
		public override string MainAttributeName { get; } = "findinvalidobjects";

		/// <summary>
		/// Build collection attribute models.
		/// </summary>
		/// <returns> List of attributes models. </returns>
		protected override IList<CmdAttributeModel> BuildAttributesModel()
		{
			// This order of attributes is the order the editor shows them in.
			return new List<CmdAttributeModel>
			{
				GetAttributeModel("connection"),
				GetAttributeModel("password"),
				GetAttributeModel("database"),
				GetAttributeModel("alldatabases"),
				GetAttributeModel("report"),
				GetAttributeModel("log")
			};
		}

		/// <summary>
		/// What attribute contains connection information.
		/// </summary>
		/// <returns> attribute name. </returns>
		protected override AttributeDependencyChecker GetAttributeDependencyCheker(string attributeName)
		{
			// No attribute depends on another, so no dependency checker is returned.
			return null;
		}

		/// <summary>
		/// Get attribute UI name.
		/// </summary>
		/// <param name="name"> Attribute name. </param>
		/// <returns> UI name. </returns>
		protected override string GetAttributeName(string name)
		{
			switch (name)
			{
				case "connection":
					return FindInvalidObjectsSR.FindInvalidObjectCmdEditor_Connection;
				case "password":
					return FindInvalidObjectsSR.FindInvalidObjectCmdEditor_Password;
				case "database":
					return FindInvalidObjectsSR.FindInvalidObjectCmdEditor_Database;
				case "alldatabases":
					return FindInvalidObjectsSR.FindInvalidObjectCmdEditor_AllDatabase;
				case "report":
					return FindInvalidObjectsSR.FindInvalidObjectCmdEditor_Report;
				case "log":
					return FindInvalidObjectsSR.FindInvalidObjectCmdEditor_Log;
				default:
					return base.GetAttributeName(name);
			}
		}

		/// <summary>
		/// Get can attribute be used or not.
		/// </summary>
		/// <param name="name"> Attribute name. </param>
		/// <returns> can be used or not. </returns>
		protected override bool GetAttributeEnabledStatus(string name)
		{
			// An attribute is enabled only when its parameter has a value, and "alldatabases" only
			// when that flag is set.
			var parameters = (FindInvalidObjectsCmdEditorParameters)this.BuilderModel.Parameters;
			switch (name)
			{
				case "alldatabases":
					return parameters.AllDatabases;
				case "database":
					return !string.IsNullOrEmpty(parameters.Database);
				case "connection":
					return parameters.Connection != null;
				case "password":
					return !string.IsNullOrEmpty(parameters.Password);
				case "report":
					return !string.IsNullOrEmpty(parameters.ReportFile);
				case "log":
					return !string.IsNullOrEmpty(parameters.LogFilePath);
				default:
					return base.GetAttributeEnabledStatus(name);
			}
		}

		/// <summary>
		/// Get can attribute be used via keyboard input or not.
		/// </summary>
		/// <param name="name"> Attribute name. </param>
		/// <returns> can be used or not. </returns>
		protected override bool GetAttributeInputState(string name)
		{
			// Only database and password accept typed input; other values come from the dialogs and converters.
			return name == "password" || name == "database";
		}

		/// <summary>
		/// Get attribute value model which contain value and behavior for attribute.
		/// </summary>
		/// <param name="name"> Attribute name. </param>
		/// <returns> Attribute value model. </returns>
		protected override CmdAttributeValueModel GetAttributeValueModel(string name)
		{
			// The cast makes a wrong parameter type fail here, even though the result is
			// discarded.
			_ = (FindInvalidObjectsCmdEditorParameters)BuilderModel.Parameters;
			switch (name)
			{
				case "connection":
					return new CmdAttributeButtonEditValueModel(BuilderModel, new ConnectionAttributeDialogValueConverter());
				case "password":
					return new CmdAttributeValueModel(BuilderModel, new AttributeValueConverter<FindInvalidObjectsCmdEditorParameters>(p => p.Password));
				case "database":
					return new CmdAttributeValueModel(BuilderModel, new AttributeValueConverter<FindInvalidObjectsCmdEditorParameters>(p => p.Database));
				case "report":
					return new CmdAttributeButtonEditValueModel(BuilderModel,
						new SaveFileDialogValueConverter<FindInvalidObjectsCmdEditorParameters>(p => p.ReportFile, DatabaseDiagramSR.AllFileFilter));
				case "log":
					return new CmdAttributeButtonEditValueModel(BuilderModel,
						new SaveFileDialogValueConverter<FindInvalidObjectsCmdEditorParameters>(p => p.LogFilePath, DatabaseDiagramSR.AllFileFilter));
				default:
					// An attribute not handled here, including "alldatabases", gets no value
					// model.
					return null;
			}
		}

		/// <summary>
		/// Initialize builder model.
		/// </summary>
		/// <param name="parameters"> Basic command-line parameters. </param>
		protected override void InitializeModel(BaseCommandLineParameters parameters)
		{
			// The parameters must be FindInvalidObjectsCmdEditorParameters, or the cast throws.
			this.BuilderModel = new FindInvalidObjectsCmdEditorBuilderModel(Container, (FindInvalidObjectsCmdEditorParameters)parameters);
		}
	}
}
