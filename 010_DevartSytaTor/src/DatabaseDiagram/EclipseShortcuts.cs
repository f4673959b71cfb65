/*
 * Adds the Eclipse shortcut scheme; the attribute and the base constructor both use that name.
 */
using Devart.Shell;
using Devart.Shell.Core;

namespace Devart.SytaTor.DatabaseDiagram
{
    [ShortcutSchemeAddon("Eclipse")]
    public class EclipseShortcuts : ShortcutSchemeComponent
    {
        public EclipseShortcuts() : base(typeof(EclipseShortcuts), "Eclipse")
        {
        }
    }
}
