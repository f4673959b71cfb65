/*
 * Declares the MySQL source control shell module, bound to the MySQL provider id and depending on
 * another module identified by GUID.
 */
using System.Runtime.InteropServices;
using Devart.Shell;

namespace Devart.SytaTor.SourceControl.MySql
{
  [global::Devart.Shell.ModuleDependency("7033E00C-8B11-4A4D-AA7D-236B3DD9505D")]
  [ModuleAttribute("0AA7D3BB-3407-489D-A0E6-32DC3D224431", false, Feature = "SourceControl")]
  [Guid("0AA7D3BB-3407-489D-A0E6-32DC3D224431")]
  internal class MySqlSourceControlModule : SourceControlModule
  {
    public MySqlSourceControlModule() : base(Constants.MySqlProviderId)
    {
    }
  }
}
