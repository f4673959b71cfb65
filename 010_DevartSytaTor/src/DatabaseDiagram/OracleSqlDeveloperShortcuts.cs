/*
 * Adds the OracleSqlDeveloper shortcut scheme; the attribute and the base constructor use the same
 * name string.
 */
using Devart.Shell;
using Devart.Shell.Core;

namespace Devart.SytaTor.DatabaseDiagram
{
    [ShortcutSchemeAddon("OracleSqlDeveloper")]
    public class OracleSqlDeveloperShortcuts : ShortcutSchemeComponent
    {
        public OracleSqlDeveloperShortcuts() : base(typeof(OracleSqlDeveloperShortcuts), "OracleSqlDeveloper")
        {
        }
    }
}
