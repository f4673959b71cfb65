/*
 * Registers the MySQL command-line provider for the generatedata command under the
 * DataGeneratorCmd feature, by passing the MySQL provider id to the shared CommandLineProvider
 * base.
 */
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.MySql;
using Devart.SytaTor.Repository;
using Devart.Shell;
using Devart.SytaTor.Resources;
using Constants = Devart.SytaTor.Common.MySql.Constants;
using Devart.SytaTor.DataGeneration.ConsoleMode;

namespace MySqlDataGenerationSupport
{
[CommandLineProvider(
    "generatedata",
    Feature = "DataGeneratorCmd")]
internal class MySqlCommandLineProvider : CommandLineProvider
{
    public MySqlCommandLineProvider() : base(Devart.SytaTor.Constants.MySqlProviderId)
    {
    }
}
}
