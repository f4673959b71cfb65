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
		ToolWindowBackgroundColor,
		ToolWindowTextColor,
		InfoBackgroundColor,
		InfoTextColor,
		Black,
		ControlBackground,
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
