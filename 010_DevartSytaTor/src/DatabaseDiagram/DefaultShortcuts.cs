/*
 * Adds the shortcut scheme named Default, passing its own type and that name to the base.
 */
using Devart.Shell;
using Devart.Shell.Core;

namespace Devart.SytaTor.DatabaseDiagram
{
    [ShortcutSchemeAddon("Default")]
    public class DefaultShortcuts : ShortcutSchemeComponent
    {
        public DefaultShortcuts() : base(typeof(DefaultShortcuts), "Default")
        {
        }
    }
}
