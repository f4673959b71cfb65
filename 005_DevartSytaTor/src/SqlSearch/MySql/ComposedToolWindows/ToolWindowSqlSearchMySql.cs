/*
 * Declares a search tool window that inherits all its behaviour from the base window, given the
 * MySQL provider identifier, and an empty builder class.
 */
using System.Windows.Forms;
using Devart.Shell;
using Devart.SytaTor.SqlSearch;

namespace Devart.SytaTor.SqlSearch.MySql.ComposedToolWindows
{
    /// <summary>
    /// The attribute gives the window's id, icon, caption resource key and feature.
    /// </summary>
    [ToolWindow(Id = "B40D5583-8019-491C-B9F3-C558019EA512", ImageId = 1303, Name = "SqlSearchCaption", Resource = typeof(global::Devart.SytaTor.CommonServicesSR), Feature = "Search")]
	internal class SqlSearchToolWindowMySql : SqlSearchToolWindow
	{
		public SqlSearchToolWindowMySql()
			: base(global::Devart.SytaTor.Constants.MySqlProviderId)
		{
		}
    }

	internal class DbObjectBuilderMySql
	{
	}
}
