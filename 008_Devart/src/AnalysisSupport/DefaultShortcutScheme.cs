/*
 * Registers a shortcut scheme add-on named "Default", built by passing its own type and that name
 * to the base component.
 */
using Devart.Shell;
using Devart.Shell.Core;

namespace AnalysisSupport
{
    [ShortcutSchemeAddon("Default")]
    internal class DefaultShortcutScheme : Devart.Shell.Core.ShortcutSchemeComponent
    {
        public DefaultShortcutScheme() : base(typeof(DefaultShortcutScheme), "Default")
        {
        }
    }
}
