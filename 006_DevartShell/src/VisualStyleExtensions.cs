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
	}
}
