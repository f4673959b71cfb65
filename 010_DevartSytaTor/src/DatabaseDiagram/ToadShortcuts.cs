/*
 * Adds the shortcut scheme named Toad, passing its own type to the base component.
 */
using Devart.Shell;
using Devart.Shell.Core;

namespace Devart.SytaTor.DatabaseDiagram
{
    [ShortcutSchemeAddon("Toad")]
    public class ToadShortcuts : ShortcutSchemeComponent
    {
        public ToadShortcuts() : base(typeof(ToadShortcuts), "Toad")
        {
        }
    }
}
