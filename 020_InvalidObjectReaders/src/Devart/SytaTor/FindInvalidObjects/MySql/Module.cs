/*
 * Ties the shared FindInvalidObjectModule to MySQL by passing the MySQL provider id to its base;
 * both attributes carry the same identifier.
 */
using System.Runtime.InteropServices;
using Devart.SytaTor.FindInvalidObjects.MySql.ViewModel;
using Devart.SytaTor.FindInvalidObjects.ViewModel;
using Devart.SytaTor.Repository;
using Devart.SytaTor;
using Devart.Shell;
using Devart.Shell.UI;

namespace Devart.SytaTor.FindInvalidObjects.MySql
{
  [Guid("23d1ff24-5458-460c-825b-84e833b20d04")]
  [Module("23d1ff24-5458-460c-825b-84e833b20d04", false, Feature = "FindInvalidObjects")]
  public class Module : FindInvalidObjectModule
  {
    public Module()
      : base(Constants.MySqlProviderId)
    {
    }
  }
}
