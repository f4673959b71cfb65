namespace Devart.Shell.Controls
{
	/// <summary>
	/// How an AutoSizeSimpleButton fits its text: not at all, or by widening.
	/// </summary>
	public enum AutoSizeType
	{
		None,
		WidthOnly
	}
}
