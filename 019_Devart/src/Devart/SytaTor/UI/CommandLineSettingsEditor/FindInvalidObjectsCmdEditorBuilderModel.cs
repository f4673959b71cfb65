using Devart.SytaTor.FindInvalidObjects;
using Devart.SytaTor.UI.CommandLineSettingsEditor;
using Devart.Shell;
using System.Collections.Generic;
using System.Linq;
using System.Text;
namespace Devart.SytaTor.UI.CommandLineSettingsEditor
{
	/// <summary>
	/// Model for FindInvalidObjectsCmdEditorBuilder.
	/// </summary>
	internal class FindInvalidObjectsCmdEditorBuilderModel : CmdEditorBuilderModel
	{
		private readonly FindInvalidObjectsCmdEditorGenerator commandLineGenerator;

		public FindInvalidObjectsCmdEditorBuilderModel(IIocContainer container, FindInvalidObjectsCmdEditorParameters parameters)
			: base(container, parameters)
		{
			commandLineGenerator = new FindInvalidObjectsCmdEditorGenerator(container, parameters);
		}

		/// <summary>
		/// Get generator type.
		/// </summary>
		/// <returns> Generator type. </returns>
		public override string GetGeneratorType()
		{
			return "FindInvalidObject";
		}

		/// <summary>
		/// Generate command-line based on model states.
		/// </summary>
		/// <returns> Command-line. </returns>
		public override string GetCmdText()
		{
			var cmdLineSootings = new List<string>();
			cmdLineSootings.Add("findinvalidobjects");
			// "database" is left out whenever "alldatabases" is enabled, so the two options never
			// appear together. Any other attribute goes in only when it is enabled.
			cmdLineSootings.AddRange(AttributesToEnabledStatus
				.Where(a => a.Value && (a.Key == "database" && !AttributesToEnabledStatus["alldatabases"] || a.Key != "database"))
				.Select(a => a.Key));
			return commandLineGenerator.GetCommandLineText(cmdLineSootings);
		}
	}

	/// <summary>
	/// Commandline generator for FindInvalidObjects.
	/// </summary>
	internal class FindInvalidObjectsCmdEditorGenerator : ConnectableCommandLineGenerator
	{
		public FindInvalidObjectsCmdEditorGenerator(IIocContainer container, ConnectableCommandLineParameters parameters)
			: base(container, parameters)
		{
		}

		/// <summary>
		/// Get attribute text.
		/// </summary>
		/// <param name="sb"> String builder. </param>
		/// <param name="attributeName"> Attribute name. </param>
		protected override void AppendAttributeText(StringBuilder sb, string attributeName)
		{
			var parameters = (FindInvalidObjectsCmdEditorParameters)Parameters;
			switch (attributeName)
			{
				case "findinvalidobjects":
					AppendFormatedAttributeText(sb, attributeName);
					break;
				case "database":
					AppendFormatedAttributeText(sb, attributeName, parameters.Database);
					break;
				case "report":
					// The report path is passed with the extra true flag, unlike the database
					// value.
					AppendFormatedAttributeText(sb, attributeName, parameters.ReportFile, true);
					break;
				case "alldatabases":
					AppendFormatedAttributeText(sb, attributeName);
					break;
				default:
					base.AppendAttributeText(sb, attributeName);
					break;
			}
		}

		/// <summary>
		/// Get attribute value for file attribute.
		/// </summary>
		/// <param name="attributeName"> Attribute name. </param>
		/// <returns> Attribute value. </returns>
		protected override string GetFileAttributeValue(string attributeName)
		{
			var parameters = (FindInvalidObjectsCmdEditorParameters)Parameters;
			switch (attributeName)
			{
				case "database":
					return parameters.Database;
				case "report":
					return parameters.ReportFile;
				default:
					return base.GetFileAttributeValue(attributeName);
			}
		}
	}

	/// <summary>
	/// Command-line generation parameters for FindInvalidObjects.
	/// </summary>
	internal class FindInvalidObjectsCmdEditorParameters : ConnectableCommandLineParameters
	{
		/// <summary>
		/// Database.
		/// </summary>
		public string Database { get; set; }

		/// <summary>
		/// AllDatabase.
		/// </summary>
		public bool AllDatabases { get; set; }

		/// <summary>
		/// Report file.
		/// </summary>
		public string ReportFile { get; set; }

		/// <summary>
		/// Log file.
		/// </summary>
		public string LogFilePath { get; set; }
	}
}
