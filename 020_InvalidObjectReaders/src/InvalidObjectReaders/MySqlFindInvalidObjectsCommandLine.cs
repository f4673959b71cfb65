/*
 * Registers the findinvalidobjects command-line provider for the MySQL provider id; all behaviour
 * comes from the base provider.
 */
using Devart.SytaTor;
using Devart.SytaTor.FindInvalidObjects;
using Devart.SytaTor.FindInvalidObjects.ConsoleMode;
using Devart.Shell;

namespace InvalidObjectReaders
{
  [CommandLineProvider("findinvalidobjects", Feature = "FindInvalidObjectsCommandLine")]
  internal class MySqlFindInvalidObjectsCommandLine : FindInvalidObjectsCommandLineProvider
  {
    public MySqlFindInvalidObjectsCommandLine()
      : base(Constants.MySqlProviderId)
    {
    }
  }
}
