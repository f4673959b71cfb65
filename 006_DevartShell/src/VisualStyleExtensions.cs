namespace Devart.Shell
{
	public static class VisualStyleExtensions
	{
		/// <summary>
		/// The name the style is offered under: its own name (Light, Blue, Dark).
		/// </summary>
		public static string GetDisplayName (this VisualStyle style)
		{
			return style.ToString();
		}

		/// <summary>
		/// The text of the style's command in the studio's Skins menu: its display name.
		/// </summary>
		public static string GetCommandName (this VisualStyle style)
		{
			return style.GetDisplayName();
		}
	}
}
