using Devart.SytaTor.FindInvalidObjects.ConsoleMode;
using Devart.Shell;

using Constants = Devart.SytaTor.Constants;

namespace Devart.SytaTor.FindInvalidObjects.MySql
{
    /// <summary>
    /// Command line provider for the MySQL database type.
    /// </summary>
    [CommandLineProvider("findinvalidobjects", Feature = "FindInvalidObjectsCommandLine")]
    class MySqlFindInvalidObjectsCommandLineProvider : FindInvalidObjectsCommandLineProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MySqlFindInvalidObjectsCommandLineProvider"/> class.
        /// </summary>
        public MySqlFindInvalidObjectsCommandLineProvider()
            : base(Constants.MySqlProviderId)
        {
        }
    }
}
