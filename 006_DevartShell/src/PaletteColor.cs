namespace Devart.Shell
{
	public enum PaletteColor
	{
		Professional,
		Standard,
		Enterprise,
		Express
	}
}
