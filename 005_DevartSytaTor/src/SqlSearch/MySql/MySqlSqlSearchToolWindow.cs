/*
 * Declares a tool window, described by its ToolWindow attribute, that reuses the shared SQL search
 * window for the MySQL provider.
 */
using Devart.Shell;

namespace Devart.SytaTor.SqlSearch.MySql
{
  [ ToolWindow(Id = "B40D5583-8019-491C-B9F3-C558019EA512",
                ImageId = 1303,
                Name = "SqlSearchCaption",
                Resource = typeof(SytaTor.CommonServicesSR),
                Feature = "Search")]
  internal class MySqlSqlSearchToolWindow : SqlSearchToolWindow
  {
    /// <summary>
    /// Adds no behaviour of its own; it only passes the MySQL provider id to the base.
    /// </summary>
    public MySqlSqlSearchToolWindow() :
      base(SytaTor.Constants.MySqlProviderId)
    {
    }
  }
}
