/*
 * Writes the switches of a scripts-folder command line. The shared generator asks for each
 * attribute by name; the names handled here get their values from the scripts-folder parameters,
 * and every other name goes to the base class.
 */
using System.Text;
using Devart.Shell;
using Devart.SytaTor.UI.CommandLineSettingsEditor;

namespace Devart.SytaTor.Compare.CommandLineSettingsEditor
{
	/// <summary>
	/// Writes the /scriptsfolder switches: the verb, /connection, /password, /database, /path, and /includedata and
	/// /clearfolder as Yes or No.
	/// </summary>
	public class ScriptsFolderCommandLineGenerator : ConnectableCommandLineGenerator
	{
		public ScriptsFolderCommandLineGenerator(IIocContainer container, ScriptsFolderCommandLineParameters parameters)
			: base(container, parameters)
		{
		}

		protected override void AppendAttributeText(StringBuilder sb, string attributeName)
		{
			ScriptsFolderCommandLineParameters parameters = (ScriptsFolderCommandLineParameters)Parameters;
			switch (attributeName)
			{
				case "scriptsfolder":
					// The verb is written without a value.
					AppendFormatedAttributeText(sb, attributeName);
					break;
				case "password":
					// A null password, database or path is written as an empty string.
					AppendFormatedAttributeText(sb, attributeName, parameters.Password ?? string.Empty, true);
					break;
				case "database":
					AppendFormatedAttributeText(sb, attributeName, parameters.DatabaseName ?? string.Empty, true);
					break;
				case "path":
					AppendFormatedAttributeText(sb, attributeName, parameters.Path ?? string.Empty, true);
					break;
				case "includedata":
					// Booleans are written as the words Yes and No.
					AppendFormatedAttributeText(sb, attributeName, parameters.IncludeData ? "Yes" : "No");
					break;
				case "clearfolder":
					AppendFormatedAttributeText(sb, attributeName, parameters.ShouldClearFolder ? "Yes" : "No");
					break;
				default:
					// Any other name, such as the connection, is handled by the base class.
					base.AppendAttributeText(sb, attributeName);
					break;
			}
		}
	}
}
