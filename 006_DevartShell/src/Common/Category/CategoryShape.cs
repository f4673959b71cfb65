namespace Devart.Shell.Common.Category
{
	/// <summary>
	/// The mark a category is drawn with.
	/// </summary>
	public enum CategoryShape
	{
		Circle,
		Square,
		Triangle,
		Hexagon
	}
}
