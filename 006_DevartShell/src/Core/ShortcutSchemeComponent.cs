using System;

namespace Devart.Shell.Core
{
	/// <summary>
	/// The shortcuts a component adds to a named shortcut scheme; Owner is the type whose resources hold them.
	/// </summary>
	public class ShortcutSchemeComponent
	{
		public ShortcutSchemeComponent(Type owner, string schemeName)
		{
			Owner = owner;
			SchemeName = schemeName;
		}

		public Type Owner { get; }

		public string SchemeName { get; }
	}
}
