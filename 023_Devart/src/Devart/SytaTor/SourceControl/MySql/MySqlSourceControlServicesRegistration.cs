using Devart.Shell;

namespace Devart.SytaTor.SourceControl.MySql
{
  /// <summary>
  /// The registrations of IocModuleRegistration that the source-control service needs (a link's
  /// options and the links file name), while IocModuleRegistration itself waits out of the build
  /// for the types of SourceControlRepository (the object model's database and security). It goes
  /// when IocModuleRegistration builds.
  /// </summary>
  [IocRegistration(Feature = "SourceControl")]
  public class MySqlSourceControlServicesRegistration : IIocModuleRegistration
  {
    public void Register(IIocContainerBuilder builder)
    {
      builder.Register<SourceControlOptions, ISourceControlOptions>();
      builder.Register<MySqlLinksFileNameProvider, ILinksFileNameProvider>();
    }
  }
}
