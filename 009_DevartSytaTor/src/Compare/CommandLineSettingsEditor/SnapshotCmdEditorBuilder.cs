/*
 * Builds the snapshot command-line editor with five attributes: connection, database, password,
 * file and compress. Each attribute's starting enabled state is read from the current
 * SnapshotCommandLineParameters. InitializeModel resolves the SnapshotCmdEditorModel that produces
 * the command text. Only file accepts typed input, edited through a save-file dialog filtered to
 * snapshot files, and no attribute has a dependency checker.
 */
using System.Collections.Generic;


using Devart.SytaTor.UI.CommandLineSettingsEditor;
using Devart.SytaTor.UI.CommandLineSettingsEditor.Models;
using Devart.Shell;

namespace Devart.SytaTor.Compare.CommandLineSettingsEditor
{
	public class SnapshotCmdEditorBuilder : CmdEditorBuilder
	{
		public SnapshotCmdEditorBuilder(IIocContainer container,
			SnapshotCommandLineParameters parameters)
			: base(container, parameters)
		{
		}

		public override string MainAttributeName => "snapshot";

		protected override IList<CmdAttributeModel> BuildAttributesModel()
		{
			// All five attributes are optional and listed, and this list order is the order they
			// are handed to the base builder.
			return new List<CmdAttributeModel>
			{
				base.GetAttributeModel("connection", null, isMandatory:false, isListed:true),
				base.GetAttributeModel("database", null, isMandatory:false, isListed:true),
				base.GetAttributeModel("password", null, isMandatory:false, isListed:true),
				base.GetAttributeModel("file", null, isMandatory:false, isListed:true),
				base.GetAttributeModel("compress", null, isMandatory:false, isListed:true)
			};
		}

		protected override bool GetAttributeEnabledStatus(string attributeKey)
		{
			var parameters = (SnapshotCommandLineParameters)base.BuilderModel.Parameters;
			switch (attributeKey)
			{
				case "connection":
					return parameters.Connection != null;
				case "database":
					// Database, password and file start enabled only when non-empty; connection
					// starts enabled when not null; compress mirrors NeedCompress.
					return !(string.IsNullOrEmpty(parameters.DatabaseName));
				case "password":
					return !(string.IsNullOrEmpty(parameters.Password));
				case "file":
					return !(string.IsNullOrEmpty(parameters.File));
				case "compress":
					return parameters.NeedCompress;
				default:
					return base.GetAttributeEnabledStatus(attributeKey);
			}
		}

		protected override void InitializeModel(Devart.SytaTor.BaseCommandLineParameters parameters)
		{
			// Casting to SnapshotCommandLineParameters means any other parameter type throws
			// InvalidCastException here.
			base.BuilderModel = base.Container.Resolve<SnapshotCmdEditorModel>(
				base.Container, (SnapshotCommandLineParameters)parameters);
		}

		protected override bool GetAttributeInputState(string attributeKey)
		{
			// Unlike the scripts-folder editor, database and password are not typed in here; only
			// file is.
			if (attributeKey == "file")
				return true;
			else
				return false;
		}

		protected override string GetAttributeName(string attributeKey)
		{
			switch (attributeKey)
			{
				case "connection":
					return CompareRes.SnapshotCommandLineSettingsEditor_Connection;
				case "database":
					return CompareRes.SnapshotCommandLineSettingsEditor_Database;
				case "password":
					return CompareRes.SnapshotCommandLineSettingsEditor_Password;
				case "file":
					return CompareRes.SnapshotCommandLineSettingsEditor_File;
				case "compress":
					return CompareRes.SnapshotCommandLineSettingsEditor_Compress;
				default:
					return base.GetAttributeName(attributeKey);
			}
		}

		protected override CmdAttributeValueModel GetAttributeValueModel(string attributeKey)
		{
			switch (attributeKey)
			{
				case "connection":
					return new CmdAttributeButtonEditValueModel(this.BuilderModel, new ConnectionAttributeDialogValueConverter());
				case "database":
					return new CmdAttributeValueModel(this.BuilderModel, new AttributeValueConverter<SnapshotCommandLineParameters>(p => p.DatabaseName));
				case "password":
					return new CmdAttributeValueModel(this.BuilderModel, new AttributeValueConverter<SnapshotCommandLineParameters>(p => p.Password));
				case "file":
					// The file attribute opens a save dialog restricted by
					// CompareSR.SnapshotFilesFilter and is bound to the File property.
					return new CmdAttributeButtonEditValueModel(this.BuilderModel, new SaveFileDialogValueConverter<SnapshotCommandLineParameters>(p => p.File, CompareSR.SnapshotFilesFilter));
				default:
					// compress and any other key get no value model; compress is driven by its
					// enabled flag, which GetCmdText copies into NeedCompress.
					return null;
			}
		}

		protected override AttributeDependencyChecker GetAttributeDependencyCheker(string attributeKey)
		{
			// Null for every key: no attribute's availability depends on another.
			return null;
		}
	}
}
