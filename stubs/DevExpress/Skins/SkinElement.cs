// Stand-in for DevExpress.Skins.SkinElement (DevExpress WinForms is not served): a skin part's margins.
namespace DevExpress.Skins
{
	public class SkinElement
	{
		public SkinPaddingEdges ContentMargins { get; } = new SkinPaddingEdges();
	}

	public class SkinPaddingEdges
	{
		public int Left { get; set; }

		public int Top { get; set; }

		public int Right { get; set; }

		public int Bottom { get; set; }
	}
}
