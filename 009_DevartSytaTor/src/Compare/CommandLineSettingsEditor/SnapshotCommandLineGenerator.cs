/*
 * Builds the /snapshot part of a command line one switch at a time. Each attribute name is turned
 * into its switch text from the snapshot parameters, and any name not handled here, /connection
 * among them, falls through to the connectable base generator.
 */
using System.Text;
using Devart.Shell;
using Devart.SytaTor.UI.CommandLineSettingsEditor;

namespace Devart.SytaTor.Compare.CommandLineSettingsEditor
{
	/// <summary>
	/// Writes the /snapshot switches: the verb, /connection, /password, /database, /file, and /compress as Yes or No.
	/// </summary>
	public class SnapshotCommandLineGenerator : ConnectableCommandLineGenerator
	{
		public SnapshotCommandLineGenerator(IIocContainer container, SnapshotCommandLineParameters parameters)
			: base(container, parameters)
		{
		}

		protected override void AppendAttributeText(StringBuilder sb, string attributeName)
		{
			SnapshotCommandLineParameters parameters = (SnapshotCommandLineParameters)Parameters;
			// The verb is written bare, with no value. Password, database and file turn a null
			// into an empty value, so the formatter never receives null, and compress always gets
			// Yes or No.
			switch (attributeName)
			{
				case "snapshot":
					AppendFormatedAttributeText(sb, attributeName);
					break;
				case "password":
					AppendFormatedAttributeText(sb, attributeName, parameters.Password ?? string.Empty, true);
					break;
				case "database":
					AppendFormatedAttributeText(sb, attributeName, parameters.DatabaseName ?? string.Empty, true);
					break;
				case "file":
					AppendFormatedAttributeText(sb, attributeName, parameters.File ?? string.Empty, true);
					break;
				case "compress":
					AppendFormatedAttributeText(sb, attributeName, parameters.NeedCompress ? "Yes" : "No");
					break;
				default:
					base.AppendAttributeText(sb, attributeName);
					break;
			}
		}
	}
}
