using System.Collections.Generic;
using Devart.Shell;

namespace Devart.SytaTor.UI.CommandLineSettingsEditor
{
	/// <summary>
	/// The parameters a command-line builder edits and which attributes are written (by key, in the order the builder
	/// lists them); a verb's model writes the command text.
	/// </summary>
	public abstract class CmdEditorBuilderModel
	{
		protected CmdEditorBuilderModel(IIocContainer container, BaseCommandLineParameters parameters)
		{
			Container = container;
			Parameters = parameters;
		}

		public IIocContainer Container { get; }

		public BaseCommandLineParameters Parameters { get; }

		public Dictionary<string, bool> AttributesToEnabledStatus { get; } = new Dictionary<string, bool>();

		public abstract string GetCmdText();

		/// <summary>
		/// The name of the tool the command line runs, for the file the command is saved to.
		/// </summary>
		public abstract string GetGeneratorType();
	}
}
