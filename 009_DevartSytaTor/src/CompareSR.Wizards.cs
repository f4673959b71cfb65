/*
 * Gives the texts of the schema comparison wizard: its captions and page descriptions, the command
 * line save button and its dialog filter, and the messages for servers too old to compare.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the schema comparison wizard.
	/// </summary>
	public static partial class CompareSR
	{
		public static string SchemaComparisonWizardNewCaption
		{
			get { return "New Schema Comparison"; }
		}

		public static string Comparison_StartText
		{
			get { return "Compare"; }
		}

		public static string ComparisonSourceTargetPageCaption
		{
			get { return "Source and Target"; }
		}

		public static string ComparisonSourceTargetPageDescription
		{
			get { return "Select the source and the target of the comparison."; }
		}

		public static string SchemaComparisonOptionsPageCaption
		{
			get { return "Options"; }
		}

		public static string SchemaComparisonOptionsPageDescription
		{
			get { return "Select the options of the schema comparison."; }
		}

		public static string SaveArguments
		{
			get { return "Save Command Line..."; }
		}

		public static string SaveArgumentsHint
		{
			get { return "Save the comparison's settings as a command line"; }
		}

		public static string CmdLineArgumentsFileFilter
		{
			// A single description|pattern pair for the dialog that saves the settings as a
			// command line.
			get { return "Command line arguments files (*.txt)|*.txt"; }
		}

		public static string SchemaComparison_ServerVersionNotSupported
		{
			// The both-sides form takes two version arguments, {0} for the source and {1} for the
			// target. The Source and Target variants below take one version each.
			get { return "The servers of the Source ({0}) and of the Target ({1}) are older than MySQL 4.1 and can't be compared."; }
		}

		public static string SchemaComparison_SourceServerVersionNotSupported
		{
			get { return "The server of the Source ({0}) is older than MySQL 4.1 and can't be compared."; }
		}

		public static string SchemaComparison_TargetServerVersionNotSupported
		{
			get { return "The server of the Target ({0}) is older than MySQL 4.1 and can't be compared."; }
		}
	}
}
