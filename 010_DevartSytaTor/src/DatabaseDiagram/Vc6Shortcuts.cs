/*
 * Adds the shortcut scheme named VC6, in upper case, passing its own type to the base.
 */
using Devart.Shell;
using Devart.Shell.Core;

namespace Devart.SytaTor.DatabaseDiagram
{
    [ShortcutSchemeAddon("VC6")]
    public class Vc6Shortcuts : ShortcutSchemeComponent
    {
        public Vc6Shortcuts() : base(typeof(Vc6Shortcuts), "VC6")
        {
        }
    }
}
