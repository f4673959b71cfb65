namespace Devart.SytaTor
{
	/// <summary>
	/// The command-line verbs' texts (partial: each part adds the texts its callers name).
	/// </summary>
	public static partial class ConsoleSR
	{
		public static string ConnectionOptionDescription
		{
			get { return "The connection string of the server to work on."; }
		}

		public static string PasswordOptionDescription
		{
			get { return "The password, put into the connection string."; }
		}

		public static string LogOptionDescription
		{
			get { return "A file the run's messages are added to."; }
		}

		public static string ErrorActionOptionDescription
		{
			get { return "What an error does: ignore (go on) or abort (end with exit code 1)."; }
		}

		public static string AbortOnWarningsOptionDescription
		{
			get { return "End the run at the first warning: yes or no."; }
		}

		public static string ErrorCodesServerConnectionFail
		{
			get { return "Could not connect to the server"; }
		}

		public static string ServerConnectionFailed
		{
			get { return "Could not connect to the server: {0}"; }
		}

		public static string ConnectionStringInvalid
		{
			get { return "The connection string cannot be read: {0}"; }
		}

		public static string OptionValueMissing
		{
			get { return "The option /{0} needs a value."; }
		}

		public static string OptionValueInvalid
		{
			get { return "The value '{0}' is not valid for the option /{1}."; }
		}

		public static string OptionDuplicated
		{
			get { return "The option /{0} is given more than once."; }
		}

		public static string OptionMissing
		{
			get { return "The required option /{0} is missing."; }
		}

		public static string OptionNotForArgument
		{
			get { return "The option /{0} cannot be used with /{1}."; }
		}

		public static string CommandLineProvider_FindInvalidObjects
		{
			get { return "Finds database objects that refer to objects that do not exist."; }
		}
	}
}
