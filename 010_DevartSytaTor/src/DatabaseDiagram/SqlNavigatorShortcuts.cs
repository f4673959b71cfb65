/*
 * Adds the SqlNavigator shortcut scheme, giving the base component its own type and that name.
 */
using Devart.Shell;
using Devart.Shell.Core;

namespace Devart.SytaTor.DatabaseDiagram
{
    [ShortcutSchemeAddon("SqlNavigator")]
    public class SqlNavigatorShortcuts : ShortcutSchemeComponent
    {
        public SqlNavigatorShortcuts() : base(typeof(SqlNavigatorShortcuts), "SqlNavigator")
        {
        }
    }
}
