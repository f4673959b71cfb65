/*
 * Declares the "MSSMS" shortcut scheme add-on for the FindInvalidObjects feature; ExportModule
 * exports this type.
 */
using Devart.Shell;
using Devart.Shell.Core;
using Devart.Shell.Integration;

namespace FindInvalidObjectsViews;

[ShortcutSchemeAddon("MSSMS", Feature = "FindInvalidObjects")]
internal class MssmsShortcutScheme : ShortcutSchemeComponent
{
    public MssmsShortcutScheme()
        : base(typeof(MssmsShortcutScheme), "MSSMS")
    {
    }
}
