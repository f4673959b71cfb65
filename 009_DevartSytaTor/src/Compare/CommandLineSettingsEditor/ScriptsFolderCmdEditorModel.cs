/*
 * Editor model for the scripts-folder command line: it resolves a generator for the same
 * parameters and, on GetCmdText, hands it the attribute key list.
 */
using System.Collections.Generic;
using System.Linq;

using Devart.SytaTor.UI.CommandLineSettingsEditor;
using Devart.Shell;

namespace Devart.SytaTor.Compare.CommandLineSettingsEditor
{
	public class ScriptsFolderCmdEditorModel : CmdEditorBuilderModel
	{
		protected ScriptsFolderCommandLineGenerator commandLineGenerator;

		public ScriptsFolderCmdEditorModel(IIocContainer container, ScriptsFolderCommandLineParameters parameters)
			: base(container, parameters)
		{
			this.commandLineGenerator = container.Resolve<ScriptsFolderCommandLineGenerator>(container, parameters);
		}

		protected virtual List<string> GetEnabledAttributes()
		{
			var parameters = this.Parameters as ScriptsFolderCommandLineParameters;

			// Copies the clearfolder toggle into the parameters before generating; the indexer
			// throws KeyNotFoundException if the map has no clearfolder entry.
			parameters.ShouldClearFolder = this.AttributesToEnabledStatus["clearfolder"];

			List<string> cmdList = new List<string>() { "scriptsfolder" };

			cmdList.AddRange(
				base.AttributesToEnabledStatus.Where(el => el.Value || el.Key == "includedata" || el.Key == "clearfolder")
				.Select(el => el.Key)
				);

			if (base.AttributesToEnabledStatus.ContainsKey("includedata"))
			{
				parameters.IncludeData = base.AttributesToEnabledStatus["includedata"];
			}

			return cmdList;
		}

		public override string GetCmdText()
		{
			return commandLineGenerator.GetCommandLineText(GetEnabledAttributes());
		}

		public override string GetGeneratorType()
		{
			return "ScriptFolder";
		}
	}
}
