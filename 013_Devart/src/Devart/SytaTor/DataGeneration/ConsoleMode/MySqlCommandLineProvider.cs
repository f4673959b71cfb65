namespace Devart.SytaTor.DataGeneration.ConsoleMode {
  using Devart.SytaTor;
  using Devart.Shell;
  #region MySqlCommandLineProvider
  /// <summary>Represents the command line provider for MySql provider</summary>
  [CommandLineProviderAttribute("generatedata", Feature = "DataGeneratorCmd")]
  internal class MySqlCommandLineProvider: CommandLineProvider {
    #region Constructor.MySqlCommandLineProvider void
    /// <summary>Initializes an instance of MySqlCommandLineProvider class</summary>
    public MySqlCommandLineProvider()
      : base(Constants.MySqlProviderId) {
    }
    #endregion
  } // MySqlCommandLineProvider
  #endregion
}
