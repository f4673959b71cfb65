/*
 * Turns the snapshot editor's enabled-state map into command text through a
 * SnapshotCommandLineGenerator resolved for the same parameters.
 */
using System.Collections.Generic;
using System.Linq;

using Devart.SytaTor.UI.CommandLineSettingsEditor;
using Devart.Shell;

namespace Devart.SytaTor.Compare.CommandLineSettingsEditor
{
	public class SnapshotCmdEditorModel : CmdEditorBuilderModel
	{
		protected SnapshotCommandLineGenerator commandLineGenerator;

		public SnapshotCmdEditorModel(IIocContainer container, SnapshotCommandLineParameters parameters)
			: base(container, parameters)
		{
			this.commandLineGenerator = container.Resolve<SnapshotCommandLineGenerator>(container, parameters);
		}

		public override string GetGeneratorType()
		{
			return "Snapshot";
		}

		public override string GetCmdText()
		{
			List<string> attrList = new List<string>();

			attrList.Add("snapshot");
			(this.Parameters as SnapshotCommandLineParameters).NeedCompress = this.AttributesToEnabledStatus["compress"];

			attrList.AddRange(
				base.AttributesToEnabledStatus.Where(el => el.Value || el.Key == "compress")
				.Select(el => el.Key)
				);

			return commandLineGenerator.GetCommandLineText(attrList);
		}
	}
}
