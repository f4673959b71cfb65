/*
 * Declares the "Default" shortcut scheme add-on for the FindInvalidObjects feature; ExportModule
 * exports this type.
 */
using Devart.Shell;
using Devart.Shell.Core;
using Devart.Shell.Integration;

namespace FindInvalidObjectsViews;

[ShortcutSchemeAddon("Default", Feature = "FindInvalidObjects")]
internal class DefaultShortcutScheme : ShortcutSchemeComponent
{
    public DefaultShortcutScheme()
        : base(typeof(DefaultShortcutScheme), "Default")
    {
    }
}
