namespace Devart.Shell
{
	public enum SkinColors
	{
		Express,
		Standard,
		Enterprise,
		TrialDeveloper,
		ExpressLogo,
		StandardLogo,
		EnterpriseLogo,
		PackageDirty,
		Default,
		White,
		Medium,
		Database,
		ContentBG,
		GlyphForecolor,
		MessagePanelForebG,
		ResultsPanelHintForecolor
	}
}
