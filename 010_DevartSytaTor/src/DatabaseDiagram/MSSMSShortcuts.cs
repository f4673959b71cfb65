/*
 * Adds the shortcut scheme named MSSMS, passing its own type to the base component.
 */
using Devart.Shell;
using Devart.Shell.Core;

namespace Devart.SytaTor.DatabaseDiagram
{
    [ShortcutSchemeAddon("MSSMS")]
    public class MSSMSShortcuts : ShortcutSchemeComponent
    {
        public MSSMSShortcuts() : base(typeof(MSSMSShortcuts), "MSSMS")
        {
        }
    }
}
