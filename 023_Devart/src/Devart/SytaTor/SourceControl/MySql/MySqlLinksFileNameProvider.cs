/*
 * Returns a fixed file name for the MySQL source control links file.
 */
namespace Devart.SytaTor.SourceControl.MySql
{
  internal class MySqlLinksFileNameProvider : ILinksFileNameProvider
  {
    /// <inheritdoc/>
    public string LinksFileName => "sclinks_mysql.xml";
  }
}
