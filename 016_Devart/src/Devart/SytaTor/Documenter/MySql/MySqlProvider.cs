/*
 * Registers the MySQL documenter as the "document" command-line provider, gated by the
 * DocumenterCmd feature, with its own description.
 */
using Devart.SytaTor.Documenter.ConsoleMode;
using Devart.Shell;

namespace Devart.SytaTor.Documenter.MySql
{
    [CommandLineProvider("document", Feature = "DocumenterCmd")]
    internal class MySqlProvider : CommandLineProvider
	{
        public MySqlProvider() : base(Constants.MySqlProviderId)
		{
		}

        public override string OperationDescription => ConsoleSR.CommandLineProvider_DocumenterOperationDescription;
    }
}
