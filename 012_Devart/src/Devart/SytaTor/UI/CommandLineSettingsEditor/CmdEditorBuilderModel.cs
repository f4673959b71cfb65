using System.Collections.Generic;
using System.IO;
using System.Text;
using Devart.Shell;

namespace Devart.SytaTor.UI.CommandLineSettingsEditor
{
	/// <summary>
	/// The parameters a command-line builder edits and which attributes are written (by key, in the order the builder
	/// lists them); a verb's model writes the command text.
	/// </summary>
	public abstract class CmdEditorBuilderModel
	{
		protected readonly Dictionary<string, string> attributeDescriptions = new Dictionary<string, string>();
		private bool descriptionsInitialized;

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

		/// <summary>
		/// The description of the attribute (its tool tip), or null.
		/// </summary>
		public string GetAttributeDescription(string attributeKey)
		{
			if (!descriptionsInitialized)
			{
				descriptionsInitialized = true;
				InitializeDescriptions();
			}
			string description;
			return attributeDescriptions.TryGetValue(attributeKey, out description) ? description : null;
		}

		/// <summary>
		/// Writes the command text to the (batch) file, then lets the model write what goes beside it.
		/// </summary>
		public void SaveCommandLine(string fileName)
		{
			File.WriteAllText(fileName, GetCmdText() + System.Environment.NewLine);
			OnCommandLineFileSaved(fileName);
		}

		/// <summary>
		/// With "execute" written, the script saved to file is run on the database of the connection: the compare verb
		/// runs it on its target when given /sync besides /syncfile.
		/// </summary>
		protected void AppendExecute(StringBuilder sb, string scriptFile, string schemaName, IDataConnectionSupport connection)
		{
			bool execute;
			if (string.IsNullOrEmpty(scriptFile) || string.IsNullOrEmpty(schemaName) || connection == null || !AttributesToEnabledStatus.TryGetValue("execute", out execute) || !execute)
				return;
			sb.Append(" /sync");
		}

		protected virtual void InitializeDescriptions()
		{
			attributeDescriptions["pause"] = "Waits for a key press when the command is done, so its output can be read.";
		}

		protected virtual void OnCommandLineFileSaved(string fileName)
		{
		}
	}
}
