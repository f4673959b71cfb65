/*
 * Adds the shortcut scheme named BDS, passing its own type to the base component.
 */
using Devart.Shell;
using Devart.Shell.Core;

namespace Devart.SytaTor.DatabaseDiagram
{
    [ShortcutSchemeAddon("BDS")]
    public class BdsShortcuts : ShortcutSchemeComponent
    {
        public BdsShortcuts() : base(typeof(BdsShortcuts), "BDS")
        {
        }
    }
}
