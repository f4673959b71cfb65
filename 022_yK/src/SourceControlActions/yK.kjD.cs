/*
 * Registers a Default shortcut scheme for the SourceControl feature, keyed by this component's own
 * type.
 */
using System.Runtime.CompilerServices;
using Devart.Shell;

using Devart.Shell.Core;

namespace SourceControlActions
{
	[global::Devart.Shell.ShortcutSchemeAddonAttribute("Default", Feature = "SourceControl")]
	internal class kjD : ShortcutSchemeComponent
	{
		public kjD() : base(typeof (kjD), "Default")
		{
		}
	}
}
