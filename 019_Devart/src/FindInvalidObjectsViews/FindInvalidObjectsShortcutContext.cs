/*
 * Declares the FindInvalidObjects shortcut context, with its texts taken from
 * FindInvalidObjectsSR; the attribute carries all its data.
 */
using Devart.SytaTor;
using Devart.SytaTor.FindInvalidObjects;
using Devart.Shell;

namespace FindInvalidObjectsViews;

[ShortcutContext(Id = "FindInvalidObjects", Name = "FindInvalidObjectsShortcutContext", Resource = typeof(FindInvalidObjectsSR), Feature = "FindInvalidObjects")]
internal class FindInvalidObjectsShortcutContext : IShortcutContextComponent
{
}
